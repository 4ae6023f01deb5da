/*
 * Holds the serialized form of a process measurement result: the read count, input and output
 * values with their decimal counts, up to four series of process readings and one nested follow-up
 * result. The TProcessResultPoint constructor flattens each value-with-decimals item into a
 * parallel pair of double and int arrays. ConverToTResultPoint hands the object back to
 * TProcessResultPoint to rebuild the domain type. Fields 1 to 18 here are numbered within this
 * subtype's own protobuf-net message, reached from DIResultPoint via tag 601, so they do not
 * collide with the base class's numbers.
 */
using ALVENEX.Documenting.Types;
using ALVENEX.Documenting.Results;
using ProtoBuf;

namespace ALVENEX.Documenting.Serialization.DIResults
{
    [ProtoContract]
    public class DIProcessResultPoint : DIResultPoint
    {
        private int _ReadingCount;
        /// <summary>
        /// IsRequired on these members makes protobuf-net write zero and false values instead of
        /// omitting them.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public int ReadingCount
        {
            get { return _ReadingCount; }
            set { _ReadingCount = value; }
        }

        /// <summary>
        /// Starts as NaN, so a point built with the parameterless constructor reads as having no
        /// input value until one is assigned.
        /// </summary>
        private double _InputValue = double.NaN;
        [ProtoMember(2, IsRequired = true)]
        public double InputValue
        {
            get { return _InputValue; }
            set { _InputValue = value; }
        }
        private int _InputDecimals;
        [ProtoMember(3, IsRequired = true)]
        public int InputDecimals
        {
            get { return _InputDecimals; }
            set { _InputDecimals = value; }
        }

        private double _OutputValue = double.NaN;
        [ProtoMember(4, IsRequired = true)]
        public double OutputValue
        {
            get { return _OutputValue; }
            set { _OutputValue = value; }
        }
        private int _OutputDecimals;
        [ProtoMember(5, IsRequired = true)]
        public int OutputDecimals
        {
            get { return _OutputDecimals; }
            set { _OutputDecimals = value; }
        }

        /// <summary>
        /// Each process series is stored as two arrays of equal length, values here and decimal
        /// counts in the matching Decimals array, where index i of one belongs to index i of the
        /// other.
        /// </summary>
        public double[] _InputProcessValues = null;
        [ProtoMember(10, IsRequired = true)]
        public double[] InputProcessValues
        {
            get { return _InputProcessValues; }
            set { _InputProcessValues = value; }
        }
        private int[] _InputProccessDecimals = null;     
        [ProtoMember(11, IsRequired = true)]
        public int[] InputProccessDecimals
        {
            get { return _InputProccessDecimals; }
            set { _InputProccessDecimals = value; }
        }

        public double[] _OutputProcessValues = null;       
        [ProtoMember(12, IsRequired = true)]
        public double[] OutputProcessValues
        {
            get { return _OutputProcessValues; }
            set { _OutputProcessValues = value; }
        }
        private int[] _OutputProccessDecimals = null;
        [ProtoMember(13, IsRequired = true)]
        public int[] OutputProccessDecimals
        {
            get { return _OutputProccessDecimals; }
            set { _OutputProccessDecimals = value; }
        }

        public double[] _SecondOutputProcessValues = null;
        [ProtoMember(14, IsRequired = true)]
        public double[] SecondOutputProcessValues
        {
            get { return _SecondOutputProcessValues; }
            set { _SecondOutputProcessValues = value; }
        }
        private int[] _SecondOutputProccessDecimals = null;
        [ProtoMember(15, IsRequired = true)]
        public int[] SecondOutputProccessDecimals
        {
            get { return _SecondOutputProccessDecimals; }
            set { _SecondOutputProccessDecimals = value; }
        }

        public double[] _ThirdOutputProcessValues = null;
        [ProtoMember(16, IsRequired = true)]
        public double[] ThirdOutputProcessValues
        {
            get { return _ThirdOutputProcessValues; }
            set { _ThirdOutputProcessValues = value; }
        }
        private int[] _ThirdOutputProccessDecimals = null;
        [ProtoMember(17, IsRequired = true)]
        public int[] ThirdOutputProccessDecimals
        {
            get { return _ThirdOutputProccessDecimals; }
            set { _ThirdOutputProccessDecimals = value; }
        }

        /// <summary>
        /// A follow-up result of the same type, serialized as a nested message under field 18.
        /// </summary>
        private DIProcessResultPoint _SecondlyResultPoint = null;
        [ProtoMember(18, IsRequired = true)]
        public DIProcessResultPoint SecondlyResultPoint
        {
            get { return _SecondlyResultPoint; }
            set { _SecondlyResultPoint = value; }
        }

