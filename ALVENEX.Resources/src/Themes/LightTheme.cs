/*
 * Supplies the light colour palette, with each property returning one fixed System.Drawing.Color
 * for a control, a control state or a drawing element in place of a ThemeResource member. The
 * foreground and background values are set once by the static constructor into static fields. Many
 * properties return BackColor, ForeColor, LineClr, ButtonBorderClr or HighlightTextClr instead of
 * their own literal, so changing one of those moves every property that reads it. The rest build a
 * Color from literal RGB values, or return a named system colour, on every read.
 */
using System.Drawing;

namespace ALVENEX.Resources.Themes
{
    /// <summary>
    /// The class is not sealed, so a derived theme may override any property here. Those that
    /// return BackColor, ForeColor or LineClr follow such an override through virtual dispatch.
    /// GridViewForeColor and GridViewActivedForeColor read _ForeClr directly, so they do not follow
    /// an override of ForeColor.
    /// </summary>
    public class LightTheme : ThemeResource
    {
        //General
        static LightTheme()
        {
            // The static constructor runs once, before the first LightTheme is created or any
            // static member is used, so instance getters never see these fields unset. Because
            // they are assigned in a static constructor, both fields must be static; they are
            // declared outside this class.
            _ForeClr = Color.FromArgb(0, 0, 0);
            // Every property below that returns BackColor, such as ButtonBackClr, FormBackColor,
            // PanelBackClr, TableCellDafaultBackClr and TextBoxActivedForeClr, resolves to this
            // (232, 236, 232) unless BackColor itself is overridden.
            _BackClr = Color.FromArgb(232, 236, 232);
        }

        /// <summary>
        /// This is the only instance constructor. It passes the theme name "Light" to ThemeResource
        /// and sets no state of its own.
        /// </summary>
        public LightTheme() : base("Light") { }

        #region 一般色系定義

        /// <summary>
        /// Returns the static field rather than a literal, so LabelForeClr and UserControlForeClr,
        /// which return ForeColor, resolve to the (0, 0, 0) set in the static constructor.
        /// </summary>
        public override Color ForeColor { get { return _ForeClr; } }

        public override Color BackColor { get { return _BackClr; } }


        /// <summary>
        /// Start of a delegation chain: ButtonBorderClr returns LineClr, and ButtonActivedBorderClr
        /// and FocusedBorderClr both return ButtonBorderClr, so all four give (137, 137, 137).
        /// NumericUpDownLblForeClr repeats the same RGB as a separate literal, so it does not
        /// follow this property.
        /// </summary>
        public override Color LineClr { get { return Color.FromArgb(137, 137, 137); } }

        /// <summary>
        /// Same RGB as ScrollHandleClr, but the two are independent literals, so editing one leaves
        /// the other unchanged.
        /// </summary>
        public override Color LightLineClr { get { return Color.FromArgb(181, 181, 181); } }

        #endregion

        #region 按鈕元件色系定義

        #region 一般

        /// <summary>
        /// The normal button fill is the background itself, so it has the same RGB as FormBackColor
        /// and PanelBackClr.
        /// </summary>
        public override Color ButtonBackClr { get { return BackColor; } }

        public override Color ButtonBorderClr { get { return LineClr; } }

        #endregion


        #region Actived

        /// <summary>
        /// Distinct from ButtonActivedBackColor further down, which returns (200, 200, 200). The
        /// two names are separate overrides and can differ freely.
        /// </summary>
        public override Color ButtonActivedBackClr { get { return Color.FromArgb(172, 172, 172); } }

        /// <summary>
        /// Resolves through ButtonBorderClr to LineClr, so the active border equals the normal
        /// border, (137, 137, 137).
        /// </summary>
        public override Color ButtonActivedBorderClr { get { return ButtonBorderClr; } }

        #endregion

        #region Focused

