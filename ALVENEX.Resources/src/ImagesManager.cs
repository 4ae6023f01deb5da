/*
 * Hands out the screens' images by property. Each image is built the first time it is asked for
 * and is then cached under its name for the rest of the process. Most properties call Get with
 * their name and a fixed size, which gives a blank bitmap. The six NumericKeypad properties call
 * Keypad instead, which draws a labelled key grid in colours taken from ThemesManager.Theme. Both
 * methods lock the same dictionary and add an entry only when the name is missing, so each name is
 * built at most once and every caller shares one instance.
 */
using System.Collections.Generic;
using System.Drawing;

namespace ALVENEX.Resources
{
    /// <summary>
    /// The images of the screens. Each stands here as a blank (fully transparent) placeholder of
    /// the size the screens lay it out with. Each image is made once and shared; callers never
    /// dispose it.
    /// </summary>
    public static class ImagesManager
    {
        /// <summary>
        /// Colour each blank bitmap is cleared to. Transparent has alpha 0, and new Bitmap(width,
        /// height) makes a 32-bit ARGB bitmap, so every pixel ends up fully see-through.
        /// </summary>
        private static readonly Color KeyColor = Color.Transparent;
        /// <summary>
        /// Cache of every image built so far, keyed by property name, with the nested SDC names
        /// carrying an "SDC." prefix. It is also the lock object for Get and Keypad. Nothing in
        /// this class removes or replaces an entry, so each bitmap lives until the process ends.
        /// </summary>
        private static readonly Dictionary<string, Image> images = new Dictionary<string, Image>();

        /// <summary>
        /// Returns the cached image for name. On a miss it makes a width × height bitmap, clears it
        /// to KeyColor, stores it and returns it. The lock is held across both the lookup and the
        /// Add, so two threads asking for a new name at once cannot both build it; otherwise the
        /// second Add would throw on the duplicate key. For a name that is already cached, width
        /// and height are ignored: asking for "Add" at 48 × 48 after a 32 × 32 request still
        /// returns the 32 × 32 bitmap.
        /// </summary>
        private static Image Get(string name, int width, int height)
        {
            lock (images)
            {
                Image image;
                if (!images.TryGetValue(name, out image))
                {
                    Bitmap bitmap = new Bitmap(width, height);
                    // The Graphics is disposed right after the clear. The bitmap itself is kept,
                    // because it goes into the cache and is returned to callers.
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        g.Clear(KeyColor);
                    }
                    image = bitmap;
                    images.Add(name, image);
                }
                return image;
            }
        }

