/*
 * Builds and handles the list controls used to edit one electric channel's parameters.
 * ParamSettingComponent stores the parent control and the top-left position.
 * TCParamSettingComponent stacks a sensor row, a CJC type option row and a fixed value row at that
 * position and writes each user change straight into its TCParams object. The fixed value row is
 * shown only when the CJC type is Fixed. Dispose detaches and releases the rows.
 */
namespace ALVENEX.UI.Base.Main.ElectricChannels
{
    using ALVENEX.Module.Electric;
    using ALVENEX.Module.Electric.Parameters;
    using ALVENEX.Resources;
    using ALVENEX.UI.Components;
    using ALVENEX.Windows.Forms;
    using System;
    using System.Text;
    using System.Windows.Forms;
    using SelreFen.Application.Core;
    using SelreFen.Conversion;
    using CJCType = ALVENEX.Module.Electric.CJCType;

    internal class ParamSettingComponent
    {
        protected System.Windows.Forms.Control Parent { get; private set; }
        protected int Left { get; private set; }
        protected int Top { get; private set; }
        /// <summary>
        /// The base class has no parameters and returns null; subclasses return the object they
        /// edit.
        /// </summary>
        public virtual ElectricChannelParams CHParams { get { return null; } }

        public ParamSettingComponent(Control parent, int left, int top)
        {
            Parent = parent;
            Left = left;
            Top = top;
        }

        public virtual void Dispose()
        {

        }
    }

    /// <summary>
    /// Edits thermocouple parameters. All three rows are 530x55, and each row is placed at the
    /// Bottom of the previous one.
    /// </summary>
    internal class TCParamSettingComponent : ParamSettingComponent
    {

        private TCParams TCParams { get; set; }
        public override ElectricChannelParams CHParams { get { return TCParams; } }

        private ucListItem liSensor = null;
        private ucListOptionsItem liCjcType = null;
        private ucListItem liFixedValue = null;
        public TCParamSettingComponent(Control parent, int left, int top, TCParams chParams)
            : base(parent, left, top)
        {
            this.TCParams = chParams;

            // Builds the rows at once, so the TCParams passed in must already hold a sensor and a
            // unit.
            InitializeComponents();
        }

        public void InitializeComponents()
        {

            liSensor = new ucListItem();
            liSensor.LocalizableHeadTextKeyword = "ATC_Sensor_SensorType";
            liSensor.Location = new System.Drawing.Point(Left, Top);
            liSensor.Name = "liSensor";
            liSensor.Size = new System.Drawing.Size(530, 55);
            liSensor.Tapped += new EventHandler(liSensor_Click);
            liSensor.Parent = Parent;




            liCjcType = new ucListOptionsItem();
            liCjcType.LocalizableHeadTextKeyword = "ATC_Sensor_TCCJCType";
            liCjcType.Location = new System.Drawing.Point(Left, liSensor.Bottom);
            liCjcType.Name = "liCjcType";
            liCjcType.Size = new System.Drawing.Size(530, 55);
            // The option order must match CJCType's underlying values, because SelectedIndex and
            // CJCType are cast to each other below and in the change handler.
            liCjcType.OptionsTexts = new string[] { StringsManager.GetString(@"ATC_Sensor_TCAuto"), StringsManager.GetString(@"ATC_Sensor_TCFixed") };
            liCjcType.OptionCount = 2;
            liCjcType.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(liCjcType_OnOptionsSelectedChanged);
            liCjcType.Parent = Parent;


            liFixedValue = new ucListItem();
            liFixedValue.LocalizableHeadTextKeyword = "ATC_Sensor_TCFixedValue";
            liFixedValue.Location = new System.Drawing.Point(Left, liCjcType.Bottom);
            liFixedValue.Name = "liFixedValue";
            liFixedValue.Size = new System.Drawing.Size(530, 55);



            liFixedValue.Tapped += new EventHandler(liFixedValue_Click);
            liFixedValue.Parent = Parent;

            liSensor.TailText = TCParams.Sensor.Name;


            // Auto selects option 0 and Fixed selects option 1, through the cast.
            liCjcType.SelectedIndex = (int)TCParams.CJCType;


            // The fixed value row is filled only when it is shown, using the unit name and the
            // FixedValueText of TCParams.
            if (TCParams.CJCType == CJCType.Auto)
            {
                liFixedValue.Visible = false;
            }
            else
            {
                liFixedValue.TailAdditionalText = TCParams.Unit.Name;
                liFixedValue.TailText = TCParams.FixedValueText;
                liFixedValue.Visible = true;
            }
        }

