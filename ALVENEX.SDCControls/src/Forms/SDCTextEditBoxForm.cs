/*
 * Declares input validation callbacks for numeric and text edit boxes that judge a key against the
 * box's text.
 */
using System.Windows.Forms;
using SDCModule;
using SDCModule.SDCDrawClass;

namespace ALVENEX.SDCControls.Forms
{
    public delegate bool SDCNumericEditBoxIsInputValidEventHandler(string inputValue, Keys key, string editBoxText, bool isEditBoxTextSelected);
    public delegate bool SDCTextEditBoxIsInputValidEventHandler(char key, string editBoxText, bool isEditBoxTextSelected);
}
