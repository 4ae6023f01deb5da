/*
 * Supplies the "Dark" color palette by overriding each Color property of ThemeResource with a
 * fixed, fully opaque value. Every getter does one of three things: builds a color with
 * Color.FromArgb using alpha 0xff, returns a named System.Drawing color, or forwards to another
 * property of this class. BackColor is the most common target of that forwarding, so the forwarded
 * entries move together when its backing field changes. Only ForeColor and BackColor read stored
 * state (two static fields), and no call order is required after construction.
 */
using System.Drawing;

namespace ALVENEX.Resources.Themes {
    /// <summary>
    /// Each override returns this theme's value whenever a caller reads the property through a
    /// ThemeResource reference holding a DarkTheme; for example, ButtonNormalBackColor yields (0,
    /// 0, 0).
    /// </summary>
    public class DarkTheme : ThemeResource {
        /// <summary>
        /// Only hands the name "Dark" to the base constructor; no instance fields are set because
        /// every color is either static or built inside its getter.
        /// </summary>
        public DarkTheme()
            : base("Dark") {
        }

        // Default color definition begin.
        static Color _ForeClr = Color.FromArgb(0xff, 255, 255, 255);
        /// <summary>
        /// Reads the shared static field instead of building a new color, unlike most getters
        /// below.
        /// </summary>
        public override Color ForeColor { get { return _ForeClr; } }

        /// <summary>
        /// Shared opaque black that many getters below reach through BackColor, including those for
        /// forms, panels, lists, tables, text boxes, toolbars and units. A change here moves all of
        /// them at once.
        /// </summary>
        static Color _BackClr = Color.FromArgb(0xff, 0, 0, 0);
        /// <summary>
        /// Getters that repeat the literal (0, 0, 0), such as ButtonNormalBackColor and
        /// ErrorGraphBackColor, do not go through this property and would keep black if _BackClr
        /// changed.
        /// </summary>
        public override Color BackColor { get { return _BackClr; } }

        /// <summary>
        /// LineClr and LightLineClr both give (40, 40, 40), so the two line colors draw the same in
        /// this theme.
        /// </summary>
        public override Color LineClr { get { return Color.FromArgb(0xff, 40, 40, 40); } }

        public override Color LightLineClr { get { return Color.FromArgb(0xff, 40, 40, 40); } }

        /// <summary>
        /// Forwards to BackColor, so a plain button fill is the same black as the form behind it
        /// while _BackClr is unchanged.
        /// </summary>
        public override Color ButtonBackClr { get { return BackColor; } }

        /// <summary>
        /// (49, 49, 49) is one step lighter than the black base; TabControlBackClr and
        /// ErrorGraphGridClr repeat this triple as their own literals.
        /// </summary>
        public override Color Button3DBackClr { get { return Color.FromArgb(0xff, 49, 49, 49); } }

        /// <summary>
        /// ButtonActivedBorderClr and FocusedBorderClr forward here. Other borders that also use
        /// 112 gray, such as ButtonNormalBorderColor, TitleBarBorderClr and UnitBorderClr, repeat
        /// the literal, so changing this value leaves them as they are.
        /// </summary>
        public override Color ButtonBorderClr { get { return Color.FromArgb(0xff, 112, 112, 112); } }

        /// <summary>
        /// (20, 20, 20) is the pressed/active fill, repeated as a separate literal by most
        /// "Actived" back colors in this class.
        /// </summary>
        public override Color ButtonActivedBackClr { get { return Color.FromArgb(0xff, 20, 20, 20); } }

        public override Color ButtonActivedBorderClr { get { return ButtonBorderClr; } }

        /// <summary>
        /// (85, 111, 181) is a muted blue; the same triple recurs as independent literals for
        /// focused buttons, menu items, tab buttons, radio buttons and table cells.
        /// </summary>
        public override Color FocusedBackClr { get { return Color.FromArgb(0xff, 85, 111, 181); } }

        public override Color FocusedBorderClr { get { return ButtonBorderClr; } }

        /// <summary>
        /// Light gray track (160, 160, 160) under a black handle, so the handle is the darker of
        /// the two.
        /// </summary>
        public override Color ScrollBackClr { get { return Color.FromArgb(0xff, 160, 160, 160); } }