        /// <summary>
        /// Color is a struct, so each getter returns a fresh value built by FromArgb on every read.
        /// The three-argument FromArgb sets alpha to 255, so every literal colour in this class is
        /// opaque.
        /// </summary>
        public override Color FocusedBackClr { get { return Color.FromArgb(36, 39, 44); } }

        public override Color FocusedBorderClr { get { return ButtonBorderClr; } }


        #endregion

        #region Scroll 

        /// <summary>
        /// Scroll track and thumb colours. SBColor and SBThumbColor below are separate overrides
        /// with their own values.
        /// </summary>
        public override Color ScrollBackClr { get { return Color.FromArgb(200, 200, 200); } }

        public override Color ScrollHandleClr { get { return Color.FromArgb(181, 181, 181); } }

        #endregion

        #endregion

        #region 文字色系定義

        public override Color InfoTextClr { get { return Color.FromArgb(89, 89, 89); } }

        /// <summary>
        /// ButtonUnTransTextClr returns this property, so overriding HighlightTextClr in a derived
        /// theme also changes that button text colour.
        /// </summary>
        public override Color HighlightTextClr { get { return Color.FromArgb(0, 0, 0); } }

        /// <summary>
        /// ActivedTextClr and FocusedTextClr return the same (230, 230, 230). They are separate
        /// literals.
        /// </summary>
        public override Color ActivedTextClr { get { return Color.FromArgb(230, 230, 230); } }

        public override Color FocusedTextClr { get { return Color.FromArgb(230, 230, 230); } }

        public override Color ButtonUnTransTextClr { get { return HighlightTextClr; } }

        /// <summary>
        /// Named colours such as DimGray, Red and Green compare unequal to an identical FromArgb
        /// value under Color.Equals, because equality also checks the known-colour name.
        /// ErrorTextClr == Color.FromArgb(255, 0, 0) is therefore false.
        /// </summary>
        public override Color DisabledTextClr { get { return Color.DimGray; } }

        /// <summary>
        /// ErrorTextClr and AlarmTextClr both return Color.Red, so they compare equal to each
        /// other.
        /// </summary>
        public override Color ErrorTextClr { get { return Color.Red; } }

        public override Color StabledTextClr { get { return Color.Green; } }

        public override Color AlarmTextClr { get { return Color.Red; } }

        #endregion

        #region List物件色系定義

        public override Color ListBackClr { get { return BackColor; } }

        public override Color ListDarkBackClr { get { return Color.FromArgb(190, 190, 190); } }

        #endregion

        /// <summary>
        /// The literal (85, 111, 181) also appears in IdxButtonIdxTextClr, MenuItemActivedBackClr,
        /// the RadioButton active and checked colours, TabButtonFocusedBackClr,
        /// TabControlFocusedBackClr, TableCellActivedBackClr and both Unit focused colours. Each
        /// repeats the numbers instead of reading this property, so changing it here changes none
        /// of them.
        /// </summary>
        public override Color ActiveButtonColor { get { return Color.FromArgb(85, 111, 181); } }

        #region Switch繪圖區色系定義

        public override Color SwitchChartBackClr { get { return BackColor; } }

        public override Color SwitchChartForeClr { get { return Color.Black; } }

        public override Color SwitchChartGridClr { get { return Color.FromArgb(220, 220, 220); } }

        public override Color SwitchChartBorderClr { get { return Color.Gray; } }

        /// <summary>
        /// The name is used exactly as the base class declares it, so it cannot be renamed here
        /// alone.
        /// </summary>
        public override Color SwitchChatSplitLineClr { get { return Color.FromArgb(44, 44, 44); } }

        public override Color SwitchChartLineClr { get { return Color.FromArgb(5, 88, 130); } }

        public override Color SwitchChartOpenedClr { get { return Color.Green; } }

        /// <summary>
        /// Opened and closed states differ: a named Color.Green for opened and an RGB literal for
        /// closed.
        /// </summary>
        public override Color SwitchChartClosedClr { get { return Color.FromArgb(255, 115, 0); } }

