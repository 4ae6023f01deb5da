// Stands in for the SDCModule SDK's method data (SDCModule.SDCDrawClass.SDCMethodDialogData and
// SDCMethodMenuData): what one step of a running method shows (message, edit box, selection) and the
// answer the user gives, kept under the method call's handle until the engine takes it.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SDCModule.SDCDrawClass
{
    /// <summary>One method call: its name and the step it shows.</summary>
    internal class MethodCall
    {
        private static int nextHandle = 0x10000;
        private static readonly Dictionary<IntPtr, MethodCall> calls = new Dictionary<IntPtr, MethodCall>();

        public readonly IntPtr Handle;
        public string Name = string.Empty;
        public UI_DATA_TYPE ShowType = UI_DATA_TYPE.NOT_USED;
        public string Text = string.Empty;
        public string Help = string.Empty;
        public bool IsReadOnly;
        public bool IsPassword;
        public bool IsDynamic;
        public string EditValue = string.Empty;
        public int MaxLength;
        public int Decimals;
        public List<string> Labels = new List<string>();
        public List<int> Values = new List<int>();
        public int Selection = -1;
        public COMBO_BOX_TYPE ComboType = COMBO_BOX_TYPE.SINGLE_SELECTION;
        /// <summary>The button the user pressed: true Next, false Abort; null while the step waits.</summary>
        public bool? Answer;

        public MethodCall(string name)
        {
            Name = name;
            lock (calls)
            {
                Handle = new IntPtr(nextHandle++);
                calls[Handle] = this;
            }
        }

        public static MethodCall FromHandle(IntPtr handle)
        {
            MethodCall call;
            lock (calls)
            {
                return calls.TryGetValue(handle, out call) ? call : null;
            }
        }

        public void Close()
        {
            lock (calls)
            {
                calls.Remove(Handle);
            }
        }
    }

    /// <summary>A method step shown as a dialog.</summary>
    public class SDCMethodDialogData : IDisposable
    {
        private MethodCall call;

        public SDCMethodDialogData(IntPtr methodCall)
        {
            call = MethodCall.FromHandle(methodCall);
        }

        public bool IsAbortButtonEnable { get; private set; }
        public bool IsNextButtonEnable { get; private set; }

        public string GetMethodDialogName()
        {
            return call != null ? call.Name : string.Empty;
        }

        /// <summary>Takes the step the engine posted; false when the call is gone.</summary>
        public bool SetExchangeData(IntPtr showData, IntPtr userInputData)
        {
            return call != null && MethodCall.FromHandle(call.Handle) != null;
        }

        public bool IsDynamicDisplay()
        {
            return call != null && call.IsDynamic;
        }

        public UI_DATA_TYPE GetMethodDialogShowType()
        {
            return call != null ? call.ShowType : UI_DATA_TYPE.NOT_USED;
        }

        public string GetMethodDialogTextMessage()
        {
            return call != null ? call.Text : string.Empty;
        }

        public string GetMethodDialogHelp()
        {
            return call != null ? call.Help : string.Empty;
        }

        public bool IsReadOnly()
        {
            return call != null && call.IsReadOnly;
        }

        public bool IsPassword()
        {
            return call != null && call.IsPassword;
        }

        /// <summary>Abort stays possible while the step waits; Next needs a step that waits for the user.</summary>
        public void InitialButtonStatus()
        {
            IsAbortButtonEnable = call != null && call.Answer == null;
            IsNextButtonEnable = call != null && call.Answer == null && call.ShowType != UI_DATA_TYPE.NOT_USED;
        }

        public string GetEditBoxValue(out int maxLength, out int decimals)
        {
            maxLength = call != null ? call.MaxLength : 0;
            decimals = call != null ? call.Decimals : 0;
            return call != null ? call.EditValue : string.Empty;
        }

        /// <summary>Takes the typed value: a number where the step asks for decimals, else text of at most MaxLength.</summary>
        public bool ValidateAndUpdateEditBoxValue(string value, ref string errorMessage)
        {
            if (call == null) return false;
            if (call.Decimals > 0)
            {
                double number;
                if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    errorMessage = "Not a number";
                    return false;
                }
            }
            if (call.MaxLength > 0 && value.Length > call.MaxLength)
            {
                errorMessage = string.Format("At most {0} characters", call.MaxLength);
                return false;
            }
            call.EditValue = value;
            return true;
        }

        public RETURNCODE GetComboList(out List<string> labels, out List<int> values)
        {
            labels = call != null ? new List<string>(call.Labels) : new List<string>();
            values = call != null ? new List<int>(call.Values) : new List<int>();
            return call != null ? RETURNCODE.SDC_COMM_OK : RETURNCODE.ERROR;
        }

        public int GetCurrentComboSelection()
        {
            return call != null ? call.Selection : -1;
        }

        public COMBO_BOX_TYPE GetComboType()
        {
            return call != null ? call.ComboType : COMBO_BOX_TYPE.UNKNOWN;
        }

        public bool ValidateAndUpdateComboBoxValue(int selection)
        {
            if (call == null || selection < 0 || (call.ComboType == COMBO_BOX_TYPE.SINGLE_SELECTION && selection >= call.Labels.Count))
            {
                return false;
            }
            call.Selection = selection;
            return true;
        }

        public void OnNextButton()
        {
            if (call != null) call.Answer = true;
        }

        public void OnAbortButton()
        {
            if (call != null) call.Answer = false;
        }

        public void Dispose()
        {
            call = null;
        }
    }

    /// <summary>A method step shown as a menu of choices.</summary>
    public class SDCMethodMenuData : IDisposable
    {
        private MethodCall call;

        public SDCMethodMenuData(IntPtr methodCall, object parent)
        {
            call = MethodCall.FromHandle(methodCall);
        }

        public string Title
        {
            get { return call != null ? call.Name : string.Empty; }
        }

        public List<string> Labels
        {
            get { return call != null ? call.Labels : new List<string>(); }
        }

        public void Select(int selection)
        {
            if (call != null)
            {
                call.Selection = selection;
                call.Answer = selection >= 0;
            }
        }

        public void Dispose()
        {
            call = null;
        }
    }
}
