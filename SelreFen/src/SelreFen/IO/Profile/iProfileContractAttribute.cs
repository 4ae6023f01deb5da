using System;

namespace SelreFen.IO.Profile
{
    /// <summary>
    /// Marks a class whose [iProfileKey] members iProfile.Save and iProfile.Load keep in a profile
    /// file, in the section named after the object's class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class iProfileContractAttribute : Attribute
    {
    }
}