        #endregion
        
        #region Scroll Bar 色系定義

        public override Color SBColor { get { return Color.FromArgb(90, 90, 90); } }

        public override Color SBThumbColor { get { return Color.FromArgb(36, 133, 251); } }

        #endregion

        #region ButtonBase/Button/ContrlButtonBase 色系定義

        /// <summary>
        /// These ButtonXxxColor properties are separate overrides from the ButtonXxxClr group
        /// above, and their values differ. For example, the active background is (200, 200, 200)
        /// here and (172, 172, 172) in ButtonActivedBackClr.
        /// </summary>
        public override Color ButtonActivedBorderColor { get { return Color.FromArgb(64, 65, 99); } }

        public override Color ButtonActivedBackColor { get { return Color.FromArgb(200, 200, 200); } }

        public override Color ButtonActivedForeColor { get { return Color.FromArgb(255, 255, 255); } }

        public override Color ButtonFocusedBorderColor { get { return Color.FromArgb(64, 65, 99); } }

        /// <summary>
        /// The focused border and focused background share (64, 65, 99). MenuItemBackClr,
        /// MenuBackClr and TextButtonActivedBackClr repeat that same literal.
        /// </summary>
        public override Color ButtonFocusedBackColor { get { return Color.FromArgb(64, 65, 99); } }

        public override Color ButtonFocusedForeColor { get { return Color.FromArgb(3, 3, 222); } }

        public override Color ButtonNormalBorderColor { get { return Color.FromArgb(103, 103, 110); } }

        public override Color ButtonNormalBackColor { get { return Color.FromArgb(220, 220, 220); } }

        public override Color ButtonNormalForeColor { get { return Color.FromArgb(40, 40, 40); } }

        #endregion

        #region CheckListItem 色系

        /// <summary>
        /// (65, 65, 65) is the active background for CheckListItem, GPageLst, IdxButton,
        /// ListOptItem, RoundButton, TabButton and Unit, each as its own literal.
        /// </summary>
        public override Color CheckListItemActivedBackColor { get { return Color.FromArgb(65, 65, 65); } }

        #endregion

        #region ErrorGraph 色系定義

        /// <summary>
        /// The error graph uses dark values regardless of the light background, from (0, 0, 0) for
        /// the back to (49, 49, 49) for the grid.
        /// </summary>
        public override Color ErrorGraphBackColor { get { return Color.FromArgb(0, 0, 0); } }

        public override Color ErrorGraphForeColor { get { return Color.FromArgb(150, 150, 150); } }

        public override Color ErrorGraphAxisClr { get { return Color.FromArgb(83, 83, 83); } }

        public override Color ErrorGraphGridClr { get { return Color.FromArgb(49, 49, 49); } }

        public override Color ErrorGraphUpCurveClr { get { return Color.FromArgb(0, 0, 255); } }

        public override Color ErrorGraphDwonCurveClr { get { return Color.FromArgb(243, 152, 0); } }

        public override Color ErrorGraphActivedPointColor { get { return Color.Green; } }

        #endregion

        #region FlipPanel 色系定義

        public override Color FlipPanelBackColor { get { return BackColor; } }

        #endregion

        #region Form 色系定義

        public override Color FormBackColor { get { return BackColor; } }

        public override Color FormBorderColor { get { return Color.FromArgb(202, 205, 202); } }

        #endregion

        #region FormulaKeyPad色系定義

        /// <summary>
        /// (27, 27, 27) is also returned by KeyPadBackColor, NumericKeyPadBackClr and
        /// LoggerChartBackClr.
        /// </summary>
        public override Color FormulaKeyPadBackColor { get { return Color.FromArgb(27, 27, 27); } }

        public override Color FormulaKeyPadBorderColor { get { return Color.Black; } }

