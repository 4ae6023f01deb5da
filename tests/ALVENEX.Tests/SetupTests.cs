using System;
using System.Windows.Forms;
using ALVENEX.UI.Setup;
using ALVENEX.Windows.Forms;
using SelreFen.Application.Core;
using Xunit;

namespace ALVENEX.Tests
{
    public class SetupTests
    {
        private static Control Find(Control parent, string name)
        {
            return parent.Controls.Find(name, true)[0];
        }

        [Fact]
        public void DateFormatPickedFromDateTimeFormOrdersItsDateRow()
        {
            ToolkitTests.EnsureDisplay();
            string before = DateTimeEx.DateFormat;
            try
            {
                using (DateFormatEditForm pick = new DateFormatEditForm())
                {
                    // A tap on the third row ("dd-MM-yyyy") closes the form with OK.
                    pick.Shown += delegate
                    {
                        Control row = Find(pick, "rbtn2");
                        typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(row, new object[] { EventArgs.Empty });
                    };
                    Assert.Equal(DialogResult.OK, pick.ShowDialog());
                }
                Assert.Equal("dd/MM/yyyy", DateTimeEx.DateFormat);
                using (DateTimeForm form = new DateTimeForm(true, true))
                {
                    ucListItem date = (ucListItem)Find(form, "liDate");
                    ucListItem format = (ucListItem)Find(form, "liDateFormat");
                    Assert.Equal(DateTimeEx.Now.DateTime.ToString("dd'" + DateTimeEx.DateSeparator + "'MM'" + DateTimeEx.DateSeparator + "'yyyy"), date.TailText);
                    Assert.Equal("dd" + DateTimeEx.DateSeparator + "MM" + DateTimeEx.DateSeparator + "yyyy", format.TailText);
                }
            }
            finally
            {
                DateTimeEx.DateFormat = before;
            }
        }
    }
}