        /// <summary>
        /// Color.Black is a named known color, and System.Drawing's Color equality compares name
        /// and known-color state as well as ARGB. This value is therefore not == to
        /// Color.FromArgb(0xff, 0, 0, 0), although both draw identical pixels.
        /// </summary>
        public override Color ScrollHandleClr { get { return Color.Black; } }

        /// <summary>
        /// Mid gray (150, 150, 150); DisabledTextClr forwards here, and many fore colors below
        /// repeat the same triple as literals.
        /// </summary>
        public override Color InfoTextClr { get { return Color.FromArgb(0xff, 150, 150, 150); } }

        public override Color HighlightTextClr
        { 
            get { return Color.FromArgb(0xff, 255, 255, 255); }
        }

        /// <summary>
        /// (5, 5, 5) is almost pure black; LabelActivedForeClr, TableCellActivedForeClr,
        /// TextButtonActivedForeClr and UnitActivedForeClr repeat it.
        /// </summary>
        public override Color ActivedTextClr
        {
            get { return Color.FromArgb(0xff, 5, 5, 5); }
        }

        public override Color FocusedTextClr
        { 
            get { return Color.FromArgb(0xff, 255, 255, 255); }
        }

        /// <summary>
        /// Returns BackColor, so this text color always equals the theme background, which is black
        /// while _BackClr is unchanged.
        /// </summary>
        public override Color ButtonUnTransTextClr { get { return BackColor; } }

        /// <summary>
        /// Disabled text shares InfoTextClr's gray, and any change to InfoTextClr carries over
        /// here.
        /// </summary>
        public override Color DisabledTextClr { get { return InfoTextClr; } }

        /// <summary>
        /// ErrorTextClr and AlarmTextClr both return the named Color.Red, so the two states look
        /// the same.
        /// </summary>
        public override Color ErrorTextClr { get { return Color.Red; } }

        /// <summary>
        /// Green (43, 150, 1) built from ARGB components rather than a named color.
        /// </summary>
        public override Color StabledTextClr { get { return Color.FromArgb(0xff, 43 , 150 , 1); } }

        public override Color AlarmTextClr { get { return Color.Red; } }

        public override Color ListBackClr { get { return BackColor; } }

        /// <summary>
        /// (67, 67, 67) is a lighter gray than ListBackClr, which forwards to the black BackColor.
        /// </summary>
        public override Color ListDarkBackClr { get { return Color.FromArgb(0xff, 67, 67, 67); } }

        public override Color SBColor { get { return Color.FromArgb(0xff, 90, 90, 90); } }

        /// <summary>
        /// A saturated blue (36, 133, 251) drawn against SBColor's (90, 90, 90) gray.
        /// </summary>
        public override Color SBThumbColor { get { return Color.FromArgb(0xff, 36, 133, 251); } }
        #region Defines view Colors in Dark theme.
        /// <summary>
        /// Repeats the 112 gray literal rather than forwarding as ButtonActivedBorderClr does; the
        /// two agree only while both stay at (112, 112, 112).
        /// </summary>
        public override Color ButtonActivedBorderColor
        {
            get { return Color.FromArgb(0xff, 112, 112, 112); }
        }

        /// <summary>
        /// Same (20, 20, 20) as ButtonActivedBackClr, but written as a separate literal.
        /// </summary>
        public override Color ButtonActivedBackColor
        { 
            get { return Color.FromArgb(0xff, 20, 20, 20); }
        }

        public override Color ButtonActivedForeColor
        { 
            get { return Color.FromArgb(0xff, 255, 255, 255); }
        }

        public override Color ButtonFocusedBorderColor
        {
            get { return Color.FromArgb(0xff, 112, 112, 112); }
        }

        /// <summary>
        /// Matches FocusedBackClr's (85, 111, 181) as its own literal; the focused button draws
        /// white text on this blue.
        /// </summary>
        public override Color ButtonFocusedBackColor
        {
            get { return Color.FromArgb(0xff, 85, 111, 181); }
        }

        public override Color ButtonFocusedForeColor
        {
            get { return Color.FromArgb(0xff, 255, 255, 255); }
        }

        public override Color ButtonNormalBorderColor
        {
            get { return Color.FromArgb(0xff, 112, 112, 112); }
        }