        /// <summary>
        /// Selected text is Color.White and unselected text is Color.Black, both drawn against the
        /// (160, 160, 160) returned by FormulaKeyPadTextBackColor.
        /// </summary>
        public override Color FormulaKeyPadTextSelectedColor { get { return Color.White; } }

        public override Color FormulaKeyPadTextColor { get { return Color.Black; } }

        public override Color FormulaKeyPadTextBackColor { get { return Color.FromArgb(160, 160, 160); } }
        #endregion

        #region GPageLst 色系定義

        public override Color GPageLstBackClr { get { return BackColor; } }

        public override Color GPageLstForeClr { get { return Color.FromArgb(150, 150, 150); } }

        public override Color GPageLstBorderClr { get { return Color.FromArgb(40, 40, 40); } }

        public override Color GPageLstActivedBackClr { get { return Color.FromArgb(65, 65, 65); } }

        #endregion

        #region IdxButton 色系定義

        public override Color IdxButtonBackClr { get { return BackColor; } }

        public override Color IdxButtonActivedBackClr { get { return Color.FromArgb(65, 65, 65); } }

        public override Color IdxButtonForeClr { get { return Color.FromArgb(255, 255, 255); } }

        public override Color IdxButtonFocusClr { get { return Color.Blue; } }

        /// <summary>
        /// Returns BackColor, so it has the same RGB as IdxButtonBackClr on the line above.
        /// </summary>
        public override Color IdxButtonUnTransForeClr { get { return BackColor; } }

        public override Color IdxButtonIdxTextClr { get { return Color.FromArgb(85, 111, 181); } }

        public override Color IdxButtonDesignModeBackClr { get { return Color.FromArgb(65, 65, 65); } }

        #endregion

        #region IPTextBox 色系定義

        /// <summary>
        /// IPTextBox uses named system colours throughout and does not follow BackColor, unlike
        /// TextBoxBackClr.
        /// </summary>
        public override Color IPTextBoxBorderClr { get { return Color.Gray; } }

        public override Color IPTextBoxBackClr { get { return Color.White; } }

        public override Color IPTextBoxForeClr { get { return Color.Black; } }

        public override Color IPTextBoxSelectedBackColor { get { return Color.DarkBlue; } }

        public override Color IPTextBoxSelectedForeColor { get { return Color.White; } }

        public override Color IPTextBoxUnSelectedForeColor { get { return Color.Black; } }

        #endregion

        #region KeyPad 色系定義

        public override Color KeyPadBackColor { get { return Color.FromArgb(27, 27, 27); } }

        public override Color KeyPadTextColor { get { return Color.Black; } }

        public override Color KeyPadTextBackColor { get { return Color.FromArgb(160, 160, 160); } }
        #endregion

        #region Label 色系定義

        public override Color LabelBackClr { get { return BackColor; } }

        public override Color LabelForeClr { get { return ForeColor; } }

        /// <summary>
        /// (186, 188, 186) is also used by NumericLabelBorderClr and MenuSeparateLineClr.
        /// </summary>
        public override Color LabelBoderClr { get { return Color.FromArgb(186, 188, 186); } }

        public override Color LabelDesignModeBoderClr { get { return Color.FromArgb(112, 112, 112); } }

        public override Color LabelActivedForeClr { get { return Color.FromArgb(5, 5, 5); } }

        public override Color LableTitleBackColor { get { return Color.FromArgb(50, 60, 100); } }

        public override Color LableTitleForeColor { get { return Color.FromArgb(225, 225, 225); } }

        #endregion

        #region ListBox 色系定義

        public override Color ListBoxBackClr { get { return BackColor; } }

        /// <summary>
        /// ListBox, ListItem and ListOptItem share border (0, 180, 255) and fore (40, 40, 40).
        /// ListBox and ListItem also share the active background (166, 170, 206), while
        /// ListOptItemActivedBackClr uses (65, 65, 65).
        /// </summary>
        public override Color ListBoxBorderClr { get { return Color.FromArgb(0, 180, 255); } }

