using System.Collections.Generic;

namespace ALVENEX.FieldBus.HARTDD.Parser.Common
{
    /// <summary>A menu of a device description: a name, a label, child menus, and for an item the parameter it shows (Tag).</summary>
    public class HartMenu
    {
        private readonly List<HartMenu> childMenuList = new List<HartMenu>();

        public HartMenu(string name, string label, object tag)
        {
            Name = name;
            Label = label;
            Tag = tag;
        }

        public string Name { get; private set; }
        public string Label { get; private set; }
        public object Tag { get; private set; }

        public List<HartMenu> ChildMenuList
        {
            get { return childMenuList; }
        }

        /// <summary>Searches the menu and its children, depth first, for the menu with the name; null when there is none.</summary>
        public static HartMenu FindChildMenu(string name, HartMenu menu)
        {
            if (menu == null) return null;
            if (menu.Name == name) return menu;
            foreach (HartMenu child in menu.ChildMenuList)
            {
                HartMenu found = FindChildMenu(name, child);
                if (found != null) return found;
            }
            return null;
        }
    }
}
