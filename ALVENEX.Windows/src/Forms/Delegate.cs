/*
 * Declares the callback signatures for the forms controls: keypad and keyboard input, grid
 * selection, options, progress and value changes, language switching and menu clicks.
 */
using System;

namespace ALVENEX.Windows.Forms
{
    public delegate void OnCandidateClickEventHandler(string selectedCandidate);
    public delegate void OnMultiSelectedChangedHandler(ucGridView sender, GVItem[] selItems);
    public delegate void OnPadKeyPressedHandler(object sender, System.Windows.Forms.Keys key);
    public delegate void OnPadEnterEventHandler(object sender, EventArgs e);
    /// <summary>
    /// Passes both the newly selected GVItem and the one selected before it, so a handler can
    /// compare them.
    /// </summary>
    public delegate void OnSingleSelectedChangedHandler(ucGridView sender, GVItem selItem, GVItem prevItem);
    public delegate void ProgressBarValueChangedHandler(float value);
    public delegate void OnOptionsSelectedChangedHandler(object sender, EventArgs e);
    public delegate void OnValueChangedHandle(object sender, float value);
    public delegate void OnKeyboardLanguageChangedEventHandler(bool isChinese);
    public delegate void OnKeyboardClickEventHander(string value, System.Windows.Forms.Keys key);
    public delegate void OnFullKeyboardClickEventHander(char keyChar);
    public delegate void OnKeyboardEnterEventHander();
    /// <summary>
    /// The only delegate here with a return value, a bool handed back to whoever raises it.
    /// </summary>
    public delegate bool OnMenuClickHandler();
}