        public override Color ListBoxForeClr { get { return Color.FromArgb(40, 40, 40); } }

        public override Color ListBoxActivedBackClr { get { return Color.FromArgb(166, 170, 206); } }

        #endregion
        
        #region ListItem 色系定義

        public override Color ListItemBorderClr { get { return Color.FromArgb(0, 180, 255); } }

        public override Color ListItemBackClr { get { return BackColor; } }

        public override Color ListItemForeClr { get { return Color.FromArgb(40, 40, 40); } }

        public override Color ListItemActivedBackClr { get { return Color.FromArgb(166, 170, 206); } }
        
        #endregion

        #region ListOptItem 色系定義

        public override Color ListOptItemBackClr { get { return BackColor; } }

        public override Color ListOptItemForeClr { get { return Color.FromArgb(40, 40, 40); } }

        public override Color ListOptItemBorderClr { get { return Color.FromArgb(0, 180, 255); } }

        /// <summary>
        /// The selected fore colour is the same (40, 40, 40) as ListOptItemForeClr, so selection
        /// does not change the text colour.
        /// </summary>
        public override Color ListOptItemSelectedForeClr { get { return Color.FromArgb(40, 40, 40); } }

        public override Color ListOptItemActivedBackClr { get { return Color.FromArgb(65, 65, 65); } }

        #endregion

        #region MenuItem 色系定義

        public override Color MenuItemBackClr { get { return Color.FromArgb(64, 65, 99); } }

        public override Color MenuItemForeClr { get { return Color.FromArgb(255, 255, 255); } }

        public override Color MenuItemActivedBackClr { get { return Color.FromArgb(85, 111, 181); } }

        public override Color MenuSeparateLineClr { get { return Color.FromArgb(186, 188, 186); } }
        #endregion

        #region NumericKeyPad 色系定義

        public override Color NumericKeyPadBackClr { get { return Color.FromArgb(27, 27, 27); } }

        #endregion

        #region NumericLabel 色系定義

        public override Color NumericLabelForeClr { get { return Color.FromArgb(0, 0, 0); } }

        public override Color NumericLabelBackClr { get { return BackColor; } }

        public override Color NumericLabelBorderClr { get { return Color.FromArgb(186, 188, 186); } }

        #endregion

        #region NumericUpDown 色系定義

        public override Color NumericUpDowmLblBackClr { get { return BackColor; } }

        public override Color NumericUpDownLblForeClr { get { return Color.FromArgb(137, 137, 137); } }
        /// <summary>
        /// Active fore (86, 110, 180) differs by one in each channel from the (85, 111, 181) used
        /// elsewhere for active states, so the two do not compare equal.
        /// </summary>
        public override Color NumericUpDownLblActivedForeClr { get { return Color.FromArgb(86, 110, 180); } }
        #endregion
        
        #region Panel 色系定義

        public override Color PanelBackClr { get { return BackColor; } }

        public override Color PanelForeClr { get { return Color.FromArgb(150, 150, 150); } }

        public override Color PanelBorderClr { get { return Color.FromArgb(40, 40, 40); } }

        #endregion

        #region PictureBox 色系定義

        public override Color PictureBoxBackClr { get { return BackColor; } }

        #endregion

        #region ProgressBar 色系定義

        public override Color ProgressBarBackColor { get { return BackColor; } }

        #endregion

        #region RadioButton 色系定義

        public override Color RadioButtonBorderClr { get { return Color.FromArgb(83, 83, 83); } }

        public override Color RadioButtonActivedBorderClr { get { return Color.FromArgb(85, 111, 181); } }

        /// <summary>
        /// The active border, checked border, active fore and checked background of RadioButton all
        /// resolve to (85, 111, 181).
        /// </summary>
        public override Color RadioButtonCheckedBorderClr {  get { return Color.FromArgb(85, 111, 181); } }

