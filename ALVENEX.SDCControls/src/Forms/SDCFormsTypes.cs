/*
 * Declares shared form types: a delegate taking a list of pointers to operate on, a parameterless
 * delegate, and a struct pairing a MessageID with a DDID.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Text;
using SDCModule;
using SDCModule.SDCDrawClass;
using System.Windows.Forms;
using ALVENEX.SDCControls.BaseComponent;

namespace ALVENEX.SDCControls.Forms
{
    public delegate void StaleVariableMethodInvoker(List<IntPtr> toOperateVariableList);
    public struct MessageInfo
    {
        public uint MessageID;
        public uint DDID;
    }
    public delegate void MethodInvoker();
}
