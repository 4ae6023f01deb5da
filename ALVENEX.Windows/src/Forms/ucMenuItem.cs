using System;
using System.Drawing;
using ALVENEX.Resources;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// An item of a side menu: image above its text; a tap calls ClickedHandler after Tapped.
    /// </summary>
    public class ucMenuItem : ucButton
    {
        public EventHandler ClickedHandler;

        public ucMenuItem()
        {
            Size = new Size(100, 90);
            Font = new Font("Arial", 12f, FontStyle.Regular);
            Border = false;
            BackColor = ThemesManager.Theme.MenuItemBackClr;
            ForeColor = ThemesManager.Theme.MenuItemForeClr;
            TextImageRelationStyle = TextImageRelationStyle.ImageAboveText;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (ClickedHandler != null && Enabled && !Locked)
            {
                ClickedHandler(this, e);
            }
        }
    }
}
