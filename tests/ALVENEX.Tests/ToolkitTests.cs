/*
 * Tests for the shared toolkit (themes, language strings and custom controls), plus
 * `EnsureDisplay`, which every form test in the project calls. Controls are driven without real
 * input: protected handlers such as `OnClick`, `OnMouseDown` and `OnMouseMove` are called through
 * reflection, and private keypad handlers are reached through a subclass or reflection. Drawing is
 * checked by rendering a control with `DrawToBitmap` and counting pixels of one colour. Tests that
 * change global state, such as the theme name, put it back in `finally`.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using ALVENEX.Resources;
using ALVENEX.Resources.Themes;
using ALVENEX.Windows.Forms;
using Xunit;

namespace ALVENEX.Tests
{
    // Tests that start child processes run one at a time.
    [Collection("Child processes")]
    public class ToolkitTests
    {
        /// <summary>
        /// Serializes `EnsureDisplay`, so test classes running in parallel cannot both start an X
        /// server.
        /// </summary>
        private static readonly object displayLock = new object();

        /// <summary>
        /// Windows Forms needs an X display: without DISPLAY an Xvfb is started for this test run
        /// and ended when the run ends.
        /// </summary>
        internal static void EnsureDisplay()
        {
            // Once one caller has set `DISPLAY`, every later caller returns at the check below.
            lock (displayLock)
            {
                if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
                {
                    return;
                }
                // Picks a display number from 90 to 189 based on the process id (pid 4321 gives
                // 111). It then steps past any number whose X lock file already exists.
                int n = 90 + Process.GetCurrentProcess().Id % 100;
                while (File.Exists("/tmp/.X" + n + "-lock"))
                {
                    n++;
                }
                // Starts Xvfb in the background. The shell then checks every second with `kill -0`
                // whether this test process still lives, and kills Xvfb once it has exited.
                string script = string.Format("Xvfb :{0} -screen 0 640x480x24 -nolisten tcp & x=$!; while kill -0 {1} 2>/dev/null; do sleep 1; done; kill $x", n, Process.GetCurrentProcess().Id);
                Process.Start(new ProcessStartInfo("sh", "-c \"" + script + "\"") { UseShellExecute = false });
                // Waits up to 100 × 50 ms = 5 s for the server's socket to appear. The extra 300
                // ms below gives it time to accept connections.
                for (int i = 0; i < 100 && !File.Exists("/tmp/.X11-unix/X" + n); i++)
                {
                    Thread.Sleep(50);
                }
                Thread.Sleep(300);
                // Set in this process's environment, so Windows Forms connects to the new display.
                Environment.SetEnvironmentVariable("DISPLAY", ":" + n);
            }
        }

        [Fact]
        public void ThemeSwitchChangesTheColoursControlsRead()
        {
            string before = ThemeResourceManager.CurrentThemeName;
            try
            {
                ThemeResourceManager.CurrentThemeName = "Light";
                Assert.Equal(Color.FromArgb(232, 236, 232).ToArgb(), ThemesManager.Theme.ListItemBackClr.ToArgb());
                ThemeResourceManager.CurrentThemeName = "Dark";
                Assert.Equal("Dark", ThemesManager.Theme.Name);
                Assert.Equal(Color.Black.ToArgb(), ThemesManager.Theme.BackColor.ToArgb());
                ThemeResourceManager.CurrentThemeName = "Blue";
                // "Blue" is not accepted as a theme, so the current theme stays "Dark".
                Assert.Equal("Dark", ThemeResourceManager.CurrentThemeName);
            }
            finally
            {
                ThemeResourceManager.CurrentThemeName = before;
            }
        }

        [Fact]
        public void StringsManagerFindsKeyInLanguageFile()
        {
            StringsManager.SetCurrentLanguage("en-US");
            Assert.Equal("en-US", StringsManager.GetCurrentLanguage());
            Assert.Equal("Setpoint", StringsManager.GetString("ATC_Task_Setpoint"));
        }

        [Fact]
        public void TextBoxInputKeepsLengthLimitAndOneDecimalPoint()
        {
            EnsureDisplay();
            using (ucTextBox box = new ucTextBox())
            {
                box.BoxStyle = BoxStyle.NumericBox;
                box.Style = TextStyle.Double;
                box.MaxLength = 5;
                box.Text = "0";
                // The trace, starting from "0": "1" replaces the lone zero, "." gives "1.", and
                // "5" gives "1.5". The second "." is ignored, "2" and "3" give "1.523", and "4" is
                // dropped at the five-character limit.
                foreach (string key in new string[] { "1", ".", "5", ".", "2", "3", "4" })
                {
                    box.InputChar(key);
                }
                Assert.Equal("1.523", box.Text);
                // Back removes the last digit, giving "1.52". "+/-" then puts a minus in front,
                // giving "-1.52", five characters long.
                box.InputChar("Back");
                box.InputChar("+/-");
                Assert.Equal("-1.52", box.Text);
            }
        }

        private class TypedNumericBox : ALVENEX.UI.Components.NumericBox
        {
            /// <summary>
            /// Clears the box, then feeds each character to the keypad handler as if its key were
            /// pressed.
            /// </summary>
            public void Type(string keys)
            {
                textBox.Text = string.Empty;
                foreach (char c in keys)
                {
                    numericKeyPad_OnPadKeyPressed(c.ToString(), System.Windows.Forms.Keys.None);
                }
            }

            public System.Windows.Forms.DialogResult Enter()
            {
                // Reset first, so the returned value reflects only this Enter press.
                DialogResult = System.Windows.Forms.DialogResult.None;
                // The Enter handler is private to `NumericBox`, so it is found on that type rather
                // than on this subclass.
                typeof(ALVENEX.UI.Components.NumericBox).GetMethod("numericKeyPad_OnPadEnter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(this, new object[] { this, EventArgs.Empty });
                return DialogResult;
            }
        }

        [Fact]
        public void NumericBoxAcceptsValuesWithinItsLimitsOnly()
        {
            EnsureDisplay();
            using (TypedNumericBox box = new TypedNumericBox())
            {
                box.LowLimit = -10;
                box.HighLimit = 100;
                box.Type("100");
                // 100 equals `HighLimit`, so the limit is inclusive and the value is accepted.
                Assert.Equal(System.Windows.Forms.DialogResult.OK, box.Enter());
                Assert.Equal(100.0, box.Value);
                box.Type("100.5");
                // 100.5 lies above the limit, so Enter leaves the result at `None` and selects the
                // text for retyping.
                Assert.Equal(System.Windows.Forms.DialogResult.None, box.Enter());
                Assert.True(box.TextSelected);
            }
        }

        [Fact]
        public void EvenSpreadFormKeepsItsGivenPointsWhenTheSameCountIsEnteredAgain()
        {
            EnsureDisplay();
            using (ALVENEX.UI.Components.SetpointsAvgConfigForm form = new ALVENEX.UI.Components.SetpointsAvgConfigForm(0, 100, 2, SelreFen.Application.Core.TemperatureUnit.C, new System.Collections.Generic.List<double> { 10, 20, 35 }))
            {
                // The count dialog confirmed with the count the form already has.
                form.PointsCount = 3;
                Assert.Equal(new double[] { 10, 20, 35 }, form.Points);
                form.PointsCount = 2;
                // A different count spreads the points afresh; two points land on the limits 0 and
                // 100.
                Assert.Equal(new double[] { 0, 100 }, form.Points);
            }
        }

        [Fact]
        public void DurationAtZeroStaysZeroWhenItsMinutesAreTappedDown()
        {
            EnsureDisplay();
            using (ALVENEX.UI.Components.TimeSpanEditForm form = new ALVENEX.UI.Components.TimeSpanEditForm(TimeSpan.Zero))
            {
                System.Reflection.MethodInfo click = typeof(System.Windows.Forms.Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                // Tapping the minutes down at zero must not go below zero. `btnBottom` then closes
                // the form with OK.
                click.Invoke(form.Controls.Find("btnDown2", true)[0], new object[] { EventArgs.Empty });
                click.Invoke(form.Controls.Find("btnDown3", true)[0], new object[] { EventArgs.Empty });
                click.Invoke(form.Controls.Find("btnBottom", true)[0], new object[] { EventArgs.Empty });
                Assert.Equal(System.Windows.Forms.DialogResult.OK, form.DialogResult);
                Assert.Equal(TimeSpan.Zero, form.TimeSpan);
            }
        }

        [Fact]
        public void RadioListFormReportsTheTappedOption()
        {
            EnsureDisplay();
            using (ALVENEX.UI.Components.RadioListForm form = new ALVENEX.UI.Components.RadioListForm("Unit", new string[] { "°C", "°F", "K" }, 0))
            {
                ucRadioButton second = null;
                // The radio buttons can be nested, so all descendants are searched for the one
                // labelled "°F".
                foreach (System.Windows.Forms.Control c in AllControls(form))
                {
                    if (c is ucRadioButton && c.Text == "°F")
                    {
                        second = (ucRadioButton)c;
                    }
                }
                typeof(System.Windows.Forms.Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(second, new object[] { EventArgs.Empty });
                // "°F" is the second option, so the form reports index 1 and closes with OK.
                Assert.Equal(1, form.SelectedIndex);
                Assert.Equal(System.Windows.Forms.DialogResult.OK, form.DialogResult);
                Assert.True(second.Checked);
            }
        }

        [Fact]
        public void ListBoxFetchesItsRowsWhenFirstDrawn()
        {
            EnsureDisplay();
            using (ucListBox list = new ucListBox())
            {
                System.Collections.Generic.List<string> drawn = new System.Collections.Generic.List<string>();
                list.Size = new Size(530, 420);
                list.TotalItemCount = 2;
                // Returns rows `index` to `index + count`. `TotalItemCount` of 2 keeps the
                // requested range inside the two names.
                list.GetData = (index, count) => new System.Collections.Generic.List<object> { "Pt100", "Pt1000" }.GetRange(index, count);
                list.DrawItem = (g, item) => drawn.Add((string)item.BindingContext);
                using (Bitmap bitmap = new Bitmap(530, 420))
                {
                    // Rendering to a bitmap runs the paint, which is where the list fetches its
                    // rows and calls `DrawItem` for each.
                    list.DrawToBitmap(bitmap, new Rectangle(0, 0, 530, 420));
                }
                Assert.Equal(new string[] { "Pt100", "Pt1000" }, drawn.ToArray());
            }
        }

        [Fact]
        public void ListRowDraggedToScrollTakesNoTapAndATapAfterItDoes()
        {
            EnsureDisplay();
            using (ucPanel panel = new ucPanel())
            {
                panel.Size = new Size(540, 100);
                panel.AutoScroll = true;
                int taps = 0;
                ucListItem row = new ucListItem();
                row.Tapped += delegate { taps++; };
                panel.Controls.Add(row);
                panel.Controls.Add(new ucListItem { Top = 55 });
                System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                // Mouse down at y 40 each time. The first pass moves to 10, a 30-pixel drag that
                // must not count as a tap. The second pass stays at 40 with no movement, so its
                // click is a tap.
                foreach (int toY in new int[] { 10, 40 })
                {
                    typeof(System.Windows.Forms.Control).GetMethod("OnMouseDown", flags).Invoke(row, new object[] { new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, 10, 40, 0) });
                    typeof(System.Windows.Forms.Control).GetMethod("OnMouseMove", flags).Invoke(row, new object[] { new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 0, 10, toY, 0) });
                    typeof(System.Windows.Forms.Control).GetMethod("OnClick", flags).Invoke(row, new object[] { EventArgs.Empty });
                }
                Assert.Equal(1, taps);
            }
        }

        [Fact]
        public void RowAddedWhileTheListIsScrolledLandsAtItsPlaceInTheContent()
        {
            EnsureDisplay();
            using (ucPanel panel = new ucPanel())
            {
                panel.Size = new Size(540, 100);
                panel.AutoScroll = true;
                ucListItem first = new ucListItem { Size = new Size(530, 55) };
                panel.Controls.Add(first);
                panel.Controls.Add(new ucListItem { Top = 55, Size = new Size(530, 55) });
                // Scrolls the panel before the third row is added.
                panel.SetScrollInfo(new SelreFen.OS.SCROLLINFO(60, 100, 0, 165));
                ucListItem third = new ucListItem { Top = 110, Size = new Size(530, 55) };
                panel.Controls.Add(third);
                // The new row's `Top` of 110 is taken as a place in the content, so it keeps the
                // same 110-pixel distance from the first row whatever the scroll offset is.
                Assert.Equal(first.Top + 110, third.Top);
            }
        }

        [Fact]
        public void TitleBarImageShowsBesideATitleDrawnWithEllipsis()
        {
            EnsureDisplay();
            using (ALVENEX.UI.Components.ucTitleBar bar = new ALVENEX.UI.Components.ucTitleBar { Size = new Size(540, 52), Title = "Settings", IsEllipsis = true })
            using (Bitmap image = new Bitmap(40, 40))
            using (Bitmap drawn = new Bitmap(540, 52))
            {
                // A white image (its top-left pixel is the key colour) with a red square.
                using (Graphics g = Graphics.FromImage(image))
                {
                    g.Clear(Color.White);
                    g.FillRectangle(Brushes.Red, 10, 10, 20, 20);
                }
                bar.Image = image;
                bar.DrawToBitmap(drawn, new Rectangle(0, 0, 540, 52));
                // The red square is 20 × 20 = 400 pixels. All of them must be drawn beside the
                // title even with the ellipsis on, while the white key colour is left out.
                Assert.Equal(400, CountPixels(drawn, Color.Red));
            }
        }

        [Fact]
        public void PictureBoxSetKeyColorDrawsTheChosenColourTransparent()
        {
            EnsureDisplay();
            using (ucPictureBox box = new ucPictureBox { Size = new Size(20, 20), ImageDrawingMode = ImageDrawingMode.SetKeyColor, KeyColor = Color.Red })
            using (Bitmap image = new Bitmap(20, 20))
            using (Bitmap drawn = new Bitmap(20, 20))
            {
                using (Graphics g = Graphics.FromImage(image))
                {
                    g.Clear(Color.Red);
                }
                box.Image = image;
                box.DrawToBitmap(drawn, new Rectangle(0, 0, 20, 20));
                // The whole image is in the key colour, so nothing red may remain after drawing.
                Assert.Equal(0, CountPixels(drawn, Color.Red));
            }
        }

        /// <summary>
        /// Compares by ARGB value, so only pixels that match the colour exactly, alpha included,
        /// are counted.
        /// </summary>
        private static int CountPixels(Bitmap bitmap, Color color)
        {
            int count = 0;
            for (int x = 0; x < bitmap.Width; x++)
                for (int y = 0; y < bitmap.Height; y++)
                    if (bitmap.GetPixel(x, y).ToArgb() == color.ToArgb())
                        count++;
            return count;
        }

        /// <summary>
        /// Yields every descendant depth-first, each parent before its own children. It yields
        /// lazily as the caller iterates.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<System.Windows.Forms.Control> AllControls(System.Windows.Forms.Control parent)
        {
            foreach (System.Windows.Forms.Control c in parent.Controls)
            {
                yield return c;
                foreach (System.Windows.Forms.Control d in AllControls(c))
                {
                    yield return d;
                }
            }
        }
    }
}