        /// <summary>
        /// Literal black equal to BackColor's current value, but it does not follow _BackClr.
        /// </summary>
        public override Color ButtonNormalBackColor
        { 
            get { return Color.FromArgb(0xff, 0, 0, 0); }
        }

        public override Color ButtonNormalForeColor
        { 
            get { return Color.FromArgb(0xff, 255, 255, 255); }
        }

        public override Color CheckListItemActivedBackColor
        {
            get { return Color.FromArgb(0xff, 20, 20, 20); }
        }

        /// <summary>
        /// Error graph uses a black plot area with (150, 150, 150) text, a (83, 83, 83) axis and a
        /// (49, 49, 49) grid, so the grid sits darker than the axis.
        /// </summary>
        public override Color ErrorGraphBackColor
        { 
            get { return Color.FromArgb(0xff, 0, 0, 0); }
        }

        public override Color ErrorGraphForeColor
        { 
            get { return Color.FromArgb(0xff, 150, 150, 150); }
        }

        public override Color ErrorGraphAxisClr
        { 
            get { return Color.FromArgb(0xff, 83, 83, 83); }
        }

        public override Color ErrorGraphGridClr
        { 
            get { return Color.FromArgb(0xff, 49, 49, 49); }
        }

        /// <summary>
        /// Pure blue (0, 0, 255) for the up curve, drawn against the orange (243, 152, 0) down
        /// curve.
        /// </summary>
        public override Color ErrorGraphUpCurveClr
        { 
            get { return Color.FromArgb(0xff, 0, 0, 255); }
        }

        public override Color ErrorGraphDwonCurveClr
        { 
            get { return Color.FromArgb(0xff, 243, 152, 0); }
        }

        public override Color ErrorGraphActivedPointColor
        {
            // Named Color.Green is (0, 128, 0), a darker green than StabledTextClr's (43, 150, 1).
            get { return Color.Green; }
        }

        public override Color FlipPanelBackColor
        { 
            // Flip panels and forms both forward to BackColor and so share the black base.
            get { return BackColor; }
        }

        public override Color FormBackColor { get { return BackColor; } }

        public override Color FormBorderColor
        { 
            get { return Color.FromArgb(0xff, 40, 40, 40); }
        }

        public override Color FormulaKeyPadBackColor
        { 
            // Formula keypad body (27, 27, 27); KeyPadBackColor and NumericKeyPadBackClr repeat
            // this value.
            get { return Color.FromArgb(0xff, 27, 27, 27); }
        }

        public override Color FormulaKeyPadBorderColor
        { 
            get { return Color.Black; }
        }

        public override Color FormulaKeyPadTextSelectedColor
        {
            get { return Color.White; }
        }

        /// <summary>
        /// Key text is black on FormulaKeyPadTextBackColor's (160, 160, 160) gray;
        /// FormulaKeyPadTextSelectedColor switches it to white.
        /// </summary>
        public override Color FormulaKeyPadTextColor
        { 
            get { return Color.Black; }
        }

        public override Color FormulaKeyPadTextBackColor
        {
            get { return Color.FromArgb(0xff, 160, 160, 160); }
        }

        public override Color GPageLstBackClr { get { return BackColor; } }

        /// <summary>
        /// Page list text uses the shared (150, 150, 150) gray, with a (40, 40, 40) border and (20,
        /// 20, 20) active fill.
        /// </summary>
        public override Color GPageLstForeClr
        { 
            get { return Color.FromArgb(0xff, 150, 150, 150); }
        }

        public override Color GPageLstBorderClr
        {
            get { return Color.FromArgb(0xff, 40, 40, 40); }
        }

        public override Color GPageLstActivedBackClr
        {
            get { return Color.FromArgb(0xff, 20, 20, 20); }
        }

        public override Color IdxButtonBackClr
        {
            get { return BackColor; }
        }

        public override Color IdxButtonActivedBackClr
        {
            get { return Color.FromArgb(0xff, 20, 20, 20); }
        }

        public override Color IdxButtonForeClr
        {
            get { return Color.FromArgb(0xff, 255, 255, 255); }
        }

