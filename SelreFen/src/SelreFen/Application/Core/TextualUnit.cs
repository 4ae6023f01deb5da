using System;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// A unit that is only a name the user typed (a scale unit such as "%").
    /// </summary>
    public class TextualUnit : Unit
    {
        public TextualUnit(string name)
            : base(2000, name)
        {
        }

        public override bool IsCustomized
        {
            get { return true; }
        }
    }
}