        /// <summary>
        /// Each property passes its own name to Get as the cache key. A copied line whose name was
        /// not changed therefore returns the other property's image, at whatever size that one was
        /// first made. Callers receive the shared bitmap itself, so drawing on it changes it for
        /// every other user of the property.
        /// </summary>
        public static Image Add { get { return Get("Add", 32, 32); } }
        public static Image Annealing { get { return Get("Annealing", 32, 32); } }
        public static Image Associated { get { return Get("Associated", 32, 32); } }
        public static Image AutoStep_NextStep { get { return Get("AutoStep_NextStep", 32, 32); } }
        public static Image AutoStep_PrevStep { get { return Get("AutoStep_PrevStep", 32, 32); } }
        public static Image AutoTest { get { return Get("AutoTest", 32, 32); } }
        public static Image Back { get { return Get("Back", 32, 32); } }
        public static Image BimetalOrFilledsystem_CH1 { get { return Get("BimetalOrFilledsystem_CH1", 48, 48); } }
        public static Image BimetalOrFilledsystem_CH2 { get { return Get("BimetalOrFilledsystem_CH2", 48, 48); } }
        public static Image BrightnessHigh { get { return Get("BrightnessHigh", 32, 32); } }
        public static Image BrightnessLow { get { return Get("BrightnessLow", 32, 32); } }
        public static Image Cancel { get { return Get("Cancel", 32, 32); } }
        public static Image CancelZero { get { return Get("CancelZero", 32, 32); } }
        public static Image Ch_Attached { get { return Get("Ch_Attached", 48, 48); } }
        public static Image Ch_CH1 { get { return Get("Ch_CH1", 48, 48); } }
        public static Image Ch_CH1_Item { get { return Get("Ch_CH1_Item", 48, 48); } }
        public static Image Ch_CH2 { get { return Get("Ch_CH2", 48, 48); } }
        public static Image Ch_CH2_Item { get { return Get("Ch_CH2_Item", 48, 48); } }
        public static Image Ch_CJC { get { return Get("Ch_CJC", 48, 48); } }
        /// <summary>
        /// The _Small variants are 24 × 24, half the size of their 48 × 48 counterparts. They are
        /// separate cache entries, so each small image is its own bitmap and not a scaled copy of
        /// the large one.
        /// </summary>
        public static Image Ch_CJC_Small { get { return Get("Ch_CJC_Small", 24, 24); } }
        public static Image Ch_Ext_Item { get { return Get("Ch_Ext_Item", 48, 48); } }
        public static Image Ch_First_Item { get { return Get("Ch_First_Item", 48, 48); } }
        public static Image Ch_Hart { get { return Get("Ch_Hart", 48, 48); } }
        public static Image Ch_Int_Item { get { return Get("Ch_Int_Item", 48, 48); } }
        public static Image Ch_OhmIn { get { return Get("Ch_OhmIn", 48, 48); } }
        public static Image Ch_PRT { get { return Get("Ch_PRT", 48, 48); } }
        public static Image Ch_PRT_Small { get { return Get("Ch_PRT_Small", 24, 24); } }
        public static Image Ch_RTDIn { get { return Get("Ch_RTDIn", 48, 48); } }
        public static Image Ch_RTDIn_Small { get { return Get("Ch_RTDIn_Small", 24, 24); } }
        public static Image Ch_Second_Item { get { return Get("Ch_Second_Item", 48, 48); } }
        public static Image Ch_TCIn { get { return Get("Ch_TCIn", 48, 48); } }
        public static Image Ch_TCIn_Small { get { return Get("Ch_TCIn_Small", 24, 24); } }
        public static Image Ch_UnAttached { get { return Get("Ch_UnAttached", 48, 48); } }
        public static Image Ch_VIn { get { return Get("Ch_VIn", 48, 48); } }
        public static Image Ch_VIn_Small { get { return Get("Ch_VIn_Small", 24, 24); } }
        public static Image Ch_None { get { return Get("Ch_None", 48, 48); } }
        public static Image Ch_None_Small { get { return Get("Ch_None_Small", 24, 24); } }
        public static Image Ch_OhmIn_Small { get { return Get("Ch_OhmIn_Small", 24, 24); } }
        public static Image Ch_Switch { get { return Get("Ch_Switch", 48, 48); } }
        public static Image Ch_Switch_Small { get { return Get("Ch_Switch_Small", 24, 24); } }
        public static Image Ch_mAIn { get { return Get("Ch_mAIn", 48, 48); } }
        public static Image Ch_mAIn_Small { get { return Get("Ch_mAIn_Small", 24, 24); } }
        public static Image Ch_mVIn { get { return Get("Ch_mVIn", 48, 48); } }
        public static Image Ch_mVIn_Small { get { return Get("Ch_mVIn_Small", 24, 24); } }
        /// <summary>
        /// The check, radio and list-check images are 26 × 26, a size no other group here uses.
        /// </summary>
        public static Image CheckBox_Checked { get { return Get("CheckBox_Checked", 26, 26); } }
        public static Image CheckBox_UnChecked { get { return Get("CheckBox_UnChecked", 26, 26); } }
        public static Image CircleBottom { get { return Get("CircleBottom", 32, 32); } }
        public static Image CircleHeat { get { return Get("CircleHeat", 32, 32); } }
        public static Image CircleRefrigerate { get { return Get("CircleRefrigerate", 32, 32); } }
        /// <summary>
        /// These are larger than the icon sizes: 200 × 60 and 160 × 160. As with every name, the
        /// size given here is applied only when the bitmap is first made.
        /// </summary>
        public static Image CloudService_Logo { get { return Get("CloudService_Logo", 200, 60); } }
        public static Image CloudService_QrCode { get { return Get("CloudService_QrCode", 160, 160); } }
        public static Image Controlling { get { return Get("Controlling", 32, 32); } }
        public static Image CycleTimes { get { return Get("CycleTimes", 32, 32); } }
        public static Image DDPackage { get { return Get("DDPackage", 32, 32); } }
        /// <summary>
        /// A strip 430 pixels wide and 2 tall. GradientHLine (600 × 2) and GradientVLine (2 × 148)
        /// further down are also thin strips in one direction.
        /// </summary>
        public static Image DashLine { get { return Get("DashLine", 430, 2); } }
        public static Image Decrease { get { return Get("Decrease", 32, 32); } }
        public static Image DetailArrow { get { return Get("DetailArrow", 32, 32); } }
        public static Image Diagnosis { get { return Get("Diagnosis", 32, 32); } }
        public static Image Digital_CH1 { get { return Get("Digital_CH1", 48, 48); } }
        public static Image Digital_CH2 { get { return Get("Digital_CH2", 48, 48); } }
        public static Image DoubleContactSwitchConnection { get { return Get("DoubleContactSwitchConnection", 32, 32); } }
        public static Image DownArrow { get { return Get("DownArrow", 32, 32); } }
        public static Image Edit { get { return Get("Edit", 32, 32); } }
        public static Image Export { get { return Get("Export", 32, 32); } }
        /// <summary>
        /// Each Fans image has an _H partner of the same 40 × 40 size. They are separate cache
        /// entries, so a screen that switches between a pair switches between two distinct bitmaps.
        /// </summary>
        public static Image Fans_1 { get { return Get("Fans_1", 40, 40); } }
        public static Image Fans_1_H { get { return Get("Fans_1_H", 40, 40); } }
        public static Image Fans_2 { get { return Get("Fans_2", 40, 40); } }
        public static Image Fans_2_H { get { return Get("Fans_2_H", 40, 40); } }
        public static Image Fans_3 { get { return Get("Fans_3", 40, 40); } }
        public static Image Fans_3_H { get { return Get("Fans_3_H", 40, 40); } }
        public static Image File_Add { get { return Get("File_Add", 32, 32); } }
        public static Image File_Copy { get { return Get("File_Copy", 32, 32); } }
        public static Image File_Delete { get { return Get("File_Delete", 32, 32); } }
        public static Image File_DeleteMgr { get { return Get("File_DeleteMgr", 32, 32); } }
        public static Image File_Open { get { return Get("File_Open", 32, 32); } }
        public static Image File_Save { get { return Get("File_Save", 32, 32); } }
        public static Image File_SelectAll { get { return Get("File_SelectAll", 32, 32); } }
        public static Image File_UnSelectAll { get { return Get("File_UnSelectAll", 32, 32); } }
        /// <summary>
        /// 86 × 56, the only key-sized set among the blanks. Unlike the NumericKeypad images
        /// further down, these three stay blank placeholders with no label or colour.
        /// </summary>
        public static Image FullKeyboard_Function { get { return Get("FullKeyboard_Function", 86, 56); } }
        public static Image FullKeyboard_FunctionActive { get { return Get("FullKeyboard_FunctionActive", 86, 56); } }
        public static Image FullKeyboard_FunctionDisable { get { return Get("FullKeyboard_FunctionDisable", 86, 56); } }
        public static Image GradientHLine { get { return Get("GradientHLine", 600, 2); } }
        public static Image GradientVLine { get { return Get("GradientVLine", 2, 148); } }
        public static Image GraphicView { get { return Get("GraphicView", 32, 32); } }
        public static Image HARTExternalSupply { get { return Get("HARTExternalSupply", 32, 32); } }
        public static Image HARTInternalSupply { get { return Get("HARTInternalSupply", 32, 32); } }
        public static Image Home { get { return Get("Home", 32, 32); } }
        /// <summary>
        /// 300 × 150, the same size as TemperatureFieldCalibration_PhaseOneMessage further down.
        /// </summary>
        public static Image IntRefSelfCalMessage { get { return Get("IntRefSelfCalMessage", 300, 150); } }
        public static Image ItemChecked { get { return Get("ItemChecked", 26, 26); } }
        public static Image LanguagePackage { get { return Get("LanguagePackage", 32, 32); } }
        public static Image ListOptionsItem_SingleButton { get { return Get("ListOptionsItem_SingleButton", 32, 32); } }
        public static Image ListOptionsItem_SingleButtonAvtive { get { return Get("ListOptionsItem_SingleButtonAvtive", 32, 32); } }
        public static Image List_Checked { get { return Get("List_Checked", 26, 26); } }
        public static Image List_UnChecked { get { return Get("List_UnChecked", 26, 26); } }
        public static Image Loadings { get { return Get("Loadings", 32, 32); } }
        public static Image MainScreen_Measuring { get { return Get("MainScreen_Measuring", 48, 48); } }
        public static Image MainScreen_SetPoint { get { return Get("MainScreen_SetPoint", 48, 48); } }
        public static Image MainScreen_Stabled { get { return Get("MainScreen_Stabled", 48, 48); } }
        public static Image MainScreen_SwitchClosed { get { return Get("MainScreen_SwitchClosed", 48, 48); } }
        public static Image MainScreen_SwitchClosedAction { get { return Get("MainScreen_SwitchClosedAction", 48, 48); } }
        public static Image MainScreen_SwitchOpen { get { return Get("MainScreen_SwitchOpen", 48, 48); } }
        public static Image MainScreen_SwitchOpenAction { get { return Get("MainScreen_SwitchOpenAction", 48, 48); } }
        public static Image Maintenance { get { return Get("Maintenance", 32, 32); } }
        public static Image ManualTest { get { return Get("ManualTest", 32, 32); } }
        public static Image Menu_Arrow { get { return Get("Menu_Arrow", 32, 32); } }
        public static Image Menu_ArrowRight { get { return Get("Menu_ArrowRight", 32, 32); } }
        public static Image Menu_Collapse { get { return Get("Menu_Collapse", 32, 32); } }
        public static Image Menu_Process { get { return Get("Menu_Process", 32, 32); } }
        public static Image Menu_Search { get { return Get("Menu_Search", 32, 32); } }
        public static Image Menu_Service { get { return Get("Menu_Service", 32, 32); } }
        public static Image Menu_Settings { get { return Get("Menu_Settings", 32, 32); } }
        public static Image MessageError { get { return Get("MessageError", 48, 48); } }
        public static Image MessageInfo { get { return Get("MessageInfo", 48, 48); } }
        public static Image MessageQuestion { get { return Get("MessageQuestion", 48, 48); } }
        public static Image MessageWarning { get { return Get("MessageWarning", 48, 48); } }
        public static Image MoreSettings { get { return Get("MoreSettings", 32, 32); } }
        public static Image NextPoint { get { return Get("NextPoint", 32, 32); } }
        /// <summary>
        /// Only the theme colours current at the first request for a name are drawn into the
        /// bitmap. A later theme change leaves that cached bitmap as it was, even though the
        /// property reads the colours again on every call. The plain, Active, Disable and Small
        /// combinations are six separate names, and so six separate bitmaps.
        /// </summary>
        public static Image NumericKeypad { get { return Keypad("NumericKeypad", false, ThemesManager.Theme.ButtonBackClr, ThemesManager.Theme.ForeColor); } }
        public static Image NumericKeypadActive { get { return Keypad("NumericKeypadActive", false, ThemesManager.Theme.ButtonActivedBackClr, ThemesManager.Theme.ActivedTextClr); } }
        public static Image NumericKeypadActiveSmall { get { return Keypad("NumericKeypadActiveSmall", true, ThemesManager.Theme.ButtonActivedBackClr, ThemesManager.Theme.ActivedTextClr); } }
        public static Image NumericKeypadDisable { get { return Keypad("NumericKeypadDisable", false, ThemesManager.Theme.ButtonBackClr, ThemesManager.Theme.DisabledTextClr); } }
        public static Image NumericKeypadDisableSmall { get { return Keypad("NumericKeypadDisableSmall", true, ThemesManager.Theme.ButtonBackClr, ThemesManager.Theme.DisabledTextClr); } }
        public static Image NumericKeypadSmall { get { return Keypad("NumericKeypadSmall", true, ThemesManager.Theme.ButtonBackClr, ThemesManager.Theme.ForeColor); } }