        /// <summary>
        /// Named Color.Blue (0, 0, 255) is brighter than the muted (85, 111, 181) blue used for the
        /// index text just below.
        /// </summary>
        public override Color IdxButtonFocusClr
        {
            get { return Color.Blue; }
        }

        public override Color IdxButtonUnTransForeClr
        {
            // Returns BackColor, so this fore color matches the button fill from IdxButtonBackClr.
            get { return BackColor; }
        }

        public override Color IdxButtonIdxTextClr
        {
            get { return Color.FromArgb(0xff, 85, 111, 181); }
        }

        public override Color IdxButtonDesignModeBackClr
        {
            get { return Color.FromArgb(0xff, 20, 20, 20); }
        }

        /// <summary>
        /// IP text boxes keep a light scheme inside the dark theme: a gray border, a white fill and
        /// black text.
        /// </summary>
        public override Color IPTextBoxBorderClr { get { return Color.Gray; } }

        public override Color IPTextBoxBackClr { get { return Color.White; } }

        public override Color IPTextBoxForeClr { get { return Color.Black; } }

        /// <summary>
        /// Selected segments draw white on named DarkBlue, while unselected segments return to
        /// black text.
        /// </summary>
        public override Color IPTextBoxSelectedBackColor { get { return Color.DarkBlue; } }

        public override Color IPTextBoxSelectedForeColor { get { return Color.White; } }

        public override Color IPTextBoxUnSelectedForeColor { get { return Color.Black; } }

        public override Color KeyPadBackColor
        {
            get { return Color.FromArgb(0xff, 27, 27, 27); }
        }

        public override Color KeyPadTextColor
        {
            // Black text on a (160, 160, 160) key face, the same pair used by the formula keypad.
            get { return Color.Black; }
        }

        public override Color KeyPadTextBackColor
        {
            get { return Color.FromArgb(0xff, 160, 160, 160); }
        }

        public override Color LabelBackClr
        {
            // Labels sit on (35, 35, 35), slightly lighter than the black form, with (150, 150,
            // 150) text.
            get { return Color.FromArgb(0xff, 35, 35, 35); }
        }

        public override Color LabelForeClr
        {
            get { return Color.FromArgb(0xff, 150, 150, 150); }
        }

        public override Color LabelBoderClr
        {
            get { return Color.FromArgb(0xff, 40, 40, 40); }
        }

        /// <summary>
        /// The design-mode border uses the brighter 112 gray in place of the normal (40, 40, 40)
        /// border.
        /// </summary>
        public override Color LabelDesignModeBoderClr
        {
            get { return Color.FromArgb(0xff, 112, 112, 112); }
        }

        public override Color LabelActivedForeClr
        {
            get { return Color.FromArgb(0xff, 5, 5, 5); }
        }

        public override Color LableTitleBackColor
        {
            // Label titles repeat the plain label's back and fore values as separate literals.
            get { return Color.FromArgb(0xff, 35, 35, 35); }
        }

        public override Color LableTitleForeColor
        {
            get { return Color.FromArgb(0xff, 150, 150, 150); }
        }

        public override Color ListBoxBackClr
        { 
            // List boxes, list items and option items all follow BackColor for their fill and use
            // (20, 20, 20) when active.
            get { return BackColor; }
        }

        public override Color ListBoxBorderClr
        {
            get { return Color.FromArgb(0xff, 40, 40, 40); }
        }

        public override Color ListBoxForeClr
        {
            get { return Color.FromArgb(0xff, 150, 150, 150); }
        }

        public override Color ListBoxActivedBackClr
        {
            get { return Color.FromArgb(0xff, 20, 20, 20); }
        }

        public override Color ListItemBorderClr
        {
            get { return Color.FromArgb(0xff, 40, 40, 40); }
        }

        public override Color ListItemBackClr
        {
            get { return BackColor; }
        }

        public override Color ListItemForeClr
        {
            get { return Color.FromArgb(0xff, 150, 150, 150); }
        }

        public override Color ListItemActivedBackClr
        {
            get { return Color.FromArgb(0xff, 20, 20, 20); }
        }

        public override Color ListOptItemBackClr { get { return BackColor; } }

        public override Color ListOptItemForeClr
        {
            get { return Color.FromArgb(0xff, 150, 150, 150); }
        }