        private void liFixedValue_Click(object sender, EventArgs e)
        {

            // Seeds the dialog with the value currently shown on the row.
            float fixedvalue = float.NaN;
            if (!float.IsNaN(float.Parse(liFixedValue.TailText)))
            {
                fixedvalue = float.Parse(liFixedValue.TailText);
            }
            using (NumericBox box = new NumericBox())
            {
                box.Title = liFixedValue.HeadText;
                box.Value = fixedvalue;
                box.Decimals = 2;
                // The allowed window of -10 to 50 degrees Celsius is converted into the channel's
                // unit, so the limits and the message match the values the user types.
                box.LowLimit = TemperatureUnit.ConvertFromCelsius(-10f, TCParams.Unit);
                box.HighLimit = TemperatureUnit.ConvertFromCelsius(50f, TCParams.Unit);
                box.Message = string.Format("({0}~{1})", box.LowLimit.Format(2), box.HighLimit.Format(2));
                box.TextSelected = true;

                if (box.ShowDialog() == DialogResult.OK)
                {

                    TCParams.FixedValue = box.ValueF;
                    // The row is refreshed with two decimals, the same precision the dialog uses.
                    liFixedValue.TailText = ((double)(box.ValueF)).Format(2);

                }
            }
        }

        /// <summary>
        /// A cancelled dialog changes nothing; on OK both the stored sensor and the row text are
        /// replaced.
        /// </summary>
        private void liSensor_Click(object sender, EventArgs e)
        {

            using (TCSensorSelectForm dialog = new TCSensorSelectForm())
            {
                dialog.Title = StringsManager.GetString(@"ATC_Sensor_TCGetSensor");
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    TCParams.Sensor = dialog.Sensor;
                    liSensor.TailText = dialog.Sensor.Name;

                    liCjcType.Visible = true;
                    // Reapplies the fixed value row's visibility from the current CJC type; any
                    // other type leaves it unchanged.
                    switch (TCParams.CJCType)
                    {
                        case CJCType.Auto:
                            liFixedValue.Visible = false;
                            break;
                        case CJCType.Fixed:
                            liFixedValue.Visible = true;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        private void liCjcType_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // Writes the selection back at once, then shows or hides the fixed value row to match.
            TCParams.CJCType = (CJCType)liCjcType.SelectedIndex;
            if (TCParams.CJCType == CJCType.Auto)
                liFixedValue.Visible = false;
            else
            {
                liFixedValue.TailAdditionalText = TCParams.Unit.Name;
                liFixedValue.TailText = TCParams.FixedValueText;
                liFixedValue.Visible = true;
            }
        }


        /// <summary>
        /// Each row is removed from its parent before it is disposed, and its field is set to null,
        /// so a second call skips it.
        /// </summary>
        public override void Dispose()
        {
            if (liSensor != null)
            {
                liSensor.Parent = null;
                liSensor.Dispose();
                liSensor = null;
            }

            if (liCjcType != null)
            {
                liCjcType.Parent = null;
                liCjcType.Dispose();
                liCjcType = null;
            }

            if (liFixedValue != null)
            {
                liFixedValue.Parent = null;
                liFixedValue.Dispose();
                liFixedValue = null;
            }

            base.Dispose();
        }
    }
}
