/*
 * Draws a round button, sized 66×66 by its constructor, that shows a furnace state. Controlling
 * and Measuring show a single picture. Heating and Refrigerating show a ring built from two
 * images, one cropped over the other according to Progress, plus a three-frame fan animation.
 * ProcessParams holds the status, ring fraction and fan fraction; the Status, Progress, FanSpeed
 * and ProcessParams setters update it and call Refresh, which repaints through OnPaint. A timer,
 * started by a positive FanSpeed and stopped by zero, advances a tick counter whose value modulo 3
 * picks the fan frame. While Status is Measuring, the Progress, FanSpeed and ProcessParams setters
 * ignore new values, so Status has to leave Measuring first.
 */
using System;
using System.Windows.Forms;
using ALVENEX.Windows;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.Core.Module;
using System.Drawing;
using System.Drawing.Imaging;
using ALVENEX.Windows.Drawing;
using SelreFen.OS;
using ImageConverter = ALVENEX.Windows.Drawing.ImageConverter;

namespace ALVENEX.UI.Components
{
    public struct ProcessParams
    {
        private double _slew;

        private double _fanPercent;

        /// <summary>
        /// 正数代表加热或者制冷，负数代表温度稳定
        /// </summary>
        public double SlewPercent
        {
            get { return _slew; }
            set
            {
                // Stores the magnitude within 0..1: 0.3 and -0.3 both store 0.3, while 1.5 or NaN
                // (every comparison false) store 0.
                if (value >= 0 && value <= 1)
                    _slew = value;
                else if (value >= -1 && value <= 0)
                    _slew = -value;
                else
                    _slew = 0;
            }
        }

        public double FanPercent
        {
            get { return _fanPercent; }
            set
            {
                // Out-of-range values, including negatives and NaN, are stored as 0, which OnPaint
                // treats as a stopped fan.
                if (value >= 0 && value <= 1)
                    _fanPercent = value;
                else
                    _fanPercent = 0;
            }
        }

        private ControlFurnaceStatus _status;

        public ControlFurnaceStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public ProcessParams(double slewPercent, ControlFurnaceStatus status)
        {
            // Fields are assigned directly, so slewPercent here bypasses the range handling in
            // SlewPercent.
            this._slew = slewPercent;
            this._status = status;
            this._fanPercent = 0;
        }
    }

    /// <summary>
    /// 进度按钮(圆形环型渐变，风扇特效绘图,内部集成滚动信号器)
    /// </summary>
    public class ucProgressFanButton : ucBaseButton
    {
        /// <summary>
        /// Half of the 66-pixel button; used as the ring radius R when computing the crop
        /// rectangles in OnPaint.
        /// </summary>
        protected readonly int CircleRadiusPixel = 33;
        protected Image bottomCircle = null;
        protected Image topCircle = null;
        protected Image fullImage = null;
        protected static readonly Size progressBtnSize = new Size(66, 66);
        /// <summary>
        /// Static colours are read from the theme once, when the type is first used.
        /// </summary>
        protected static Color ActivedBackColor = Color.Black;
        protected static Color NormalBackColor = ThemesManager.Theme.ProgressButtonBackClr;

        protected ProcessParams processParams = new ProcessParams();
        /// <summary>
        /// 设置或获取进度参数
        /// </summary>
        public ProcessParams ProcessParams
        {
            get
            {
                return this.processParams;
            }
            set
            {
                // While Measuring, the incoming value is discarded and the assignment only
                // restates Measuring.
                if (this.Status != ControlFurnaceStatus.Measuring)
                {
                    // Only a change in SlewPercent or Status stores the new value, so a value
                    // differing only in FanPercent is dropped; FanSpeed handles that.
                    if (processParams.SlewPercent != value.SlewPercent
                        || processParams.Status != value.Status)
                    {
                        processParams = value;
                        Refresh();
                    }
                }
                else
                {
                    processParams.Status = ControlFurnaceStatus.Measuring;
                }
            }
        }

