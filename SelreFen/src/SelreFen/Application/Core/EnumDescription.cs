using System;
using System.Reflection;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// Reads the description (a string key) that EnumDescriptionAttribute gives an enum value.
    /// </summary>
    public static class EnumDescription
    {
        /// <summary>
        /// The description of the value's field, or the value's name when it has none.
        /// </summary>
        public static string GetEnumDescription(this Enum value)
        {
            if (value == null)
                return string.Empty;
            string name = value.ToString();
            FieldInfo field = value.GetType().GetField(name);
            if (field != null)
            {
                object[] attrs = field.GetCustomAttributes(typeof(EnumDescriptionAttribute), false);
                if (attrs.Length > 0)
                    return ((EnumDescriptionAttribute)attrs[0]).Description;
            }
            return name;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class EnumDescriptionAttribute : Attribute
    {
        private readonly string _Description;

        public EnumDescriptionAttribute(string description)
        {
            _Description = description;
        }

        public string Description
        {
            get { return _Description; }
        }
    }
}
