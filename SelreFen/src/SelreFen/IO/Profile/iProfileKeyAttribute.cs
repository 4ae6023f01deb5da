using System;

namespace SelreFen.IO.Profile
{
    /// <summary>
    /// Marks a property that iProfile.Save and iProfile.Load keep; Key names the profile key
    /// (the property name when not set).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class iProfileKeyAttribute : Attribute
    {
        public string Key { get; set; }
    }
}