        public override Color ListOptItemBorderClr
        {
            get { return Color.FromArgb(0xff, 40, 40, 40); }
        }

        public override Color ListOptItemSelectedForeClr
        {
            // Selected option text becomes white, standing out from the (150, 150, 150) unselected
            // text.
            get { return Color.FromArgb(0xff, 255, 255, 255); }
        }

        public override Color ListOptItemActivedBackClr
        {
            get { return Color.FromArgb(0xff, 20, 20, 20); }
        }

        public override Color MenuItemBackClr
        {
            // Menu items use (69, 69, 69); MenuBackClr repeats it, and the active item turns the
            // muted blue.
            get { return Color.FromArgb(0xff, 69, 69, 69); }
        }

        public override Color MenuItemForeClr
        {
            get { return Color.FromArgb(0xff, 255, 255, 255); }
        }

        public override Color MenuItemActivedBackClr
        {
            get { return Color.FromArgb(0xff, 85, 111, 181); }
        }

        public override Color MenuSeparateLineClr
        {
            get { return Color.FromArgb(0xff, 40, 40, 40); }
        }

        public override Color NumericKeyPadBackClr
        {
            get { return Color.FromArgb(0xff, 27, 27, 27); }
        }

        public override Color NumericLabelForeClr
        {
            // Numeric labels draw white text on BackColor, unlike most labels, which use 150 gray
            // on 35 gray.
            get { return Color.FromArgb(0xff, 255, 255, 255); }
        }

        public override Color NumericLabelBackClr
        {
            get { return BackColor; }
        }

        public override Color NumericLabelBorderClr
        {
            get { return Color.FromArgb(0xff, 40, 40, 40); }
        }

        /// <summary>
        /// Forwards to BackColor like the other numeric label fills.
        /// </summary>
        public override Color NumericUpDowmLblBackClr
        {
            get { return BackColor; }
        }

        public override Color NumericUpDownLblForeClr
        {
            get { return Color.FromArgb(0xff, 137, 137, 137); }
        }

        public override Color NumericUpDownLblActivedForeClr
        {
            // (86, 110, 180) differs by one step per channel from the (85, 111, 181) focus blue,
            // so the two compare unequal.
            get { return Color.FromArgb(0xff, 86, 110, 180); }
        }

        public override Color PanelBackClr { get { return BackColor; } }

        public override Color PanelForeClr
        {
            get { return Color.FromArgb(0xff, 150, 150, 150); }
        }

        public override Color PanelBorderClr
        {
            get { return Color.FromArgb(0xff, 40, 40, 40); }
        }

        public override Color PictureBoxBackClr { get { return BackColor; } }

        public override Color ProgressBarBackColor { get { return BackColor; } }

        /// <summary>
        /// Radio buttons use a (83, 83, 83) border at rest and the muted blue for active and
        /// checked borders.
        /// </summary>
        public override Color RadioButtonBorderClr
        {
            get { return Color.FromArgb(0xff, 83, 83, 83); }
        }

        public override Color RadioButtonActivedBorderClr
        {
            get { return Color.FromArgb(0xff, 85, 111, 181); }
        }

        public override Color RadioButtonCheckedBorderClr
        {
            get { return Color.FromArgb(0xff, 85, 111, 181); }
        }

        public override Color RadioButtonForeClr
        {
            get { return Color.FromArgb(0xff, 255, 255, 255); }
        }

        public override Color RadioButtonActivedForeClr
        {
            get { return Color.FromArgb(0xff, 85, 111, 181); }
        }

        public override Color RadioButtonBackClr
        { 
            get { return BackColor; }
        }

        /// <summary>
        /// The checked fill is the same muted blue as the checked border.
        /// </summary>
        public override Color RadioButtonCheckedBackClr
        {
            get { return Color.FromArgb(0xff, 85, 111, 181); }
        }

        public override Color RoundButtonActivedBackClr
        {
            get { return Color.FromArgb(0xff, 20, 20, 20); }
        }

        public override Color TabButtonActivedForeClr
        { 
            get { return Color.FromArgb(0xff, 255, 255, 255); }
        }

