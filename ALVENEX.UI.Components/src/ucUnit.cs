/*
 * Lays out a list of Unit items as a grid of text buttons, numbered row by row, and lets the user
 * pick one by touch or mouse. OnMouseDown maps the press to a cell index and draws that cell
 * pressed at once. OnMouseMove redraws it as the pointer leaves or re-enters, and OnMouseUp
 * restores it. OnClick stores the item in SelectedUnit only if the pointer is still over the
 * pressed cell. OnPaint and the mouse handlers all draw through DrawButton, which picks colours or
 * images from the item's enabled, customised and selected state.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using ALVENEX.Windows;
using ALVENEX.Windows.Forms;
using ALVENEX.Windows.Drawing;
using SelreFen.Application.Core;
using ALVENEX.Resources;

namespace ALVENEX.UI.Components
{
    /// <summary>
    /// 通用单位选择控件
    /// </summary>
    public class ucUnit : ucBaseControl
    {
        protected static Color activeBackColor = ThemesManager.Theme.UnitActivedBackClr;
        protected static Color activeBorderColor = ThemesManager.Theme.UnitActivedBorderClr;
        protected static Color activedForeColor = ThemesManager.Theme.UnitActivedForeClr;

        protected Color focusedBackColor = ThemesManager.Theme.UnitFocusedBackClr;
        protected Color focusedBorderColor = ThemesManager.Theme.UnitFocusedBorderClr;
        protected Color focusedForeColor = ThemesManager.Theme.UnitFocusedForeClr;
        protected static Color borderColor = ThemesManager.Theme.UnitBorderClr;
        protected static Color foreColor = ThemesManager.Theme.UnitForeClr;
        protected Color customForeColor = ThemesManager.Theme.UnitCustomForeClr;
        /// <summary>
        /// Index of the last pressed cell, set by OnMouseDown even when the press falls outside the
        /// items; OnClick checks it again.
        /// </summary>
        protected int _SelectedIndex = 0;

        private Unit _SelectedUnit = null;
        /// <summary>
        /// 选定的单位
        /// </summary>
        public Unit SelectedUnit
        {
            get { return _SelectedUnit; }
            // Setting this does not repaint; the focused highlight appears on the next paint.
            set { _SelectedUnit = value; }
        }

        private List<Unit> items = new List<Unit>();
        public List<Unit> Items
        {
            get { return items; }
            set { items = value; }
        }

        /// <summary>
        /// 列数
        /// </summary>
        protected int _Columns = 2;
        public int Columns
        {
            get { return _Columns; }
            set { _Columns = value; }
        }

        /// <summary>
        /// 行数
        /// </summary>
        protected int _rows = 5;
        public int Rows
        {
            get { return _rows; }
            set { _rows = value; }
        }

        protected Image image = null;

        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
                Refresh();
            }
        }

        //<summary>
        //序列化时指示是否序列化Image属性
        //</summary>
        private bool ShouldSerializeImage()
        {
            return Image != null;
        }

        protected Image activeImage = null;
        public Image ActiveImage
        {
            get { return activeImage; }
            set { activeImage = value; }
        }

        //<summary>
        //序列化时指示是否序列化ActiveImage属性
        //</summary>
        private bool ShouldSerializeActiveImage()
        {
            return ActiveImage != null;
        }

        /// <summary>
        /// Cell of the current press, or Empty when the press hit no enabled item; OnMouseMove,
        /// OnMouseUp and OnClick all depend on it.
        /// </summary>
        protected Rectangle activedButtonRectangle = Rectangle.Empty;

        public ucUnit()
        {
            BackColor = ThemesManager.Theme.UnitBackClr;
            Font = new Font("Lucida Sans Unicode", 12);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Integer cell size: with Width 200, Height 250 and a 2×5 grid, a press at (150, 120)
            // gives col 1, row 2, index 5. A control narrower than Columns or shorter than Rows
            // gives a zero cell size, and the divisions below throw.
            int unitWidth = Width / Columns;
            int unitHeight = Height / Rows;

            int col = e.X / unitWidth;
            int row = e.Y / unitHeight;

            _SelectedIndex = row * Columns + col;

            // The short-circuit tests Locked and the range before Items is indexed.
            if (!Locked && _SelectedIndex < Items.Count && Items[_SelectedIndex].Enabled)
            {
                activedButtonRectangle = IndexToRectangle(_SelectedIndex);
                // A null Graphics makes DrawButton draw straight onto the control, giving pressed
                // feedback without a full repaint.
                DrawButton(null, _SelectedIndex, true, activedButtonRectangle);
            }
            else
                activedButtonRectangle = Rectangle.Empty;
        }

        private int lastCursorCoordinateX = 0;
        private int lastCursorCoordinateY = 0;
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (Enabled && !Locked)
            {
                // Redraws only when the pointer crosses the pressed cell's border, comparing the
                // current and previous positions.
                if (!activedButtonRectangle.IsEmpty && activedButtonRectangle.Contains(e.X, e.Y) != activedButtonRectangle.Contains(lastCursorCoordinateX, lastCursorCoordinateY))
                {
                    if (activedButtonRectangle.Contains(e.X, e.Y))
                        DrawButton(null, _SelectedIndex, true, activedButtonRectangle);
                    else
                        DrawButton(null, _SelectedIndex, false, activedButtonRectangle);
                }
                lastCursorCoordinateX = e.X;
                lastCursorCoordinateY = e.Y;
                base.OnMouseMove(e);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (Enabled && !Locked)
            {
                // Always redraws the pressed index in the normal look, even when no cell was
                // pressed; DrawButton returns early for an index past the items.
                DrawButton(null, _SelectedIndex, false, activedButtonRectangle);
                activedButtonRectangle = Rectangle.Empty;
                base.OnMouseUp(e);
            }
        }

        protected override void OnClick(System.EventArgs e)
        {
            // The range test comes first so Items is never indexed past its end.
            if (_SelectedIndex > Items.Count - 1 || !Items[_SelectedIndex].Enabled) return;
            // Selection needs the cursor still inside the pressed cell, so this must run before
            // OnMouseUp clears activedButtonRectangle; a press that slid off selects nothing.
            if (activedButtonRectangle.Contains(PointToClient(Control.MousePosition)))
            {
                Utils.TouchingSound();
                SelectedUnit = Items[_SelectedIndex];
                base.OnClick(e);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap bitmap = new Bitmap(Width, Height);
            Graphics g = Graphics.FromImage(bitmap);
            g.Clear(BackColor);

            float unitWidth = (float)Width / Columns;
            float unitHeight = (float)Height / Rows;

            int index = 0;
            Brush backBrush = new SolidBrush(BackColor);

            // With five items or fewer the layout becomes one column of five rows. The change is
            // written to Columns and Rows, so OnMouseDown and IndexToRectangle use it too after
            // this paint.
            if (Items.Count <= 5)
            {
                Columns = 1;
                Rows = 5;
                unitWidth = (float)Width / Columns;
                unitHeight = (float)Height / Rows;
            }
            for (int row = 0; row < Rows; ++row)
            {
                for (int col = 0; col < Columns; ++col)
                {
                    // Cells past the last item stay blank; items beyond Rows × Columns are not
                    // drawn.
                    if (index > Items.Count - 1)
                    {
                        break;
                    }
                    Rectangle btnRectangle = new Rectangle((int)(unitWidth * col), (int)(unitHeight * row), (int)unitWidth, (int)unitHeight);
                    DrawButton(g, index, false, btnRectangle);
                    ++index;
                }
            }
            // In the designer, a dotted border in the inverted back colour outlines the control.
            if (IsDesignMode)
            {
                Pen pen = new Pen(ImageHelper.InvertColor(BackColor));
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                g.DrawRectangle(pen, new Rectangle(0, 0, Width - 1, Height - 1));
                pen.Dispose();
            }
            e.Graphics.DrawImage(bitmap, 0, 0);
            bitmap.Dispose();
            g.Dispose();
            backBrush.Dispose();
        }

        /// <summary>
        /// Left empty: OnPaint fills the whole control with BackColor on its own bitmap.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected Rectangle IndexToRectangle(int index)
        {
            // Row-major inverse of OnMouseDown: with 2 columns, index 5 is row 2, column 1. Float
            // cell sizes truncated per cell match the layout in OnPaint.
            int row = index / Columns;
            int col = index % Columns;
            float unitWidth = (float)Width / Columns;
            float unitHeight = (float)Height / Rows;

            return new Rectangle((int)(unitWidth * col), (int)(unitHeight * row), (int)unitWidth, (int)unitHeight);
        }

        protected virtual void DrawButton(Graphics g, int index, bool active, Rectangle btnRectangle)
        {
            if (index > Items.Count - 1) return;

            if (btnRectangle.IsEmpty)
            {
                btnRectangle = IndexToRectangle(index);
            }

            // When no Graphics is passed, one is created on the control and disposed at the end; a
            // caller's Graphics is left open.
            bool ownsGraphics = g == null;
            if (g == null)
                g = CreateGraphics();

            bool enabled = Items[index].Enabled;
            bool isCustomized = Items[index].IsCustomized;
            // Selection is matched by Id, so another Unit object with the same Id also shows as
            // selected.
            bool isSelected = SelectedUnit != null && Items[index].Id == SelectedUnit.Id;

            Brush backBrush = null;
            Color borderClr = Color.Empty;
            Color foreClr = Color.Empty;

            #region 绘制单位按钮
            if (enabled)
            {
                // Pressed and selected both use ActiveImage when it is set; otherwise pressed uses
                // the active colours and selected the focused ones.
                if (active || isSelected)
                {
                    if (ActiveImage != null)
                        g.DrawImage(ActiveImage,
                                    btnRectangle,   //目标图象位置和大小
                                    new Rectangle(0, 0, ActiveImage.Width, ActiveImage.Height), //原图象位置和剪切大小
                                    GraphicsUnit.Pixel);  //原图象计量单位
                    else
                    {
                        if (active)
                        {
                            backBrush = new SolidBrush(activeBackColor);
                            borderClr = activeBorderColor;
                            foreClr = activedForeColor;
                        }
                        else
                        {
                            backBrush = new SolidBrush(focusedBackColor);
                            borderClr = focusedBorderColor;
                            foreClr = focusedForeColor;
                        }
                        g.FillRectangle(backBrush, btnRectangle);
                    }
                }
                else//不为激活状态,但是也可能被选中
                {
                    if (Image != null)
                        g.DrawImage(Image,
                                    new Rectangle(btnRectangle.Left, btnRectangle.Top, btnRectangle.Width, btnRectangle.Height), //目标图象位置和大小
                                    new Rectangle(0, 0, Image.Width, Image.Height), //原图象位置和剪切大小
                                    GraphicsUnit.Pixel);  //原图象计量单位
                    else
                    {
                        backBrush = new SolidBrush(BackColor);
                        borderClr = borderColor;
                        // Customised units get their own text colour only in the normal enabled
                        // look.
                        foreClr = isCustomized ? customForeColor : foreColor;
                        g.FillRectangle(backBrush, btnRectangle);
                    }
                }
            }
            else
            {//无效按钮
                // Disabled items ignore the pressed and selected state and get dim grey text.
                backBrush = new SolidBrush(BackColor);
                borderClr = borderColor;
                foreClr = Color.DimGray;
                g.FillRectangle(backBrush, btnRectangle);
            }

            Pen borderPen = new Pen(borderClr);
            // Width and Height minus one keep the right and bottom border lines inside the cell.
            g.DrawRectangle(borderPen, btnRectangle.Left, btnRectangle.Top, btnRectangle.Width - 1, btnRectangle.Height - 1);
            borderPen.Dispose();

            string name = Items[index].Name;
            if (!string.IsNullOrEmpty(name))
            {
                SizeF sizef = g.MeasureString(name, Font);
                // Centres the name: for a 100-wide cell at Left 100 with 40-wide text, dx = (100 -
                // 40) / 2 + 100 = 130.
                float dx = (btnRectangle.Width - sizef.Width) / 2 + btnRectangle.Left;
                float dy = (btnRectangle.Height - sizef.Height) / 2 + btnRectangle.Top;

                Brush foreBrush = new SolidBrush(foreClr);

                g.DrawString(name, Font, foreBrush, dx, dy);

                foreBrush.Dispose();
            }
            #endregion

            if (backBrush != null)
                backBrush.Dispose();
            if (ownsGraphics)
                g.Dispose();
        }
    }
}
