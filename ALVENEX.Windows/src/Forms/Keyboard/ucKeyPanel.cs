/*
 * Base for an on-screen keyboard drawn with GDI+ on a Graphics passed in by the caller, with
 * KeyButtons holding button rows keyed 1 to 4. OnPaint draws the whole normal background and then
 * overlays function keys and keys that have their own images. OnMouseDown finds the pressed key,
 * remembers it in ActiveKeyButton and draws its pressed look. OnMouseUp redraws that key normally,
 * clears it and returns a packed key code if the release stays on the key. GetKeycode returns the
 * same code for a point without drawing, and a subclass must fill KeyButtons before any of these
 * run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ALVENEX.Windows.Forms.Keyboard
{
    using ALVENEX.Resources;

    /// <summary>
    ///  全键盘按键
    /// </summary>
    public abstract class ucKeyPanel
    {
        #region const
        /// <summary>
        /// 标准按钮高度
        /// </summary>
        protected const int BTN_HEIGHT = 55;
        /// <summary>
        /// 标准按钮宽度
        /// </summary>
        protected const int BTN_WIDTH = 54;
        /// <summary>
        /// 放数字按钮的宽度
        /// </summary>
        protected const int BIGBTN_WIDTH = 60;
        /// <summary>
        /// 功能按钮宽度
        /// </summary>
        protected const int FUNCBTN_WIDTH = 81;
        /// <summary>
        /// 大功能按钮宽度
        /// </summary>
        protected const int BIGFUNCBTN_WIDTH = 162;
        /// <summary>
        /// 空格键宽度
        /// </summary>
        protected const int SPACE_WIDTH = 216;

        /// <summary>
        /// 水平间隔
        /// </summary>
        protected const int H_MARGIN = 0;
        /// <summary>
        /// 垂直间隔
        /// </summary>
        protected const int V_MARGIN = 0;
        #endregion

        /// <summary>
        /// Shared normal, pressed and disabled backgrounds for Function-type keys, taken from
        /// ImagesManager when each panel is created; keys of other types use the images passed to
        /// the constructor instead.
        /// </summary>
        protected Image NormalFunctionBackground = ImagesManager.FullKeyboard_Function;
        protected Image ActiveFunctionBackground = ImagesManager.FullKeyboard_FunctionActive;
        protected Image DisableFunctionBackground = ImagesManager.FullKeyboard_FunctionDisable;

        private bool _isSupportLanguageChange;
        public bool IsSupportLanguageChange
        {
            get { return _isSupportLanguageChange; }
            set { _isSupportLanguageChange = value; }
        }

        private bool _isChineseInput;
        /// <summary>
        /// Only stored by the base class; the base never reads it, and RefreshPanelKey overrides
        /// may set it.
        /// </summary>
        public bool IsChineseInput
        {
            get { return _isChineseInput; }
            set
            {
                _isChineseInput = value;
            }
        }

        private Image _normalBackground;
        public Image NormalBackground
        {
            get { return _normalBackground; }
            set { _normalBackground = value; }
        }

        private Image _activeBackground;
        public Image ActiveBackground
        {
            get { return _activeBackground; }
            set { _activeBackground = value; }
        }
        private Image _disableBackground;
        public Image DisableBackground
        {
            get { return _disableBackground; }
            set { _disableBackground = value; }
        }

        /// <summary>
        /// Rows of buttons keyed 1 to 4, top to bottom; OnPaint indexes all four and the hit tests
        /// index the row computed from y, so a missing row throws KeyNotFoundException and a null
        /// dictionary throws NullReferenceException.
        /// </summary>
        private Dictionary<int, List<ucKeyButton>> _keyButtons;
        public Dictionary<int, List<ucKeyButton>> KeyButtons
        {
            get { return _keyButtons; }
            set { _keyButtons = value; }
        }

        /// <summary>
        /// Set by OnMouseDown to the key under the press, even a disabled one, and cleared by every
        /// OnMouseUp, so it carries one press through to its release.
        /// </summary>
        private ucKeyButton _activeKeyButton;
        //保存当前点击的按钮
        public ucKeyButton ActiveKeyButton
        {
            get { return _activeKeyButton; }
            set { _activeKeyButton = value; }
        }

        /// <param name="isSupportLangChange">是否支持繁/简切换</param>
        /// <param name="isChineseInput">是否全键盘初始状态为输入中文状态，用于全键盘的hanzi按键是否按下，应和tabpanel中字母按键按下的时机相同</param>
        /// <param name="normal">键盘普通按键状态的图片（有滤镜），必须非空</param>
        /// <param name="active">键盘被按下状态的图片（无滤镜），必须非空</param>
        /// <param name="disable">键盘不可用状态图片</param>
        public ucKeyPanel(bool isSupportLangChange, bool isChineseInput, Image normal, Image active, Image disable)
        {
            // Stores the settings only; building KeyButtons is left to the subclass, so the panel
            // cannot be painted or hit-tested until that has run.
            IsSupportLanguageChange = isSupportLangChange;
            IsChineseInput = isChineseInput;
            NormalBackground = normal;
            ActiveBackground = active;
            DisableBackground = disable;
        }

        /// <summary>
        /// Hook for subclasses to fill KeyButtons; the base constructor does not call it, so a
        /// subclass calls it itself, after these properties are set.
        /// </summary>
        protected virtual void InitialPanelKeys()
        {
        }
        /// <summary>
        /// Empty in the base; overrides take the new input mode and adjust their keys.
        /// </summary>
        public virtual void RefreshPanelKey(bool isChineseInput)
        {

        }

        /// <summary>
        /// Presses outside y 5 to 225 do nothing and leave ActiveKeyButton unchanged.
        /// </summary>
        public virtual void OnMouseDown(Graphics g, int x, int y)
        {
            if ((y >= 5) && (y <= 225))
            {
                // Picks the row from y using 55-pixel rows and caps it at 4: y 120 gives 120/55+1
                // = 3, and y 225 gives 5, which is capped to row 4. Only that row is searched, so
                // a key is found only while y falls in its own band.
                int tempKeys = (y / BTN_HEIGHT + 1) > 4 ? 4 : (y / BTN_HEIGHT + 1);
                for (int i = 0; i < KeyButtons[tempKeys].Count; i++)
                {
                    if (x >= KeyButtons[tempKeys][i].DestinateRec.Left)
                    {
                        // Edges are inclusive on all four sides, so a point on a boundary shared
                        // by two keys hits whichever key comes first in the row list.
                        if (x <= (KeyButtons[tempKeys][i].DestinateRec.Left + KeyButtons[tempKeys][i].DestinateRec.Width))
                        {
                            if (y >= KeyButtons[tempKeys][i].DestinateRec.Top)
                            {
                                if (y <= (KeyButtons[tempKeys][i].DestinateRec.Top + KeyButtons[tempKeys][i].DestinateRec.Height))
                                {
                                    // Remembered before the Enable check, so a press on a disabled
                                    // key still becomes the active key, although nothing is drawn
                                    // for it.
                                    ActiveKeyButton = KeyButtons[tempKeys][i];
                                    if (KeyButtons[tempKeys][i].Type == ucKeyType.Function)
                                    {
                                        if (!KeyButtons[tempKeys][i].Enable)
                                        {
                                            break;
                                        }
                                        // A cover key with its own pressed image draws that image;
                                        // otherwise the pressed background is cut with SourceRec
                                        // and drawn into DestinateRec.
                                        if (KeyButtons[tempKeys][i].IsCover && KeyButtons[tempKeys][i].ActiveImage != null)
                                        {
                                            g.DrawImage(KeyButtons[tempKeys][i].ActiveImage,
                                                KeyButtons[tempKeys][i].DestinateRec,
                                                KeyButtons[tempKeys][i].SourceRec, GraphicsUnit.Pixel);
                                            return;
                                        }

                                        // Function keys use the shared pressed function background
                                        // rather than ActiveBackground.
                                        g.DrawImage(this.ActiveFunctionBackground, KeyButtons[tempKeys][i].DestinateRec,
                                            KeyButtons[tempKeys][i].SourceRec, GraphicsUnit.Pixel);
                                        return;
                                    }
                                    if (!KeyButtons[tempKeys][i].Enable)
                                    {
                                        break;
                                    }
                                    if (KeyButtons[tempKeys][i].IsCover && KeyButtons[tempKeys][i].ActiveImage != null)
                                    {
                                        g.DrawImage(KeyButtons[tempKeys][i].ActiveImage,
                                            KeyButtons[tempKeys][i].DestinateRec,
                                            KeyButtons[tempKeys][i].SourceRec, GraphicsUnit.Pixel);
                                        return;
                                    }
                                    // Other key types use the pressed panel image passed to the
                                    // constructor.
                                    g.DrawImage(this.ActiveBackground, KeyButtons[tempKeys][i].DestinateRec, KeyButtons[tempKeys][i].SourceRec, GraphicsUnit.Pixel);
                                    return;
                                }
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Returns the packed key code only when the release point lies inside the active key's
        /// DestinateRec; a release elsewhere, or with no active key, returns 0. In both cases an
        /// enabled key is redrawn in its normal look.
        /// </summary>
        public virtual int OnMouseUp(Graphics g, int x, int y)
        {
            int key = 0;
            if (ActiveKeyButton != null)
            {
                if (x >= ActiveKeyButton.DestinateRec.Left)
                {
                    if (x <= (ActiveKeyButton.DestinateRec.Left + ActiveKeyButton.DestinateRec.Width))
                    {
                        if (y >= ActiveKeyButton.DestinateRec.Top)
                        {
                            if (y <= (ActiveKeyButton.DestinateRec.Top + ActiveKeyButton.DestinateRec.Height))
                            {
                                // Packs Type and KeyChar into one int by swapping the bytes of
                                // each 16-bit value. On a little-endian machine, Type 1 and
                                // KeyChar '5' (0x0035) give bytes {00,01,00,35} and key
                                // 0x35000100, with the swapped type in the low half and the
                                // swapped char in the high half.
                                byte[] bNum = BitConverter.GetBytes((short)ActiveKeyButton.Type);
                                byte[] bChar = BitConverter.GetBytes(ActiveKeyButton.KeyChar);
                                key = BitConverter.ToInt32(new byte[] { bNum[1], bNum[0], bChar[1], bChar[0] }, 0);
                            }
                        }
                    }
                }
                // Disabled keys are not redrawn, which matches OnMouseDown drawing nothing for
                // them.
                if (ActiveKeyButton.Enable)
                {
                    if (ActiveKeyButton.Type == ucKeyType.Function)
                    {
                        if (ActiveKeyButton.IsCover && ActiveKeyButton.NormalImage != null)
                        {
                            g.DrawImage(ActiveKeyButton.NormalImage, ActiveKeyButton.DestinateRec, ActiveKeyButton.SourceRec, GraphicsUnit.Pixel);
                        }
                        else
                        {
                            g.DrawImage(this.NormalFunctionBackground, ActiveKeyButton.DestinateRec, ActiveKeyButton.SourceRec, GraphicsUnit.Pixel);
                        }
                    }
                    else
                    {
                        if (ActiveKeyButton.IsCover && ActiveKeyButton.NormalImage != null)
                        {
                            g.DrawImage(ActiveKeyButton.NormalImage, ActiveKeyButton.DestinateRec, ActiveKeyButton.SourceRec, GraphicsUnit.Pixel);
                        }
                        else
                        {
                            g.DrawImage(this.NormalBackground, ActiveKeyButton.DestinateRec, ActiveKeyButton.SourceRec, GraphicsUnit.Pixel);
                        }
                    }
                }


            }
            // Cleared unconditionally so each press is reported at most once.
            ActiveKeyButton = null;

            return key;
        }
        /// <summary>
        /// Get value of the keypad based on position
        /// </summary>
        /// <param name="x">position(x)</param>
        /// <param name="y">position(y)</param>
        public virtual int GetKeycode(int x, int y)
        {
            // Uses the same row selection and inclusive hit test as OnMouseDown, but draws
            // nothing, leaves ActiveKeyButton alone and does not check Enable, so disabled keys
            // still return their code; 0 means no key is at that point.
            int key = 0;
            if ((y >= 5) && (y <= 225))
            {
                int tempKeys = (y / BTN_HEIGHT + 1) > 4 ? 4 : (y / BTN_HEIGHT + 1);
                for (int i = 0; i < KeyButtons[tempKeys].Count; i++)
                {
                    if (x >= KeyButtons[tempKeys][i].DestinateRec.Left)
                    {
                        if (x <= (KeyButtons[tempKeys][i].DestinateRec.Left + KeyButtons[tempKeys][i].DestinateRec.Width))
                        {
                            if (y >= KeyButtons[tempKeys][i].DestinateRec.Top)
                            {
                                if (y <= (KeyButtons[tempKeys][i].DestinateRec.Top + KeyButtons[tempKeys][i].DestinateRec.Height))
                                {
                                    ucKeyButton btn = KeyButtons[tempKeys][i];
                                    byte[] bNum = BitConverter.GetBytes((short)btn.Type);
                                    byte[] bChar = BitConverter.GetBytes(btn.KeyChar);
                                    // Packed exactly as in OnMouseUp, so the two methods agree on
                                    // each key's code.
                                    key = BitConverter.ToInt32(new byte[] { bNum[1], bNum[0], bChar[1], bChar[0] }, 0);
                                    break;
                                }
                            }
                        }
                    }

                }
            }
            return key;
        }
        /// <summary>
        /// 绘制有滤镜的背景按键背景图
        /// </summary>
        public virtual void OnPaint(Graphics g)
        {
            // The full normal background is drawn first at the origin and already shows plain
            // keys; the loop below only overlays keys that need a different look.
            g.DrawImage(NormalBackground, 0, 0);
            // Rows 1 to 4 are indexed directly, so all four must exist in KeyButtons.
            for (int i = 1; i < 5; i++)
            {
                for (int j = 0; j < KeyButtons[i].Count; j++)
                {
                    // Function keys are always overdrawn, with their own normal or disabled image
                    // when IsCover is set and that image exists, and with the shared function
                    // backgrounds otherwise.
                    if (KeyButtons[i][j].Type == ucKeyType.Function)
                    {
                        if (KeyButtons[i][j].Enable)
                        {
                            if (KeyButtons[i][j].IsCover && KeyButtons[i][j].NormalImage != null)
                            {
                                g.DrawImage(KeyButtons[i][j].NormalImage, KeyButtons[i][j].DestinateRec, KeyButtons[i][j].SourceRec, GraphicsUnit.Pixel);
                            }
                            else
                            {
                                g.DrawImage(NormalFunctionBackground, KeyButtons[i][j].DestinateRec, KeyButtons[i][j].SourceRec, GraphicsUnit.Pixel);
                            }
                        }
                        else
                        {
                            if (KeyButtons[i][j].IsCover && KeyButtons[i][j].DisableImage != null)
                            {
                                g.DrawImage(KeyButtons[i][j].DisableImage, KeyButtons[i][j].DestinateRec, KeyButtons[i][j].SourceRec, GraphicsUnit.Pixel);
                            }
                            else
                            {
                                g.DrawImage(DisableFunctionBackground, KeyButtons[i][j].DestinateRec, KeyButtons[i][j].SourceRec, GraphicsUnit.Pixel);
                            }
                        }
                    }
                    else
                    {
                        // Other keys are drawn only when they are cover keys with the matching
                        // image; a disabled key without one looks the same as an enabled one.
                        if (KeyButtons[i][j].Enable)
                        {
                            if (KeyButtons[i][j].IsCover && KeyButtons[i][j].NormalImage != null)
                            {
                                g.DrawImage(KeyButtons[i][j].NormalImage, KeyButtons[i][j].DestinateRec, KeyButtons[i][j].SourceRec, GraphicsUnit.Pixel);
                            }
                        }
                        else
                        {
                            if (KeyButtons[i][j].IsCover && KeyButtons[i][j].DisableImage != null)
                            {
                                g.DrawImage(KeyButtons[i][j].DisableImage, KeyButtons[i][j].DestinateRec, KeyButtons[i][j].SourceRec, GraphicsUnit.Pixel);
                            }
                        }
                    }
                }
            }
        }
    }
}