        /// <summary>
        /// Tab buttons show white text in both states, on (20, 20, 20) when active and on the muted
        /// blue when focused.
        /// </summary>
        public override Color TabButtonActivedBackClr
        {
            get { return Color.FromArgb(0xff, 20, 20, 20); }
        }

        public override Color TabButtonFocusedForeClr
        { 
            get { return Color.FromArgb(0xff, 255, 255, 255); }
        }

        public override Color TabButtonFocusedBackClr
        {
            get { return Color.FromArgb(0xff, 85, 111, 181); }
        }

        public override Color TabButtonNormalBorderClr
        {
            get { return Color.FromArgb(0xff, 112, 112, 112); }
        }

        public override Color TabControlForeClr
        { 
            get { return Color.FromArgb(0xff, 255, 255, 255); }
        }

        /// <summary>
        /// The tab control body is (49, 49, 49), matching Button3DBackClr as a separate literal.
        /// </summary>
        public override Color TabControlBackClr
        { 
            get { return Color.FromArgb(0xff, 49, 49, 49); }
        }

        public override Color TabControlFocusedForeClr
        { 
            get { return Color.FromArgb(0xff, 255, 255, 255); }
        }

        public override Color TabControlFocusedBackClr
        {
            get { return Color.FromArgb(0xff, 85, 111, 181); }
        }

        public override Color TableBackClr
        { 
            get { return BackColor; }
        }

        public override Color TableForeClr
        { 
            get { return Color.FromArgb(0xff, 150, 150, 150); }
        }

        public override Color TableBorderClr
        {
            get { return Color.FromArgb(0xff, 40, 40, 40); }
        }

        public override Color TableHeadBorderClr
        {
            get { return Color.FromArgb(0xff, 40, 40, 40); }
        }

        /// <summary>
        /// Named LightGray, while the cell and column-head borders use named DarkGray. In
        /// System.Drawing, DarkGray (169, 169, 169) is lighter than Gray (128, 128, 128).
        /// </summary>
        public override Color TableDefaultBordersClr
        {
            get { return Color.LightGray; }
        }

        public override Color TableCellDafaultForeClr
        {
            get { return Color.FromArgb(0xff, 150, 150, 150); }
        }

        public override Color TableCellDafaultBackClr
        {
            get { return BackColor; }
        }

        public override Color TableCellDefaultBorderClr
        {
            get { return Color.DarkGray; }
        }

        public override Color TableCellActivedForeClr
        {
            get { return Color.FromArgb(0xff, 5, 5, 5); }
        }

        /// <summary>
        /// Active cells draw near-black (5, 5, 5) text on the muted blue.
        /// </summary>
        public override Color TableCellActivedBackClr
        {
            get { return Color.FromArgb(0xff, 85, 111, 181); }
        }

        public override Color TableColumnHeadBorderClr
        {
            get { return Color.DarkGray; }
        }

        public override Color TextBoxBackClr
        { 
            get { return BackColor; }
        }

        public override Color TextBoxForeClr
        {
            // Text box text is blue (0, 56, 225); TextBoxActivedBorderColor repeats it, so the
            // border matches the text color.
            get { return Color.FromArgb(0xff, 0, 56, 225); }
        }

        public override Color TextBoxBorderClr
        {
            get { return Color.FromArgb(0xff, 69, 69, 69); }
        }

        public override Color TextBoxActivedBorderColor
        {
            get { return Color.FromArgb(0xff, 0, 56, 225); }
        }

        public override Color TextBoxActivedBackClr
        {
            // (119, 119, 237) is a light blue-violet; the message, wait, splash and exception
            // boxes below reuse it for their frames.
            get { return Color.FromArgb(0xff, 119, 119, 237); }
        }

        public override Color TextBoxActivedForeClr
        {
            // Forwards to BackColor, so active text turns black against the light active fill.
            get { return BackColor; }
        }

        public override Color TextButtonForeClr
        {
            get { return Color.FromArgb(0xff, 255, 255, 255); }
        }

        /// <summary>
        /// Text buttons use (69, 69, 69) at rest, the same gray as menu items, with white text.
        /// </summary>
        public override Color TextButtonBackClr
        {
            get { return Color.FromArgb(0xff, 69, 69, 69); }
        }

        public override Color TextButtonBorderClr
        {
            get { return Color.FromArgb(0xff, 112, 112, 112); }
        }