        public override Color RadioButtonForeClr { get { return Color.FromArgb(40, 40, 40); } }
        public override Color RadioButtonActivedForeClr {  get { return Color.FromArgb(85, 111, 181); } }

        public override Color RadioButtonBackClr { get { return BackColor; } }

        public override Color RadioButtonCheckedBackClr { get { return Color.FromArgb(85, 111, 181); } }

        #endregion

        #region RoundButton 色系定義

        public override Color RoundButtonActivedBackClr { get { return Color.FromArgb(65, 65, 65); } }

        #endregion

        #region TabButton 色系定義

        public override Color TabButtonActivedForeClr { get { return Color.FromArgb(255, 255, 255); } }

        public override Color TabButtonActivedBackClr { get { return Color.FromArgb(65, 65, 65); } }

        public override Color TabButtonFocusedForeClr { get { return Color.FromArgb(255, 255, 255); } }

        public override Color TabButtonFocusedBackClr { get { return Color.FromArgb(85, 111, 181); } }

        public override Color TabButtonNormalBorderClr { get { return Color.FromArgb(112, 112, 112); } }

        #endregion

        #region TabControl 色系定義

        public override Color TabControlForeClr { get { return Color.FromArgb(0, 0, 0); } }

        public override Color TabControlBackClr { get { return Color.FromArgb(200, 200, 200); } }

        public override Color TabControlFocusedForeClr { get { return Color.FromArgb(0, 0, 0); } }

        public override Color TabControlFocusedBackClr { get { return Color.FromArgb(85, 111, 181); } }

        #endregion

        #region Table 色系定義

        public override Color TableBackClr { get { return BackColor; } }

        public override Color TableForeClr { get { return Color.FromArgb(40, 40, 40); } }

        public override Color TableBorderClr { get { return Color.FromArgb(150, 150, 150); } }

        /// <summary>
        /// Table border and head border are both (150, 150, 150). TableColumnHeadBorderClr instead
        /// returns the named Color.DarkGray.
        /// </summary>
        public override Color TableHeadBorderClr { get { return Color.FromArgb(150, 150, 150); } }

        public override Color TableDefaultBordersClr { get { return Color.FromArgb(40, 40, 40); } }

        public override Color TableCellDafaultForeClr { get { return Color.FromArgb(40, 40, 40); } }

        public override Color TableCellDafaultBackClr { get { return BackColor; } }

        public override Color TableCellDefaultBorderClr { get { return Color.FromArgb(40, 40, 40); } }

        /// <summary>
        /// The active cell fore (5, 5, 5) is also used by LabelActivedForeClr and
        /// UnitActivedForeClr.
        /// </summary>
        public override Color TableCellActivedForeClr { get { return Color.FromArgb(5, 5, 5); } }

        public override Color TableCellActivedBackClr { get { return Color.FromArgb(85, 111, 181); } }

        public override Color TableColumnHeadBorderClr { get { return Color.DarkGray; } }
        #endregion

        #region TextBox 色系定義

        public override Color TextBoxBackClr { get { return BackColor; } }

        /// <summary>
        /// TextBoxForeClr and TextBoxActivedBorderColor share (0, 56, 225).
        /// </summary>
        public override Color TextBoxForeClr { get { return Color.FromArgb(0, 56, 225); } }

        public override Color TextBoxBorderClr { get { return Color.FromArgb(69, 69, 69); } }

        public override Color TextBoxActivedBorderColor { get { return Color.FromArgb(0, 56, 225); } }

        public override Color TextBoxActivedBackClr { get { return Color.FromArgb(119, 119, 237); } }

        /// <summary>
        /// Returns BackColor, so active text is (232, 236, 232) against the active background (119,
        /// 119, 237).
        /// </summary>
        public override Color TextBoxActivedForeClr { get { return BackColor; } }
        #endregion

        #region TextButton 色系定義

        public override Color TextButtonForeClr { get { return Color.FromArgb(255, 255, 255); } }