        /// <summary>
        /// Parameterless constructor for deserialization; every array and the nested result start
        /// as null.
        /// </summary>
        public DIProcessResultPoint()
            : base()
        {
        }

        /// <summary>
        /// Copies the scalar values and splits each Value/Decimals pair into separate fields, for
        /// example an input of 4.25 with 2 decimals becomes InputValue 4.25 and InputDecimals 2.
        /// </summary>
        public DIProcessResultPoint(TProcessResultPoint resultPoint)
            : base(resultPoint)
        {
            ReadingCount = resultPoint.ReadingCount;
            InputValue = resultPoint.InputValue.Value;
            InputDecimals = resultPoint.InputValue.Decimals;
            OutputValue = resultPoint.OutputValue.Value;
            OutputDecimals = resultPoint.OutputValue.Decimals;
            ProcessDirection = resultPoint.ProcessDirection;

            // A series that is null or empty leaves both its arrays null, so consumers must check
            // for null rather than a zero-length array; a list of three readings yields two arrays
            // of length three filled in the same order.
            if (resultPoint.InputProcessValues != null && resultPoint.InputProcessValues.Count > 0)
            {
                InputProcessValues = new double[resultPoint.InputProcessValues.Count];
                InputProccessDecimals = new int[resultPoint.InputProcessValues.Count];
                for (int i = 0; i < resultPoint.InputProcessValues.Count; i++)
                {
                    InputProcessValues[i] = resultPoint.InputProcessValues[i].Value;
                    InputProccessDecimals[i] = resultPoint.InputProcessValues[i].Decimals;
                }
            }
            // The output, second output and third output series follow the same rule as the input
            // series.
            if (resultPoint.OutputProcessValues != null && resultPoint.OutputProcessValues.Count > 0)
            {
                OutputProcessValues = new double[resultPoint.OutputProcessValues.Count];
                OutputProccessDecimals = new int[resultPoint.OutputProcessValues.Count];
                for (int i = 0; i < resultPoint.OutputProcessValues.Count; i++)
                {
                    OutputProcessValues[i] = resultPoint.OutputProcessValues[i].Value;
                    OutputProccessDecimals[i] = resultPoint.OutputProcessValues[i].Decimals;
                }
            }
            if (resultPoint.SecondOutputProcessValues != null && resultPoint.SecondOutputProcessValues.Count > 0)
            {
                SecondOutputProcessValues = new double[resultPoint.SecondOutputProcessValues.Count];
                SecondOutputProccessDecimals = new int[resultPoint.SecondOutputProcessValues.Count];
                for (int i = 0; i < resultPoint.SecondOutputProcessValues.Count; i++)
                {
                    SecondOutputProcessValues[i] = resultPoint.SecondOutputProcessValues[i].Value;
                    SecondOutputProccessDecimals[i] = resultPoint.SecondOutputProcessValues[i].Decimals;
                }
            }
            if (resultPoint.ThirdOutputProcessValues != null && resultPoint.ThirdOutputProcessValues.Count > 0)
            {
                ThirdOutputProcessValues = new double[resultPoint.ThirdOutputProcessValues.Count];
                ThirdOutputProccessDecimals = new int[resultPoint.ThirdOutputProcessValues.Count];
                for (int i = 0; i < resultPoint.ThirdOutputProcessValues.Count; i++)
                {
                    ThirdOutputProcessValues[i] = resultPoint.ThirdOutputProcessValues[i].Value;
                    ThirdOutputProccessDecimals[i] = resultPoint.ThirdOutputProcessValues[i].Decimals;
                }
            }
            if (resultPoint.SecondlyResultPoint != null)
            {
                SecondlyResultPoint = new DIProcessResultPoint();
                SecondlyResultPoint = (DIProcessResultPoint)resultPoint.SecondlyResultPoint;
                // Clears the nested point's own follow-up so the serialized result holds at most
                // one level of nesting, even if the source chain is longer.
                SecondlyResultPoint.SecondlyResultPoint = null;
            }
        }


        /// <summary>
        /// Rebuilds the domain-side TProcessResultPoint from this serialized form, letting callers
        /// holding a DIResultPoint convert without knowing the concrete subtype.
        /// </summary>
        public override TResultPoint ConverToTResultPoint()
        {
            return new TProcessResultPoint(this);
        }
    }
}