        public override Color TextButtonActivedBackClr
        {
            // Active text buttons use the muted blue fill with near-black text.
            get { return Color.FromArgb(0xff, 85, 111, 181); }
        }

        public override Color TextButtonActivedForeClr
        {
            get { return Color.FromArgb(0xff, 5, 5, 5); }
        }

        public override Color ToolButtonActivedBackClr
        {
            get { return Color.FromArgb(0xff, 20, 20, 20); }
        }

        public override Color UserControlForeClr
        {
            // User controls follow the common gray-text, BackColor-fill, (40, 40, 40)-border
            // pattern.
            get { return Color.FromArgb(0xff, 150, 150, 150); }
        }

        public override Color UserControlBackClr
        {
            get { return BackColor; }
        }

        public override Color UserControlBorderClr
        {
            get { return Color.FromArgb(0xff, 40, 40, 40); }
        }

        #region Define logger chart colors

        public override Color LogChartBorderClr
        {
            // Log chart borders use named Gray (128, 128, 128) over a (35, 35, 35) grid.
            get { return Color.Gray; }
        }

        public override Color LogChartGridClr
        {
            get { return Color.FromArgb(0xff, 35, 35, 35); }
        }

        #endregion

        #region ExceptionBox Coloe defines.

        public override Color ExceptionBoxBackClr
        {
            // Exception, message, splash and waiting boxes share one layout: a (119, 119, 237)
            // frame, black fore, a (40, 40, 40) workspace and a message color.
            get { return Color.FromArgb(0xff, 119, 119, 237); }
        }

        public override Color ExceptionBoxForeClr
        {
            get { return Color.Black; }
        }

        public override Color ExceptionBoxWorkspaceBackClr
        {
            get { return Color.FromArgb(0xff, 40, 40, 40); }
        }

        public override Color ExceptionBoxMsgClr
        {
            // Only the exception box draws its message in named Red; its error code stays white.
            get { return Color.Red; }
        }

        public override Color ExceptionBoxErrCodeClr
        { 
            get { return Color.FromArgb(0xff, 255, 255, 255); }
        }
        #endregion

        #region MagBox Coor Define.

        public override Color MsgBoxBackClr
        { 
            get { return Color.FromArgb(0xff, 119, 119, 237); }
        }

        public override Color MsgBoxForeClr { get { return Color.Black; } }

        public override Color MsgBoxWorkspaceBackClr
        { 
            get { return Color.FromArgb(0xff, 40, 40, 40); }
        }

        public override Color MsgBoxMsgClr
        {
            // Message, splash and waiting box texts are white on their (40, 40, 40) workspace.
            get { return Color.FromArgb(0xff, 255, 255, 255); }
        }
        #endregion

        #region SpashingBox Color Define.

        public override Color SplashingBoxBackClr
        {
            get { return Color.FromArgb(0xff, 119, 119, 237); }
        }

        public override Color SplashingBoxForeClr { get { return Color.Black; } }

        public override Color SplashingBoxWorkspaceBackClr
        { 
            get { return Color.FromArgb(0xff, 40, 40, 40); }
        }

        public override Color SplashingBoxMsgClr
        {
            get { return Color.FromArgb(0xff, 255, 255, 255); }
        }
        #endregion

        #region WaitMsg BOx color Define.

        public override Color WaitingMsgBoxBackClr
        {
            get { return Color.FromArgb(0xff, 119, 119, 237); }
        }

        public override Color WaitingMsgBoxForeClr { get { return Color.Black; } }

        public override Color WaitingMsgBoxWorkspaceBackClr
        { 
            get { return Color.FromArgb(0xff, 40, 40, 40); }
        }

        public override Color WaitingMsgBoxMsgClr
        { 
            get { return Color.FromArgb(0xff, 255, 255, 255); }
        }
        #endregion

        #region CalendarOnTile Definitions.

        public override Color CalTitleBarBackClr
        {
            // (248, 241, 244) is near-white, one of the few light surfaces in this theme.
            get { return Color.FromArgb(0xff, 248, 241, 244); }
        }
        #endregion

        #region DateTimeTile.