        /// <summary>
        /// Border and background share (103, 103, 110), the same value as ButtonNormalBorderColor.
        /// </summary>
        public override Color TextButtonBackClr { get { return Color.FromArgb(103, 103, 110); } }

        public override Color TextButtonBorderClr { get { return Color.FromArgb(103, 103, 110); } }

        public override Color TextButtonActivedBackClr { get { return Color.FromArgb(64, 65, 99); } }

        public override Color TextButtonActivedForeClr { get { return Color.FromArgb(255, 255, 255); } }
        #endregion

        #region ToolButton 色系定義

        public override Color ToolButtonActivedBackClr { get { return Color.FromArgb(200, 200, 200); } }
        #endregion

        #region UserControl 色系定義

        public override Color UserControlForeClr { get { return ForeColor; } }

        public override Color UserControlBackClr { get { return BackColor; } }

        public override Color UserControlBorderClr { get { return Color.FromArgb(202, 205, 202); } }

        #endregion

        #region Chart 色系定義 
        public override Color LogChartBorderClr { get { return Color.Gray; } }
        /// <summary>
        /// (35, 35, 35) matches LoggerChartBorderClr, as a separate literal.
        /// </summary>
        public override Color LogChartGridClr { get { return Color.FromArgb(35, 35, 35); } }
        #endregion

        #region ExceptionBox 色系定義
        /// <summary>
        /// ExceptionBox, MsgBox, SplashingBox and WaitingMsgBox repeat the same back (166, 170,
        /// 206), fore (40, 40, 40) and workspace values. ExceptionBoxMsgClr is Color.Red, while the
        /// other three use (0, 0, 0).
        /// </summary>
        public override Color ExceptionBoxBackClr { get { return Color.FromArgb(166, 170, 206); } }
        public override Color ExceptionBoxForeClr { get { return Color.FromArgb(40, 40, 40); } }
        /// <summary>
        /// Each workspace channel is 16 above BackColor's: 232 + 16 = 248 and 236 + 16 = 252. It is
        /// a literal, though, and does not track BackColor.
        /// </summary>
        public override Color ExceptionBoxWorkspaceBackClr { get { return Color.FromArgb(248,252,248); } }
        public override Color ExceptionBoxMsgClr { get { return Color.Red; } }
        public override Color ExceptionBoxErrCodeClr { get { return Color.FromArgb(0, 0, 0); } }
        #endregion

        #region MsgBox 色系定義
        public override Color MsgBoxBackClr { get { return Color.FromArgb(166, 170, 206); } }
        public override Color MsgBoxForeClr { get { return Color.FromArgb(40, 40, 40); } }
        public override Color MsgBoxWorkspaceBackClr { get { return Color.FromArgb(248, 252, 248); } }
        public override Color MsgBoxMsgClr { get { return Color.FromArgb(0, 0, 0); } }
        #endregion

        #region SplashingBox 色系定義
        public override Color SplashingBoxBackClr { get { return Color.FromArgb(166, 170, 206); } }
        public override Color SplashingBoxForeClr { get { return Color.FromArgb(40, 40, 40); } }
        public override Color SplashingBoxWorkspaceBackClr { get { return Color.FromArgb(248, 252, 248); } }
        public override Color SplashingBoxMsgClr { get { return Color.FromArgb(0, 0, 0); } }
        #endregion

        #region WaitingMsgBox 色系定義
        public override Color WaitingMsgBoxBackClr { get { return Color.FromArgb(166, 170, 206); } }
        public override Color WaitingMsgBoxForeClr { get { return Color.FromArgb(40, 40, 40); } }
        public override Color WaitingMsgBoxWorkspaceBackClr { get { return Color.FromArgb(248, 252, 248); } }
        public override Color WaitingMsgBoxMsgClr { get { return Color.FromArgb(0, 0, 0); } }
        #endregion