        public double Progress
        {
            set
            {
                //Status!=0的时候才有效
                if (processParams.SlewPercent != value && Status != ControlFurnaceStatus.Measuring)
                {
                    // The check above compares the raw value, while SlewPercent stores its clamped
                    // magnitude. Setting -0.3 over a stored 0.3 therefore still repaints, with 0.3
                    // unchanged.
                    processParams.SlewPercent = value;
                    Refresh();
                }
            }
            // Math.Abs only matters for values stored through the ProcessParams constructor, which
            // skips the range handling.
            get { return Math.Abs(processParams.SlewPercent); }
        }

        private Boolean transparent = false;
        /// <summary>
        /// 敏状态
        /// </summary>
        public ControlFurnaceStatus Status
        {
            get { return processParams.Status; }
            set
            {
                if (processParams.Status != value)
                {
                    processParams.Status = value;
                    Refresh();
                }
            }
        }

        //<summary>
        //序列化时指示是否序列化Status属性
        //</summary>
        private bool ShouldSerializeStatus()
        {
            // Designer serialization convention: returning false keeps Status out of generated
            // code, so each instance starts in the Measuring state set by the constructor.
            return false;
        }

        /// <summary>
        /// 获取或设置是否透明
        /// </summary>
        public bool TransParent
        {
            get
            {
                return transparent;
            }
            set
            {
                if (transparent != value)
                {
                    transparent = value;
                    Refresh();
                }
            }
        }

        private Boolean isActived = false;
        /// <summary>
        /// 指定按钮是否已激活，按下状态，用于绘制按下时的按钮样式
        /// </summary>
        protected Boolean IsActived
        {
            get { return isActived; }
            set { isActived = value; }
        }

        //<summary>
        //序列化时指示是否序列化TransParent属性
        //</summary>
        private bool ShouldSerializeTransparent()
        {
            // TransParent, and IsGrayed and IsReadOnly below, are written to designer code only
            // when true, matching their false defaults.
            return transparent;
        }

        public Double FanSpeed
        {
            get
            {
                return processParams.FanPercent;
            }
            set
            {
                if (this.Status != ControlFurnaceStatus.Measuring)
                {
                    if (processParams.FanPercent != value)
                    {
                        if (value > 0 && value <= 1)
                        {
                            timer.Enabled = true;
                            // The interval steps with speed in fifths: 0.3 gives ceil(1.5) = 2 and
                            // 500 / 2 = 250 ms, 1.0 gives 100 ms, and anything up to 0.2 gives 500
                            // ms. The direct timer_Tick call advances the frame at once instead of
                            // after one interval.
                            timer.Interval = (int)(500 / Math.Ceiling(value * 5));
                            timer_Tick(this, new EventArgs());
                        }
                        else if (value == 0)
                        {
                            // Resetting tick means the next start's immediate timer_Tick makes
                            // tick 1, so the animation resumes from the same frame.
                            timer.Enabled = false;
                            timer.Interval = 1000;
                            tick = 0;
                        }

                        // Values outside 0..1 skip both branches and leave the timer as it was,
                        // and FanPercent stores them as 0.
                        processParams.FanPercent = value;
                        Refresh();
                    }
                }
            }
        }

        private long tick = 0;
        private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

        protected Boolean isGrayed = false;
        /// <summary>
        /// 按钮内容是否灰化, for faked control
        /// </summary>
        public bool IsGrayed
        {
            get { return isGrayed; }
            // The setter does not repaint; the grey look appears on the next Refresh.
            set { isGrayed = value; }
        }

        //<summary>
        //序列化时指示是否序列化IsGrayed属性
        //</summary>
        private bool ShouldSerializeIsGrayed()
        {
            return isGrayed;
        }

        private Boolean isReadOnly = false;
        /// <summary>
        /// 是否为只读状态
        /// </summary>
        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set { isReadOnly = value; }
        }

        //<summary>
        //序列化时指示是否序列化IsReadOnly属性
        //</summary>
        private bool ShouldSerializeIsReadOnly()
        {
            return isReadOnly;
        }