        public override Color DtTileBackClr
        {
            // Date-time tiles use the same (160, 160, 160) gray as the keypad key faces.
            get { return Color.FromArgb(0xff, 160, 160, 160); }
        }
        #endregion

        #region LoggerViewer define.

        public override Color LoggerChartBackClr
        {
            // Logger chart body (27, 27, 27) with a (35, 35, 35) border and named Gray text.
            get { return Color.FromArgb(0xff, 27, 27, 27); }
        }

        public override Color LoggerChartBorderClr { get { return Color.FromArgb(0xff, 35, 35, 35); } }

        public override Color LoggerChartForeClr
        { 
            get { return Color.Gray; }
        }
        #endregion

        #region Menu strip defines.
        public override Color MenuBackClr
        {
            get { return Color.FromArgb(0xff, 69, 69, 69); }
        }
        #endregion

        #region ProgressButton define.

        public override Color ProgressButtonBackClr
        {
            // Progress buttons fill with BackColor and switch to (20, 20, 20) while active.
            get { return BackColor; }
        }

        public override Color ProgressButtonActivedBackClr
        {
            get { return Color.FromArgb(0xff, 20, 20, 20); }
        }
        #endregion

        #region Title control define.

        public override Color TitleBackClr
        {
            // The title area fills with BackColor and draws (150, 150, 150) text inside a 112 gray
            // border.
            get { return BackColor; }
        }

        public override Color TitleBarForeClr
        {
            get { return Color.FromArgb(0xff, 150, 150, 150); }
        }

        public override Color TitleBarBorderClr
        {
            get { return Color.FromArgb(0xff, 112, 112, 112); }
        }

        #endregion

        #region ToolBar define.

        public override Color ToolBarBackClr
        {
            get { return BackColor; }
        }

        /// <summary>
        /// The toolbar border (40, 40, 40) matches the form, panel and table borders.
        /// </summary>
        public override Color ToolBarBorderClr
        {
            get { return Color.FromArgb(0xff, 40, 40, 40); }
        }
        #endregion

        #region Unit control defines.

        public override Color UnitBackClr
        {
            get { return BackColor; }
        }

        public override Color UnitForeClr
        {
            get { return Color.FromArgb(0xff, 150, 150, 150); }
        }

        public override Color UnitBorderClr
        {
            get { return Color.FromArgb(0xff, 112, 112, 112); }
        }

        /// <summary>
        /// Active units keep the 112 gray border and draw near-black text on (20, 20, 20).
        /// </summary>
        public override Color UnitActivedBackClr
        {
            get { return Color.FromArgb(0xff, 20, 20, 20); }
        }

        public override Color UnitActivedForeClr
        {
            get { return Color.FromArgb(0xff, 5, 5, 5); }
        }

        public override Color UnitActivedBorderClr
        {
            get { return Color.FromArgb(0xff, 112, 112, 112); }
        }

        public override Color UnitFocusedBackClr
        {
            get { return Color.FromArgb(0xff, 85, 111, 181); }
        }

        public override Color UnitFocusedForeClr
        {
            get { return Color.FromArgb(0xff, 85, 111, 181); }
        }

        /// <summary>
        /// The focused unit border is white, drawn around the muted blue fill.
        /// </summary>
        public override Color UnitFocusedBorderClr
        {
            get { return Color.FromArgb(0xff, 255, 255, 255); }
        }

        /// <summary>
        /// Named DarkGreen is (0, 100, 0), darker than Color.Green.
        /// </summary>
        public override Color UnitCustomForeClr { get { return Color.DarkGreen; } }

        #endregion

        #region Grid view

        public override Color GridViewForeColor { get { return Color.FromArgb(0xff, 255, 255, 255); } }

        /// <summary>
        /// The grid view uses (45, 45, 45), a separate gray from BackColor, and lightens to (120,
        /// 120, 120) for the active row while the text stays white.
        /// </summary>
        public override Color GridViewBackColor { get { return Color.FromArgb(0xff, 45, 45, 45); } }

        public override Color GridViewActivedForeColor { get { return Color.FromArgb(0xff, 255, 255, 255); } }

        public override Color GridViewAcitvedBackColor { get { return Color.FromArgb(0xff, 120, 120, 120); } }
        #endregion
        #endregion
    }
}