        #region CalTitleBar
        public override Color CalTitleBarBackClr
        {
            // Set through a block-bodied getter, which behaves the same as the single-line
            // getters.
            get { return Color.FromArgb(248, 241, 244); }
        }
        #endregion

        #region DtTile
        public override Color DtTileBackClr
        {
            get { return Color.FromArgb(160, 160, 160); }
        }
        #endregion

        #region LoggerChart
        public override Color LoggerChartBackClr { get { return Color.FromArgb(27, 27, 27); } }

        public override Color LoggerChartBorderClr { get { return Color.FromArgb(35, 35, 35); } }

        public override Color LoggerChartForeClr { get { return Color.Gray; } }
        #endregion

        #region Menu
        public override Color MenuBackClr { get { return Color.FromArgb(64, 65, 99); } }
        #endregion

        #region ProgressButton
        public override Color ProgressButtonBackClr { get { return BackColor; } }

        /// <summary>
        /// The active background (200, 200, 200) matches ToolButtonActivedBackClr and
        /// ButtonActivedBackColor.
        /// </summary>
        public override Color ProgressButtonActivedBackClr { get { return Color.FromArgb(200, 200, 200); } }
        #endregion

        #region TitleBar
        /// <summary>
        /// Named TitleBackClr, while the neighbouring properties use TitleBar, matching the base
        /// member it overrides.
        /// </summary>
        public override Color TitleBackClr { get { return BackColor; } }

        public override Color TitleBarForeClr { get { return Color.FromArgb(40, 40, 40); } }

        public override Color TitleBarBorderClr { get { return Color.FromArgb(112, 112, 112); } }
        #endregion

        #region ToolBar
        public override Color ToolBarBackClr { get { return BackColor; } }

        public override Color ToolBarBorderClr { get { return Color.FromArgb(40, 40, 40); } }
        #endregion

        #region Unit
        public override Color UnitBackClr { get { return BackColor; } }

        public override Color UnitForeClr { get { return Color.FromArgb(150, 150, 150); } }

        public override Color UnitBorderClr { get { return Color.FromArgb(112, 112, 112); } }

        public override Color UnitActivedBackClr { get { return Color.FromArgb(65, 65, 65); } }

        public override Color UnitActivedForeClr { get { return Color.FromArgb(5, 5, 5); } }

        /// <summary>
        /// The active border matches UnitBorderClr at (112, 112, 112), so activation changes only
        /// the fill and text.
        /// </summary>
        public override Color UnitActivedBorderClr { get { return Color.FromArgb(112, 112, 112); } }

        public override Color UnitFocusedBackClr { get { return Color.FromArgb(85, 111, 181); } }

        /// <summary>
        /// Focused fore and focused back both give (85, 111, 181), so text in this colour on the
        /// focused fill has identical RGB.
        /// </summary>
        public override Color UnitFocusedForeClr { get { return Color.FromArgb(85, 111, 181); } }

        public override Color UnitFocusedBorderClr { get { return Color.FromArgb(255, 255, 255); } }

        public override Color UnitCustomForeClr {
            // DarkGreen is a named colour, so it compares unequal to a FromArgb value with the
            // same channels.
            get { return Color.DarkGreen; }
        }
        #endregion
        
        #region GridView
        /// <summary>
        /// Reads _ForeClr directly instead of ForeColor, so it always gives the static-constructor
        /// value even if a derived theme overrides ForeColor.
        /// </summary>
        public override Color GridViewForeColor { get { return _ForeClr; } }

        public override Color GridViewBackColor { get { return Color.FromArgb(180, 180, 180); } }

        public override Color GridViewActivedForeColor { get { return _ForeClr; } }

        /// <summary>
        /// The active row background (120, 120, 120) is darker than GridViewBackColor (180, 180,
        /// 180), while the fore colour stays _ForeClr in both states.
        /// </summary>
        public override Color GridViewAcitvedBackColor { get { return Color.FromArgb(120, 120, 120); } }

        #endregion
    }
}
