using System.Collections.Generic;

namespace ALVENEX.FieldBus.HARTDD.Parser.Common
{
    /// <summary>
    /// A variable of a device description: its name and label, the commands that read and write it, and
    /// its value as the last reply carried it (IsGood once a reply has set it).
    /// </summary>
    public abstract class Param
    {
        private List<Param> refreshRelatedParams = new List<Param>();
        private List<Param> unitRelatedParams = new List<Param>();

        protected Param(string name, string label, int size)
        {
            Name = name;
            Label = label;
            Size = size;
            Tag = string.Empty;
            Storeage = StoreType.Static;
        }

        public string Name { get; private set; }
        public string Label { get; private set; }

        /// <summary>The sensor classes the variable applies to, separated by '|'; empty for all.</summary>
        public string Tag { get; set; }

        public StoreType Storeage { get; set; }

        /// <summary>The number of bytes the value takes in a command's data.</summary>
        public int Size { get; private set; }

        public bool IsGood { get; protected set; }

        public Command ReadCommand { get; internal set; }
        public Command WriteCommand { get; internal set; }

        public bool IsCanWrite
        {
            get { return WriteCommand != null; }
        }

        /// <summary>Variables whose values change when this one is written.</summary>
        public List<Param> RefreshRelatedParams
        {
            get { return refreshRelatedParams; }
        }

        /// <summary>Variables expressed in the unit this one sets.</summary>
        public List<Param> UnitRelatedParams
        {
            get { return unitRelatedParams; }
        }

        /// <summary>Marks the variables that change with this one as not read, so they are read again.</summary>
        public void ResetRelatedParamsStatus()
        {
            foreach (Param p in refreshRelatedParams)
                p.IsGood = false;
            foreach (Param p in unitRelatedParams)
                p.IsGood = false;
        }

        /// <summary>Takes the value from a reply's data at the offset.</summary>
        public void Decode(byte[] data, int offset)
        {
            if (data == null || offset + Size > data.Length) return;
            DecodeValue(data, offset);
            IsGood = true;
        }

        protected abstract void DecodeValue(byte[] data, int offset);

        /// <summary>Appends the value's bytes to a request's data.</summary>
        public abstract void Encode(List<byte> data);

        /// <summary>Sets the value to be written; returns the value's size in bytes, or -1 when the value does not fit the variable.</summary>
        public int SetValue(object value)
        {
            try
            {
                if (value == null || !AssignValue(value)) return -1;
            }
            catch (System.FormatException)
            {
                return -1;
            }
            catch (System.OverflowException)
            {
                return -1;
            }
            catch (System.InvalidCastException)
            {
                return -1;
            }
            IsGood = true;
            return Size;
        }

        protected abstract bool AssignValue(object value);

        /// <summary>
        /// A copy to set a new value on. Its write command sends the copy's value; the reply still updates
        /// the variables of the device.
        /// </summary>
        public Param Clone()
        {
            Param clone = (Param)MemberwiseClone();
            if (WriteCommand != null)
                clone.WriteCommand = WriteCommand.WithRequestParam(this, clone);
            return clone;
        }

        public static Param Find(List<Param> list, string name)
        {
            if (list == null) return null;
            return list.Find(p => string.Equals(p.Name, name, System.StringComparison.OrdinalIgnoreCase));
        }
    }
}
