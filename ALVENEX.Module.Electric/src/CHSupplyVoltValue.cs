/*
 * Plain holder for supply voltage readings: the 24V supplies of channel groups A and B, the
 * positive and negative 2.5V and 5V supplies, and an internal 5.8V supply. Every field starts as
 * NaN and every property stores and returns its value unchanged, so NaN means no reading has been
 * assigned yet.
 */
namespace ALVENEX.Module.Electric
{
    public class CHSupplyVoltValue
    {
        private float chaV24Value = float.NaN;  //CHA 24V电源电压
        private float chbV24Value = float.NaN;  //CHB 24V电源电压
        /// <summary>
        /// No setter in this class checks ranges, so out-of-range or infinite readings pass through
        /// as given.
        /// </summary>
        private float positiveV2_5= float.NaN;
        private float negativeV2_5= float.NaN;
        private float positiveV5= float.NaN;
        private float negativeV5= float.NaN;
        private float _V5_8 = float.NaN;
          public float ChaV24Value
          {
              get { return chaV24Value; }
              set { chaV24Value = value; }
          }
          public float ChbV24Value
          {
              get { return chbV24Value; }
              set { chbV24Value = value; }
          }

        public float PositiveV2_5
        {
            get { return positiveV2_5; }
            set { positiveV2_5 = value; }
        }

        public float NegativeV2_5
        {
            get { return negativeV2_5; }
            set { negativeV2_5 = value; }
        }

        public float PositiveV5
        {
            get { return positiveV5; }
            set { positiveV5 = value; }
        }

        public float NegativeV5
        {
            get { return negativeV5; }
            set { negativeV5 = value; }
        }

        /// <summary>
        /// 内部5.8V
        /// </summary>
        public float V5_8
        {
            get { return _V5_8; }
            set { _V5_8 = value; }
        }
    }
}