        protected Image fanImage = null;
        public ucProgressFanButton()
        {
            Status = ControlFurnaceStatus.Measuring;
            timer.Tick += new System.EventHandler(timer_Tick);
            // The timer starts disabled; the first positive FanSpeed sets its real interval and
            // enables it.
            timer.Interval = 100;
            timer.Enabled = false;
            this.Size = progressBtnSize;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!Locked)
            {
                // IsActived switches OnPaint to the black pressed background. While Locked, no
                // pressed look is shown and the base handler is skipped.
                IsActived = true;
                Refresh();
                base.OnMouseDown(e);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (!Locked)
            {
                IsActived = false;
                Refresh();
                base.OnMouseUp(e);
            }
        }

        protected override void OnTap(GestureEventArgs e)
        {
            if (!Locked)
            {
                // The touch sound plays before the base handler, and not at all while Locked.
                Utils.TouchingSound();
                base.OnTap(e);
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            tick++;
            // Only tick % 3 is used, and both 10^18 and 1 are 1 modulo 3, so the wrap keeps the
            // frame sequence unbroken.
            if (tick >= 1000000000000000000)
            {
                tick = 1;
            }
            Refresh();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Everything is composed on an off-screen bitmap and copied to the screen in one
            // DrawImage; OnPaintBackground does nothing at run time.
            Bitmap bitmap = new Bitmap(Width, Height);
            Graphics g = Graphics.FromImage(bitmap);

            if (TransParent && !IsActived)
            {
                GraphicsHelper.DrawBackground(g, this);
            }

            else if (IsActived)
            {
                g.Clear(ActivedBackColor);
            }
            else
            {
                g.Clear(NormalBackColor);
            }

            ImageAttributes ia = new ImageAttributes();
            Bitmap bmp = (Bitmap)ImagesManager.MainScreen_Measuring;
            // The top-left pixel colour of the measuring picture becomes transparent in every
            // image drawn with ia below.
            ia.SetColorKey(bmp.GetPixel(0, 0), bmp.GetPixel(0, 0));
            switch (ProcessParams.Status)
            {
                case ControlFurnaceStatus.Controlling:
                    bottomCircle = null;
                    topCircle = null;
                    // Read-only leaves fullImage null, so only the background is drawn.
                    fullImage = isReadOnly ? null : ImagesManager.Controlling;
                    if (isGrayed)
                    {
                        fullImage = ImageConverter.ConvertToGrayWithoutDefaultKeyColor(fullImage);
                    }
                    break;
                case ControlFurnaceStatus.Measuring:
                    bottomCircle = null;
                    topCircle = null;
                    fullImage = isReadOnly ? null : ImagesManager.MainScreen_Measuring;
                    if (isGrayed)
                    {
                        fullImage = ImageConverter.ConvertToGrayWithoutDefaultKeyColor(fullImage);
                    }
                    break;
                case ControlFurnaceStatus.Heating:
                    // Up to 0.5, CircleBottom is the base and CircleHeat the cropped layer. Above
                    // 0.5 they swap, so the crop then covers the part still outstanding rather
                    // than the part reached.
                    if (Progress <= 0.5)
                    {
                        bottomCircle = ImagesManager.CircleBottom;
                        topCircle = ImagesManager.CircleHeat;
                    }
                    else
                    {
                        bottomCircle = ImagesManager.CircleHeat;
                        topCircle = ImagesManager.CircleBottom;
                    }
                    fullImage = null;
                    break;
                case ControlFurnaceStatus.Refrigerating:
                    if (Progress <= 0.5)
                    {
                        bottomCircle = ImagesManager.CircleBottom;
                        topCircle = ImagesManager.CircleRefrigerate;
                    }
                    else
                    {
                        bottomCircle = ImagesManager.CircleRefrigerate;
                        topCircle = ImagesManager.CircleBottom;
                    }
                    fullImage = null;
                    break;
                // Statuses other than the four named ones are drawn like Measuring.
                default:
                    fullImage = isReadOnly ? null : ImagesManager.MainScreen_Measuring;
                    if (isGrayed)
                    {
                        fullImage = ImageConverter.ConvertToGrayWithoutDefaultKeyColor(fullImage);
                    }
                    break;
            }
            if (ProcessParams.Status== ControlFurnaceStatus.Heating||ProcessParams.Status== ControlFurnaceStatus.Refrigerating)
            {
                // The base is scaled to the whole control, but the top crops below use identical
                // source and destination rectangles without scaling, so the layers line up only
                // when topCircle matches the control size.
                g.DrawImage(bottomCircle,
               new Rectangle(0, 0, Width, Height),//目标图象位置和大小
               0, 0, bottomCircle.Width, bottomCircle.Height,//原图象位置和剪切大小
               GraphicsUnit.Pixel, ia);//原图象计量单位

                double radian = 0;
                int srcx = 0;
                int srcy = 0;
                // Default crop width is half the image; each case below overwrites what it needs.
                int wide = topCircle.Width / 2;
                int height = 0;

                if (Progress <= 0.5)
                {
                    radian = Progress * 2 * Math.PI;
                    // Between 0.125 and 0.375 the crop is the left half from H/2 + R·cos(angle)
                    // down. For a 66×66 image at 0.25, cos is 0, giving the lower-left quarter (0,
                    // 33, 33, 33); at 0.375 it is (0, 10, 33, 56).
                    if (Progress >= 0.125 && Progress <= 0.375)
                    {
                        srcx = 0;
                        srcy = topCircle.Height / 2 + (int)((double)CircleRadiusPixel * Math.Cos(radian));
                        height = topCircle.Height / 2 - (int)((double)CircleRadiusPixel * Math.Cos(radian));
                    }
                    else
                    {
                        // Below 0.125 the crop is a strip of the lower-left quarter, R·sin(angle)
                        // wide and ending at the centre column; it has zero width at 0.
                        if (Progress <= 0.125)
                        {
                            srcx = topCircle.Width / 2 - (int)((double)CircleRadiusPixel * Math.Sin(radian));
                            wide = (int)((double)CircleRadiusPixel * Math.Sin(radian));
                            srcy = topCircle.Height / 2;
                            height = topCircle.Height / 2;
                        }
                        else
                        {
                            // From 0.375 to 0.5 the lower-left quarter is drawn whole, then a
                            // full-height strip W/2 - R·sin(angle) wide from the left edge. At
                            // 0.5, sin truncates to 0, so the strip is the whole left half.
                            srcx = 0;
                            wide = topCircle.Width / 2 - (int)((double)CircleRadiusPixel * Math.Sin(radian));
                            srcy = 0;
                            height = topCircle.Height;

                            g.DrawImage(topCircle,
                                    new Rectangle(0, topCircle.Height / 2, topCircle.Width / 2, topCircle.Height / 2),//目标图象位置和大小
                                    0, topCircle.Height / 2, topCircle.Width / 2, topCircle.Height / 2,//原图象位置和剪切大小
                                    GraphicsUnit.Pixel, ia);//原图象计量单位
                        }
                    }
                }
                else
                {
                    radian = (Progress - 0.5) * 2 * Math.PI;
                    // The angle is now measured from 0.5. Between 0.625 and 0.875 the crop is the
                    // right half from H/2 - R·cos(angle) down, shrinking to (33, 56, 33, 10) at
                    // 0.875 for a 66×66 image.
                    if (Progress >= 0.625 && Progress <= 0.875)
                    {
                        srcx = topCircle.Width / 2;
                        srcy = topCircle.Height / 2 - (int)((double)CircleRadiusPixel * Math.Cos(radian));
                        height = topCircle.Height / 2 + (int)((double)CircleRadiusPixel * Math.Cos(radian));
                    }
                    else
                    {
                        // Above 0.875 the crop is a strip of the lower-right quarter, R·sin(angle)
                        // wide from the centre column. At 1.0, sin(π) truncates to 0, so nothing
                        // covers the base.
                        if (Progress >= 0.875)
                        {
                            srcx = topCircle.Width / 2;
                            srcy = topCircle.Height / 2;
                            wide = (int)((double)CircleRadiusPixel * Math.Sin(radian));
                            height = topCircle.Height / 2;
                        }
                        else
                        {
                            // From 0.5 to 0.625 the lower-right quarter is drawn whole, then a
                            // full-height strip W/2 - R·sin(angle) wide at the right edge; at 0.5
                            // this is the whole right half.
                            srcx = topCircle.Width / 2 + (int)((double)CircleRadiusPixel * Math.Sin(radian));
                            srcy = 0;
                            wide = topCircle.Width / 2 - (int)((double)CircleRadiusPixel * Math.Sin(radian));
                            height = topCircle.Height;

                            g.DrawImage(topCircle,
                                   new Rectangle(topCircle.Width / 2, topCircle.Height / 2, topCircle.Width / 2, topCircle.Height / 2),//目标图象位置和大小
                                   topCircle.Width / 2, topCircle.Height / 2, topCircle.Width / 2, topCircle.Height / 2,//原图象位置和剪切大小
                                   GraphicsUnit.Pixel, ia);//原图象计量单位
                        }
                    }
                }//end outer else
                g.DrawImage(topCircle,
                   new Rectangle(srcx, srcy, wide, height),//目标图象位置和大小
                   srcx, srcy, wide, height,//原图象位置和剪切大小
                   GraphicsUnit.Pixel, ia);//原图象计量单位
                // True for Heating, which selects the _H fan frames; Refrigerating uses the plain
                // ones.
                var ishard = processParams.Status == ControlFurnaceStatus.Heating;
                // A stopped fan shows a fixed third frame; otherwise tick % 3 cycles the frames as
                // the timer fires. Fan frames are cropped at the control's size from their
                // top-left, not scaled.
                if (FanSpeed == 0)
                {
                    g.DrawImage(ishard ? ImagesManager.Fans_3_H : ImagesManager.Fans_3,
                        new Rectangle(0, 0, Width, Height),//目标图象位置和大小
                        0, 0, Width, Height,//原图象位置和剪切大小
                        GraphicsUnit.Pixel, ia);//原图象计量单位
                }
                else
                {
                    switch (tick % 3)
                    {
                        case 0:
                            fanImage = ishard ? ImagesManager.Fans_1_H : ImagesManager.Fans_1;
                            break;
                        case 1:
                            fanImage = ishard ? ImagesManager.Fans_2_H : ImagesManager.Fans_2;
                            break;
                        case 2:
                            fanImage = ishard ? ImagesManager.Fans_3_H : ImagesManager.Fans_3;
                            break;
                    }
                    g.DrawImage(fanImage,
                          new Rectangle(0, 0, Width, Height),//目标图象位置和大小
                          0, 0, Width, Height,//原图象位置和剪切大小
                          GraphicsUnit.Pixel, ia);//原图象计量单位
                }//end if
            }//end status
            else
            {
                if (fullImage != null)
                {
                    //完整图片
                    g.DrawImage(fullImage,
                        new Rectangle(0, 0, Width, Height),//目标图象位置和大小
                        0, 0, fullImage.Width, fullImage.Height,//原图象位置和剪切大小
                        GraphicsUnit.Pixel, ia);//原图象计量单位
                }
            }
            e.Graphics.DrawImage(bitmap, 0, 0);
            g.Dispose();
            bitmap.Dispose();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // At run time the background is left to OnPaint's bitmap, which covers the whole
            // control.
            if (Utility.IsDesignTime)
                base.OnPaintBackground(e);
        }

        /// <summary>
        /// 获取或设置是否禁止控件
        /// </summary>
        public override bool Locked
        {
            get { return base.Locked; }
            set
            {
                // Locking also sets IsGrayed, so the Controlling and Measuring pictures turn grey
                // when next repainted.
                IsGrayed = value;
                base.Locked = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Stops the timer before disposing it so no further Tick fires. A repeated Dispose
                // finds timer null, and the resulting exception is swallowed.
                timer.Enabled = false;
                timer.Dispose();
                timer = null;
            }
            catch { }
            base.Dispose(disposing);
        }
    }
}
