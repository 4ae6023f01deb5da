/*
 * Draws a WLAN signal icon chosen from the current connection status and the SignalStrength
 * property. Setting SignalStrength repaints only when the value actually changes. OnPaint renders
 * the icon into an off-screen bitmap filled with the parent's back color, then copies that bitmap
 * to the screen, and the background pass is left empty. Mouse and click events reach handlers only
 * while the control is enabled and not locked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ALVENEX.Resources;
using ALVENEX.Wlan.WIFI.Lrd;
using ALVENEX.Wlan.WIFI;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Base
{
    public class ucWLANSignalIndicator : ucBaseControl
    {
        private SignalStrengths _SignalStrength = SignalStrengths.NoSignal;

        [Category("Appearance")]
        public SignalStrengths SignalStrength
        {
            get { return _SignalStrength; }
            set
            {
                if (_SignalStrength != value)
                {
                    _SignalStrength = value;
                    this.Refresh();
                }
            }
        }

        /// <summary>
        /// The designer writes SignalStrength into generated code only when it differs from
        /// NoSignal, the field's initial value.
        /// </summary>
        [DesignOnly(true)]
        private Boolean ShouldSerializeSignalStrength()
        {
            return (_SignalStrength != SignalStrengths.NoSignal);
        }

        /// <summary>
        /// Looked up on every paint, so a change in WLAN.Entity.ConnectionStatus appears at the
        /// next repaint.
        /// </summary>
        private Image Icon
        {
            get
            {
                return GetSignalIndicatorImage(SignalStrength, WLAN.Entity.ConnectionStatus);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap bmp = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(bmp);
            // Filling with Parent.BackColor makes the area around the icon match the parent, so
            // Parent must be set before the control paints.
            g.Clear(Parent.BackColor);

            Image img = Icon;
            if (img != null) GraphicsHelper.DrawImageWithDefaultColorKey(g, Icon, new Rectangle(0, 0, this.Width, this.Height), new Rectangle(0, 0, img.Width, img.Height));

            e.Graphics.DrawImage(bmp,0,0);
            g.Dispose();
            bmp.Dispose();
        }

        /// <summary>
        /// Left empty because OnPaint covers the whole client area itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if(Enabled && !Locked) base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (Enabled && !Locked) base.OnMouseUp(e);
        }

        protected override void OnClick(EventArgs e)
        {
            if (Enabled && !Locked) base.OnClick(e);
        }

        /// <summary>
        /// Associated status overrides the strength, e.g. Associated with VeryStrong still gives
        /// the Associated image. Otherwise each of the four named strengths maps to its own image,
        /// and any other value, including NoSignal, gives SignalNone.
        /// </summary>
        public static Image GetSignalIndicatorImage(SignalStrengths signalStrength, WLANConnectionStatus status)
        {
            if (status == WLANConnectionStatus.Associated) return ImagesManager.Associated;
            else
            {
                if (signalStrength == SignalStrengths.VeryStrong) return ImagesManager.SignalVeryGood;
                else if (signalStrength == SignalStrengths.Strong) return ImagesManager.SignalGood;
                else if (signalStrength == SignalStrengths.Average) return ImagesManager.SignalLow;
                else if (signalStrength == SignalStrengths.Weak) return ImagesManager.SignalVeryLow;
                else return ImagesManager.SignalNone;
            }
        }
    }
}
