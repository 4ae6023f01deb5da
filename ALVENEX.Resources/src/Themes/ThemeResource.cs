/*
 * Defines the colours and fonts a theme supplies, as one abstract base that each theme subclass
 * fills in. Most colours are abstract, so every concrete theme must give each one a value. A few
 * are virtual and by default return another colour of the same theme, looked up on each call, so
 * overriding that other colour changes them too. The process-value fonts are static and shared by
 * all themes. The theme's name is fixed at construction and is what IsNullOrEmpty checks.
 */
using System.Drawing;

namespace ALVENEX.Resources.Themes
{
    /// <summary>
    /// The colour set every screen draws with. LightTheme and DarkTheme override it; the few
    /// members only one of them sets fall back to a related colour of the same theme. The fonts of
    /// the process values are the same in every theme.
    /// </summary>
    public abstract class ThemeResource
    {
        /// <summary>
        /// These are static, not per instance. One value is shared by every ThemeResource and every
        /// subclass, so whichever theme sets it last sets it for all.
        /// </summary>
        protected static Color _ForeClr;
        protected static Color _BackClr;

        /// <summary>
        /// Set once by the constructor and never changed, so a theme's Name stays the same for its
        /// whole lifetime.
        /// </summary>
        private readonly string name;

        /// <summary>
        /// Protected, so only a subclass can build a theme; the subclass passes its name through. A
        /// null or empty name makes IsNullOrEmpty report the theme as empty.
        /// </summary>
        protected ThemeResource(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// The name the theme is selected by ("Light", "Dark").
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Returns true for null, or for a theme whose Name is null or empty. Any other name gives
        /// false, even one that matches no theme. Because it is static, it can be called with a
        /// null reference without throwing.
        /// </summary>
        public static bool IsNullOrEmpty(ThemeResource theme)
        {
            return theme == null || string.IsNullOrEmpty(theme.Name);
        }

        /// <summary>
        /// Defaults to FocusedBorderClr, and the forwarding happens on every read. A theme that
        /// overrides FocusedBorderClr but not this property gets the same colour for both.
        /// </summary>
        public virtual Color ButtonFocusColor { get { return FocusedBorderClr; } }

        /// <summary>
        /// Each font is built once, when the type is first used, and every theme returns that same
        /// object. A caller that disposes one breaks it for all later users in any theme. Sizes are
        /// in points, the unit this Font constructor uses.
        /// </summary>
        private static readonly Font pvBigFont = new Font("Arial", 36f, FontStyle.Bold);
        private static readonly Font pvMediumFont = new Font("Arial", 26f, FontStyle.Bold);
        private static readonly Font pvSmallFont = new Font("Arial", 20f, FontStyle.Bold);
        private static readonly Font pvVerySmallFont = new Font("Arial", 14f, FontStyle.Bold);
        /// <summary>
        /// The unit fonts are regular, not bold. PVUnitMediumFont has the same size as
        /// PVVerySmallFont but a different style, so they are distinct objects.
        /// </summary>
        private static readonly Font pvUnitBigFont = new Font("Arial", 18f, FontStyle.Regular);
        private static readonly Font pvUnitMediumFont = new Font("Arial", 14f, FontStyle.Regular);

        /// <summary>
        /// These are instance properties over static fields, so PVBigFont read from any two themes
        /// is the very same Font object.
        /// </summary>
        public Font PVBigFont { get { return pvBigFont; } }
        public Font PVMediumFont { get { return pvMediumFont; } }
        public Font PVSmallFont { get { return pvSmallFont; } }
        public Font PVVerySmallFont { get { return pvVerySmallFont; } }
        public Font PVUnitBigFont { get { return pvUnitBigFont; } }
        public Font PVUnitMediumFont { get { return pvUnitMediumFont; } }

        /// <summary>
        /// These are abstract, so every non-abstract theme must override each one. Adding another
        /// here stops every such theme from compiling until it is overridden. Color is a struct, so
        /// callers get a copy and cannot change the theme through it.
        /// </summary>
        public abstract Color ForeColor { get; }
        public abstract Color BackColor { get; }
        public abstract Color LineClr { get; }
        public abstract Color LightLineClr { get; }
        public abstract Color ButtonBackClr { get; }
        public abstract Color ButtonBorderClr { get; }
        public abstract Color ButtonActivedBackClr { get; }
        public abstract Color ButtonActivedBorderClr { get; }
        public abstract Color FocusedBackClr { get; }
        public abstract Color FocusedBorderClr { get; }
        public abstract Color ScrollBackClr { get; }
        public abstract Color ScrollHandleClr { get; }
        public abstract Color InfoTextClr { get; }
        public abstract Color HighlightTextClr { get; }
        public abstract Color ActivedTextClr { get; }
        public abstract Color FocusedTextClr { get; }
        public abstract Color ButtonUnTransTextClr { get; }
        public abstract Color DisabledTextClr { get; }
        public abstract Color ErrorTextClr { get; }
        public abstract Color StabledTextClr { get; }
        public abstract Color AlarmTextClr { get; }
        public abstract Color ListBackClr { get; }
        public abstract Color ListDarkBackClr { get; }
        /// <summary>
        /// Virtual defaults that point at a related colour unless a theme overrides them.
        /// ActiveButtonColor follows ButtonActivedBackClr; the SwitchChart members follow
        /// BackColor, ForeColor, LightLineClr and LineClr; SwitchChartClosedClr follows
        /// ErrorTextClr. Each is resolved when read, so for a theme that overrides only
        /// ErrorTextClr, SwitchChartClosedClr returns that new colour.
        /// </summary>
        public virtual Color ActiveButtonColor { get { return ButtonActivedBackClr; } }
        public virtual Color PVGrapghTextClr { get { return ForeColor; } }
        public virtual Color SwitchChartBackClr { get { return BackColor; } }
        public virtual Color SwitchChartForeClr { get { return ForeColor; } }
        public virtual Color SwitchChartGridClr { get { return LightLineClr; } }
        public virtual Color SwitchChartBorderClr { get { return LineClr; } }
        public virtual Color SwitchChatSplitLineClr { get { return LineClr; } }
        public virtual Color SwitchChartLineClr { get { return LineClr; } }
        public virtual Color SwitchChartOpenedClr { get { return ForeColor; } }
        public virtual Color SwitchChartClosedClr { get { return ErrorTextClr; } }
        /// <summary>
        /// A second set of abstract colours, separate from the first even where names are close.
        /// ButtonActivedBackColor and ButtonActivedBackClr are two different members, so a theme
        /// may return different values, and changing one leaves the other as it was.
        /// </summary>
        public abstract Color SBColor { get; }
        public abstract Color SBThumbColor { get; }
        public abstract Color ButtonActivedBorderColor { get; }
        public abstract Color ButtonActivedBackColor { get; }
        public abstract Color ButtonActivedForeColor { get; }
        public abstract Color ButtonFocusedBorderColor { get; }
        public abstract Color ButtonFocusedBackColor { get; }
        public abstract Color ButtonFocusedForeColor { get; }
        public abstract Color ButtonNormalBorderColor { get; }
        public abstract Color ButtonNormalBackColor { get; }
        public abstract Color ButtonNormalForeColor { get; }
        public abstract Color CheckListItemActivedBackColor { get; }
        public abstract Color ErrorGraphBackColor { get; }
        public abstract Color ErrorGraphForeColor { get; }
        public abstract Color ErrorGraphAxisClr { get; }
        public abstract Color ErrorGraphGridClr { get; }
        public abstract Color ErrorGraphUpCurveClr { get; }
        public abstract Color ErrorGraphDwonCurveClr { get; }
        public abstract Color ErrorGraphActivedPointColor { get; }
        public abstract Color FlipPanelBackColor { get; }
        public abstract Color FormBackColor { get; }
        public abstract Color FormBorderColor { get; }
        public abstract Color FormulaKeyPadBackColor { get; }
        public abstract Color FormulaKeyPadBorderColor { get; }
        public abstract Color FormulaKeyPadTextSelectedColor { get; }
        public abstract Color FormulaKeyPadTextColor { get; }
        public abstract Color FormulaKeyPadTextBackColor { get; }
        public abstract Color GPageLstBackClr { get; }
        public abstract Color GPageLstForeClr { get; }
        public abstract Color GPageLstBorderClr { get; }
        public abstract Color GPageLstActivedBackClr { get; }
        public abstract Color IdxButtonBackClr { get; }
        public abstract Color IdxButtonActivedBackClr { get; }
        public abstract Color IdxButtonForeClr { get; }
        public abstract Color IdxButtonFocusClr { get; }
        public abstract Color IdxButtonUnTransForeClr { get; }
        public abstract Color IdxButtonIdxTextClr { get; }
        public abstract Color IdxButtonDesignModeBackClr { get; }
        public abstract Color IPTextBoxBorderClr { get; }
        public abstract Color IPTextBoxBackClr { get; }
        public abstract Color IPTextBoxForeClr { get; }
        public abstract Color IPTextBoxSelectedBackColor { get; }
        public abstract Color IPTextBoxSelectedForeColor { get; }
        public abstract Color IPTextBoxUnSelectedForeColor { get; }
        /// <summary>
        /// The KeyPad, FormulaKeyPad and NumericKeyPad colours are independent members, and nothing
        /// here ties one to another.
        /// </summary>
        public abstract Color KeyPadBackColor { get; }
        public abstract Color KeyPadTextColor { get; }
        public abstract Color KeyPadTextBackColor { get; }
        public abstract Color LabelBackClr { get; }
        public abstract Color LabelForeClr { get; }
        public abstract Color LabelBoderClr { get; }
        public abstract Color LabelDesignModeBoderClr { get; }
        public abstract Color LabelActivedForeClr { get; }
        public abstract Color LableTitleBackColor { get; }
        public abstract Color LableTitleForeColor { get; }
        public abstract Color ListBoxBackClr { get; }
        public abstract Color ListBoxBorderClr { get; }
        public abstract Color ListBoxForeClr { get; }
        public abstract Color ListBoxActivedBackClr { get; }
        public abstract Color ListItemBorderClr { get; }
        public abstract Color ListItemBackClr { get; }
        public abstract Color ListItemForeClr { get; }
        public abstract Color ListItemActivedBackClr { get; }
        public abstract Color ListOptItemBackClr { get; }
        public abstract Color ListOptItemForeClr { get; }
        public abstract Color ListOptItemBorderClr { get; }
        public abstract Color ListOptItemSelectedForeClr { get; }
        public abstract Color ListOptItemActivedBackClr { get; }
        public abstract Color MenuItemBackClr { get; }
        public abstract Color MenuItemForeClr { get; }
        public abstract Color MenuItemActivedBackClr { get; }
        public abstract Color MenuSeparateLineClr { get; }
        public abstract Color NumericKeyPadBackClr { get; }
        public abstract Color NumericLabelForeClr { get; }
        public abstract Color NumericLabelBackClr { get; }
        public abstract Color NumericLabelBorderClr { get; }
        public abstract Color NumericUpDowmLblBackClr { get; }
        public abstract Color NumericUpDownLblForeClr { get; }
        public abstract Color NumericUpDownLblActivedForeClr { get; }
        public abstract Color PanelBackClr { get; }
        public abstract Color PanelForeClr { get; }
        public abstract Color PanelBorderClr { get; }
        public abstract Color PictureBoxBackClr { get; }
        public abstract Color ProgressBarBackColor { get; }
        public abstract Color RadioButtonBorderClr { get; }
        public abstract Color RadioButtonActivedBorderClr { get; }
        public abstract Color RadioButtonCheckedBorderClr { get; }
        public abstract Color RadioButtonForeClr { get; }
        public abstract Color RadioButtonActivedForeClr { get; }
        public abstract Color RadioButtonBackClr { get; }
        public abstract Color RadioButtonCheckedBackClr { get; }
        public abstract Color RoundButtonActivedBackClr { get; }
        public abstract Color TabButtonActivedForeClr { get; }
        public abstract Color TabButtonActivedBackClr { get; }
        public abstract Color TabButtonFocusedForeClr { get; }
        public abstract Color TabButtonFocusedBackClr { get; }
        public abstract Color TabButtonNormalBorderClr { get; }
        public abstract Color TabControlForeClr { get; }
        public abstract Color TabControlBackClr { get; }
        public abstract Color TabControlFocusedForeClr { get; }
        public abstract Color TabControlFocusedBackClr { get; }
        public abstract Color TableBackClr { get; }
        public abstract Color TableForeClr { get; }
        public abstract Color TableBorderClr { get; }
        public abstract Color TableHeadBorderClr { get; }
        public abstract Color TableDefaultBordersClr { get; }
        public abstract Color TableCellDafaultForeClr { get; }
        public abstract Color TableCellDafaultBackClr { get; }
        public abstract Color TableCellDefaultBorderClr { get; }
        public abstract Color TableCellActivedForeClr { get; }
        public abstract Color TableCellActivedBackClr { get; }
        public abstract Color TableColumnHeadBorderClr { get; }
        public abstract Color TextBoxBackClr { get; }
        public abstract Color TextBoxForeClr { get; }
        public abstract Color TextBoxBorderClr { get; }
        public abstract Color TextBoxActivedBorderColor { get; }
        public abstract Color TextBoxActivedBackClr { get; }
        public abstract Color TextBoxActivedForeClr { get; }
        public abstract Color TextButtonForeClr { get; }
        public abstract Color TextButtonBackClr { get; }
        public abstract Color TextButtonBorderClr { get; }
        public abstract Color TextButtonActivedBackClr { get; }
        public abstract Color TextButtonActivedForeClr { get; }
        public abstract Color ToolButtonActivedBackClr { get; }
        public abstract Color UserControlForeClr { get; }
        public abstract Color UserControlBackClr { get; }
        public abstract Color UserControlBorderClr { get; }
        public abstract Color LogChartBorderClr { get; }
        public abstract Color LogChartGridClr { get; }
        /// <summary>
        /// The exception box has five colours: back, fore, workspace back, message and ErrorCode.
        /// The message, splashing and waiting boxes have their own four each, with nothing shared
        /// between boxes.
        /// </summary>
        public abstract Color ExceptionBoxBackClr { get; }
        public abstract Color ExceptionBoxForeClr { get; }
        public abstract Color ExceptionBoxWorkspaceBackClr { get; }
        public abstract Color ExceptionBoxMsgClr { get; }
        public abstract Color ExceptionBoxErrCodeClr { get; }
        public abstract Color MsgBoxBackClr { get; }
        public abstract Color MsgBoxForeClr { get; }
        public abstract Color MsgBoxWorkspaceBackClr { get; }
        public abstract Color MsgBoxMsgClr { get; }
        public abstract Color SplashingBoxBackClr { get; }
        public abstract Color SplashingBoxForeClr { get; }
        public abstract Color SplashingBoxWorkspaceBackClr { get; }
        public abstract Color SplashingBoxMsgClr { get; }
        public abstract Color WaitingMsgBoxBackClr { get; }
        public abstract Color WaitingMsgBoxForeClr { get; }
        public abstract Color WaitingMsgBoxWorkspaceBackClr { get; }
        public abstract Color WaitingMsgBoxMsgClr { get; }
        public abstract Color CalTitleBarBackClr { get; }
        public abstract Color DtTileBackClr { get; }
        public abstract Color LoggerChartBackClr { get; }
        public abstract Color LoggerChartBorderClr { get; }
        public abstract Color LoggerChartForeClr { get; }
        public abstract Color MenuBackClr { get; }
        public abstract Color ProgressButtonBackClr { get; }
        public abstract Color ProgressButtonActivedBackClr { get; }
        public abstract Color TitleBackClr { get; }
        public abstract Color TitleBarForeClr { get; }
        public abstract Color TitleBarBorderClr { get; }
        public abstract Color ToolBarBackClr { get; }
        public abstract Color ToolBarBorderClr { get; }
        public abstract Color UnitBackClr { get; }
        public abstract Color UnitForeClr { get; }
        public abstract Color UnitBorderClr { get; }
        public abstract Color UnitActivedBackClr { get; }
        public abstract Color UnitActivedForeClr { get; }
        public abstract Color UnitActivedBorderClr { get; }
        public abstract Color UnitFocusedBackClr { get; }
        public abstract Color UnitFocusedForeClr { get; }
        public abstract Color UnitFocusedBorderClr { get; }
        public abstract Color UnitCustomForeClr { get; }
        /// <summary>
        /// The grid view members end in Color rather than Clr and are abstract like the rest,
        /// including GridViewAcitvedBackColor, which an override must name exactly as written.
        /// </summary>
        public abstract Color GridViewForeColor { get; }
        public abstract Color GridViewBackColor { get; }
        public abstract Color GridViewActivedForeColor { get; }
        public abstract Color GridViewAcitvedBackColor { get; }
        /// <summary>
        /// The last virtual default: Button3DBackClr returns ButtonBackClr unless a theme sets its
        /// own, so existing themes need no change for it.
        /// </summary>
        public virtual Color Button3DBackClr { get { return ButtonBackClr; } }
    }
}