        /// <summary>
        /// The numeric keypad's pictures: ucNumericKeyPad copies each key's face from them, so they
        /// are drawn on its grid (five columns, four rows; Exp and Enter span the last two rows)
        /// with the key labels.
        /// </summary>
        private static readonly string[,] KeypadLabels = { { "1", "2", "3", "Clear", "Back" }, { "4", "5", "6", "<", ">" }, { "7", "8", "9", "Exp", "Enter" }, { "+/-", "0", ".", null, null } };

        /// <summary>
        /// Returns the cached keypad picture for name, or draws it. On a black background, each
        /// labelled cell of KeypadLabels becomes a key filled with back, outlined in
        /// ThemesManager.Theme.ButtonBorderClr and lettered in fore, using Arial bold at 14 point
        /// (small) or 18 point (large). The lock is held for the whole drawing, so any other image
        /// request waits until it finishes.
        /// </summary>
        private static Image Keypad(string name, bool small, Color back, Color fore)
        {
            lock (images)
            {
                Image image;
                if (images.TryGetValue(name, out image))
                {
                    return image;
                }
                // Column widths and row heights in pixels, one set for small keys and one for
                // large. Keys are 1 pixel apart, except after the first column and after the first
                // row, where the gap is 3. Traced for the small columns: the keys start at x = 0,
                // 78, 155, 231 and 296, and the last key, 64 wide, ends at 360, the small bitmap's
                // width.
                int[] widths = small ? new int[] { 75, 76, 75, 64, 64 } : new int[] { 116, 116, 115, 94, 95 };
                // Rows follow the same pattern. Large rows start at y = 0, 68, 132 and 198, and
                // the last one, 65 tall, ends at 263, the large bitmap's height. Small rows start
                // at 0, 57, 111 and 166 and end at 220.
                int[] heights = small ? new int[] { 54, 53, 54, 54 } : new int[] { 65, 63, 65, 65 };
                Bitmap bitmap = small ? new Bitmap(360, 220) : new Bitmap(540, 263);
                using (Graphics g = Graphics.FromImage(bitmap))
                using (Font font = new Font("Arial", small ? 14f : 18f, FontStyle.Bold))
                using (SolidBrush face = new SolidBrush(back))
                using (SolidBrush text = new SolidBrush(fore))
                using (Pen border = new Pen(ThemesManager.Theme.ButtonBorderClr))
                using (StringFormat format = new StringFormat())
                {
                    // Centres each label both across and down the key rectangle it is drawn into.
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Center;
                    // Black is cleared first so that the gaps between keys, which nothing else
                    // paints, show as black lines.
                    g.Clear(Color.Black);
                    // top and left start at -1 and each key is placed at +1, so the first key sits
                    // at 0. Each later key starts at the previous key's position plus its size
                    // plus the gap.
                    int top = -1;
                    for (int row = 0; row < heights.Length; row++)
                    {
                        int left = -1;
                        for (int column = 0; column < widths.Length; column++)
                        {
                            string label = KeypadLabels[row, column];
                            // The two null cells in the last row are skipped, but left still
                            // advances past them below, so the columns keep the same x positions
                            // in every row.
                            if (label != null)
                            {
                                // Exp and Enter (row 2, columns 3 and 4) span rows 2 and 3 plus
                                // the gap between them. For the small size that is 54 + 54 + 2 =
                                // 110 pixels tall from y = 111; the null cells below them leave
                                // that space free.
                                int height = row == 2 && column > 2 ? heights[2] + heights[3] + 2 : heights[row];
                                Rectangle rc = new Rectangle(left + 1, top + 1, widths[column], height);
                                g.FillRectangle(face, rc);
                                // The outline is drawn one pixel smaller than rc because GDI+
                                // DrawRectangle covers width + 1 by height + 1 pixels. This keeps
                                // the border on the key's own edge pixels instead of one pixel
                                // past them.
                                g.DrawRectangle(border, rc.X, rc.Y, rc.Width - 1, rc.Height - 1);
                                g.DrawString(label, font, text, rc, format);
                            }
                            left += widths[column] + (column == 0 ? 3 : 1);
                        }
                        top += heights[row] + (row == 0 ? 3 : 1);
                    }
                }
                // Added only after drawing finishes and still inside the lock, so no caller can
                // obtain a half-drawn keypad.
                images.Add(name, bitmap);
                return bitmap;
            }
        }
        /// <summary>
        /// From here the properties return to blank placeholders made through Get.
        /// </summary>
        public static Image Ok { get { return Get("Ok", 32, 32); } }
        public static Image Pause { get { return Get("Pause", 32, 32); } }
        public static Image PrevPoint { get { return Get("PrevPoint", 32, 32); } }
        public static Image ProgressBarDown { get { return Get("ProgressBarDown", 32, 32); } }
        public static Image ProgressBarUp { get { return Get("ProgressBarUp", 32, 32); } }
        public static Image RTD_Both { get { return Get("RTD_Both", 48, 48); } }
        public static Image RTD_CH1 { get { return Get("RTD_CH1", 48, 48); } }
        public static Image RTD_CH2 { get { return Get("RTD_CH2", 48, 48); } }
        public static Image Radio_Checked { get { return Get("Radio_Checked", 26, 26); } }
        public static Image Radio_UnChecked { get { return Get("Radio_UnChecked", 26, 26); } }
        public static Image Refresh { get { return Get("Refresh", 32, 32); } }
        public static Image Restart { get { return Get("Restart", 32, 32); } }
        public static Image Restore { get { return Get("Restore", 32, 32); } }
        public static Image ResultView { get { return Get("ResultView", 32, 32); } }
        public static Image RightArrow { get { return Get("RightArrow", 32, 32); } }
        public static Image SearchStart { get { return Get("SearchStart", 32, 32); } }
        public static Image SearchStop { get { return Get("SearchStop", 32, 32); } }
        public static Image Send { get { return Get("Send", 32, 32); } }
        public static Image SetpointLimited { get { return Get("SetpointLimited", 32, 32); } }
        public static Image Setting { get { return Get("Setting", 32, 32); } }
        public static Image Setup_Calibrate { get { return Get("Setup_Calibrate", 32, 32); } }
        public static Image Setup_FactoryReset { get { return Get("Setup_FactoryReset", 32, 32); } }
        public static Image Setup_Maintenance { get { return Get("Setup_Maintenance", 32, 32); } }
        public static Image Setup_NewZip { get { return Get("Setup_NewZip", 32, 32); } }
        public static Image Setup_Services_ControllerDataHigh { get { return Get("Setup_Services_ControllerDataHigh", 32, 32); } }
        public static Image Setup_Services_ControllerDataLow { get { return Get("Setup_Services_ControllerDataLow", 32, 32); } }
        public static Image Setup_Update { get { return Get("Setup_Update", 32, 32); } }
        public static Image SignalGood { get { return Get("SignalGood", 24, 24); } }
        public static Image SignalLow { get { return Get("SignalLow", 24, 24); } }
        public static Image SignalNone { get { return Get("SignalNone", 24, 24); } }
        public static Image SignalVeryGood { get { return Get("SignalVeryGood", 24, 24); } }
        public static Image SignalVeryLow { get { return Get("SignalVeryLow", 24, 24); } }
        public static Image SkipPoint { get { return Get("SkipPoint", 32, 32); } }
        public static Image SpinDown { get { return Get("SpinDown", 32, 32); } }
        public static Image SpinUp { get { return Get("SpinUp", 32, 32); } }
        public static Image Star { get { return Get("Star", 32, 32); } }
        public static Image Start { get { return Get("Start", 32, 32); } }
        public static Image StatusBar_Cloud { get { return Get("StatusBar_Cloud", 24, 24); } }
        public static Image StatusBar_CloudError { get { return Get("StatusBar_CloudError", 24, 24); } }
        public static Image StatusBar_NotificationCenter { get { return Get("StatusBar_NotificationCenter", 24, 24); } }
        public static Image StepTest { get { return Get("StepTest", 32, 32); } }
        public static Image Stop { get { return Get("Stop", 32, 32); } }
        public static Image Stroke_Up { get { return Get("Stroke_Up", 32, 32); } }
        public static Image Stroke_UpDown { get { return Get("Stroke_UpDown", 32, 32); } }
        public static Image Stroke_UpDown1 { get { return Get("Stroke_UpDown1", 32, 32); } }
        public static Image SwitchTest { get { return Get("SwitchTest", 32, 32); } }
        public static Image Switch_CH1 { get { return Get("Switch_CH1", 48, 48); } }
        public static Image Switch_CH2 { get { return Get("Switch_CH2", 48, 48); } }
        public static Image TC_Both { get { return Get("TC_Both", 48, 48); } }
        public static Image TC_CH1 { get { return Get("TC_CH1", 48, 48); } }
        public static Image TC_CH2 { get { return Get("TC_CH2", 48, 48); } }
        public static Image TableView { get { return Get("TableView", 32, 32); } }
        public static Image TemperatureController_CH1 { get { return Get("TemperatureController_CH1", 48, 48); } }
        public static Image TemperatureController_CH2 { get { return Get("TemperatureController_CH2", 48, 48); } }
        public static Image TemperatureFieldCalibration_PhaseOneMessage { get { return Get("TemperatureFieldCalibration_PhaseOneMessage", 300, 150); } }
        public static Image Thermistor_Both { get { return Get("Thermistor_Both", 48, 48); } }
        public static Image Thermistor_CH1 { get { return Get("Thermistor_CH1", 48, 48); } }
        public static Image Thermistor_CH2 { get { return Get("Thermistor_CH2", 48, 48); } }
        public static Image ThermometerForTransformerWindings_CH1 { get { return Get("ThermometerForTransformerWindings_CH1", 48, 48); } }
        public static Image ThermometerForTransformerWindings_CH2 { get { return Get("ThermometerForTransformerWindings_CH2", 48, 48); } }
        public static Image Transmitter_CH1_V { get { return Get("Transmitter_CH1_V", 48, 48); } }
        public static Image Transmitter_CH1_mA { get { return Get("Transmitter_CH1_mA", 48, 48); } }
        public static Image Transmitter_CH2_V { get { return Get("Transmitter_CH2_V", 48, 48); } }
        public static Image Transmitter_CH2_mA { get { return Get("Transmitter_CH2_mA", 48, 48); } }
        public static Image UpArrow { get { return Get("UpArrow", 32, 32); } }
        public static Image Zero { get { return Get("Zero", 32, 32); } }

        /// <summary>
        /// The images of the SDC screens' tool bar.
        /// </summary>
        public static class SDC
        {
            /// <summary>
            /// These names carry an "SDC." prefix because they share the outer class's dictionary.
            /// Without the prefix, each would share one bitmap with any outer property of the same
            /// name.
            /// </summary>
            public static Image Help { get { return Get("SDC.Help", 32, 32); } }
            public static Image CommStatus { get { return Get("SDC.CommStatus", 32, 32); } }
            public static Image DeviceStatus { get { return Get("SDC.DeviceStatus", 32, 32); } }
            public static Image TemperatureRef { get { return Get("SDC.TemperatureRef", 32, 32); } }
        }
    }
}
