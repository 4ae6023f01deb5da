// Stands in for the SDCModule SDK's drawn items (SDCModule.SDCDrawClass): the menus and variables of the
// device's description as the SDC screens show them, and SDCVariable, a variable opened by its handle for
// editing. Values come from and go to the device through the engine (SDCModule.cs).
using System;
using System.Collections.Generic;

namespace SDCModule.SDCDrawClass
{
    /// <summary>A drawn item of the description.</summary>
    public class SDCDrawBase : IDisposable
    {
        private readonly List<SDCDrawBase> drawList = new List<SDCDrawBase>();
        internal readonly DDVariable Variable;
        internal readonly DDMenu Menu;
        internal readonly SDCModule Module;

        internal SDCDrawBase(DDVariable variable, DDMenu menu, menuItemDrawingStyles displayType)
        {
            Variable = variable;
            Menu = menu;
            DisplayType = displayType;
            Module = SDCModule.SDCInstance;
            if (variable != null)
            {
                Module.Register(variable, this);
            }
        }

        public event SDCControlUpdateEventHandler SDCControlUpdateEvent;
        public event SDCControlDeleteElementEventHandler SDCControlDeleteElementEvent;

        public bool IsDisposed { get; private set; }
        public menuItemDrawingStyles DisplayType { get; private set; }

        public uint SymbolID
        {
            get { return Variable != null ? Variable.SymbolID : 0; }
        }

        /// <summary>The items below this one once filled.</summary>
        public List<SDCDrawBase> DrawList
        {
            get { return drawList; }
        }

        internal void RaiseUpdate(UpdateType updateType, int symbolID)
        {
            SDCControlUpdateEventHandler handler = SDCControlUpdateEvent;
            if (handler != null && !IsDisposed)
            {
                handler(updateType, symbolID);
            }
        }

        public string GetLabel()
        {
            return Variable != null ? Variable.Label : Menu != null ? Menu.Label : string.Empty;
        }

        public string GetHelp()
        {
            return Variable != null ? Variable.Help : Menu != null ? Menu.Help : string.Empty;
        }

        public string GetDisplayValue()
        {
            return Variable != null ? Variable.DisplayValue : string.Empty;
        }

        /// <summary>True while a value set here has not been taken by the device.</summary>
        public bool IsDataBaseDisplayValueChanged()
        {
            return Variable != null && Variable.EditValue != null;
        }

        /// <summary>True for a variable the description gives no write command.</summary>
        public bool IsReadOnlyRealTime()
        {
            return Variable != null && Variable.IsReadOnly;
        }

        public bool IsDiagnosticClass()
        {
            return false;
        }

        public bool IsVariable()
        {
            return Variable != null;
        }

        /// <summary>The description gives its variables no refresh actions: the value the engine last read stands.</summary>
        public RETURNCODE DoRefreshActions()
        {
            return Variable != null && Variable.Value != null ? RETURNCODE.RETURN_SUCCESS : RETURNCODE.ERROR;
        }

        /// <summary>The write-as-one relation of the item's variable (0: it is written alone).</summary>
        public uint GetWAORelationID()
        {
            return Variable != null ? Variable.WAORelationID : 0;
        }

        /// <summary>The handle of the item's variable (IntPtr.Zero for a menu).</summary>
        public IntPtr GetItem()
        {
            return Variable != null ? Variable.Handle : IntPtr.Zero;
        }

        /// <summary>Fills DrawList with the items of the menu.</summary>
        public void FillSelf(uint symbolID, menuHist history, IntPtr parent)
        {
            if (Menu == null || drawList.Count > 0)
            {
                return;
            }
            foreach (object item in Menu.Items)
            {
                DDMenu menu = item as DDMenu;
                DDVariable variable = item as DDVariable;
                if (item is DDMethod)
                {
                    drawList.Add(new SDCDrawMethod((DDMethod)item));
                }
                else if (menu != null)
                {
                    drawList.Add(new SDCDrawMenu(menu));
                }
                else if (variable.Kind == DDValueKind.Enum)
                {
                    drawList.Add(new SDCDrawEnum(variable));
                }
                else
                {
                    drawList.Add(new SDCDrawVariable(variable));
                }
            }
        }

        /// <summary>Drops the filled items.</summary>
        public void Destroy(uint symbolID)
        {
            foreach (SDCDrawBase item in drawList)
            {
                item.Dispose();
            }
            drawList.Clear();
        }

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            Destroy(SymbolID);
            if (Variable != null)
            {
                Module.Unregister(Variable, this);
            }
            SDCControlDeleteElementEventHandler handler = SDCControlDeleteElementEvent;
            IsDisposed = true;
            if (handler != null)
            {
                handler(SymbolID);
            }
        }
    }

    /// <summary>An item holding other items.</summary>
    public class SDCDrawLayout : SDCDrawBase
    {
        internal SDCDrawLayout(DDMenu menu, menuItemDrawingStyles displayType)
            : base(null, menu, displayType)
        {
        }

        public event SDCContainerRebuildEventHandler SDCContainerRebuildEvent;

        /// <summary>Fills the items again and tells the screens to rebuild.</summary>
        public void Rebuild()
        {
            Destroy(SymbolID);
            FillSelf(SymbolID, new menuHist(), IntPtr.Zero);
            SDCContainerRebuildEventHandler handler = SDCContainerRebuildEvent;
            if (handler != null)
            {
                handler();
            }
        }
    }

    /// <summary>A menu of the description.</summary>
    public class SDCDrawMenu : SDCDrawLayout
    {
        internal SDCDrawMenu(DDMenu menu)
            : base(menu, menu.Style)
        {
        }

        /// <summary>Fills the menu's items.</summary>
        public void FillButton()
        {
            FillSelf(SymbolID, new menuHist(), IntPtr.Zero);
        }
    }

    /// <summary>A window of the description (a menu shown as its own screen).</summary>
    public class SDCDrawWindow : SDCDrawLayout
    {
        internal SDCDrawWindow(DDMenu menu)
            : base(menu, menuItemDrawingStyles.WINDOW)
        {
        }
    }

    /// <summary>A bit-enumerated variable shown as the list of its bits.</summary>
    public class SDCDrawBitEnum : SDCDrawLayout
    {
        internal SDCDrawBitEnum(DDMenu menu)
            : base(menu, menuItemDrawingStyles.menuItemDrawingStyleAsBitEnum)
        {
        }
    }

    /// <summary>A variable.</summary>
    public class SDCDrawVariable : SDCDrawBase
    {
        internal SDCDrawVariable(DDVariable variable)
            : this(variable, menuItemDrawingStyles.menuItemDrawingStyleAsVariable)
        {
        }

        internal SDCDrawVariable(DDVariable variable, menuItemDrawingStyles displayType)
            : base(variable, null, displayType)
        {
        }

        public string ReadValue()
        {
            return GetDisplayValue();
        }
    }

    /// <summary>An enumerated variable.</summary>
    public class SDCDrawEnum : SDCDrawVariable
    {
        internal SDCDrawEnum(DDVariable variable)
            : base(variable, menuItemDrawingStyles.menuItemDrawingStyleAsEnum)
        {
        }
    }

    /// <summary>An index variable.</summary>
    public class SDCDrawIndex : SDCDrawVariable
    {
        internal SDCDrawIndex(DDVariable variable)
            : base(variable, menuItemDrawingStyles.menuItemDrawingStyleAsIndex)
        {
        }
    }

    /// <summary>One bit of a bit-enumerated variable.</summary>
    public class SDCDrawBit : SDCDrawBase
    {
        private readonly uint mask;

        internal SDCDrawBit(DDVariable variable, uint mask)
            : base(variable, null, menuItemDrawingStyles.menuItemDrawingStyleAsBit)
        {
            this.mask = mask;
        }

        public bool ReadValue()
        {
            object value = Variable.EditValue ?? Variable.Value;
            return value != null && ((uint)value & mask) != 0;
        }

        public RETURNCODE WriteValue(bool isSet)
        {
            uint value = Variable.Value == null ? 0 : (uint)Variable.Value;
            return Module.Write(Variable, isSet ? value | mask : value & ~mask);
        }

        public RETURNCODE DoPreEditActions()
        {
            return Variable.Value != null ? RETURNCODE.RETURN_SUCCESS : RETURNCODE.ERROR;
        }

        public RETURNCODE DoPostEditActions()
        {
            return RETURNCODE.RETURN_SUCCESS;
        }
    }

    /// <summary>A screen of variables shown above variables to edit.</summary>
    public class SDCDrawEditDisplay : SDCDrawBase
    {
        internal readonly List<DDVariable> DisplayItems = new List<DDVariable>();
        internal readonly List<DDVariable> EditItems = new List<DDVariable>();

        internal SDCDrawEditDisplay(DDMenu menu)
            : base(null, menu, menuItemDrawingStyles.menuItemDrawingStyleAsEditDisplay)
        {
        }

        public RETURNCODE GetDisplayList(out List<IntPtr> list)
        {
            list = DisplayItems.ConvertAll(v => v.Handle);
            return RETURNCODE.RETURN_SUCCESS;
        }

        public RETURNCODE GetEditList(out List<IntPtr> list)
        {
            list = EditItems.ConvertAll(v => v.Handle);
            return RETURNCODE.RETURN_SUCCESS;
        }
    }

    /// <summary>A scope (chart) of variables.</summary>
    public class SDCDrawScope : SDCDrawBase
    {
        internal SDCDrawScope(DDMenu menu)
            : base(null, menu, menuItemDrawingStyles.menuItemDrawingStyleAsComboChart)
        {
        }

        /// <summary>The item type: a scope of variables.</summary>
        public new itemType GetType()
        {
            return itemType.ITEM_VARIABLE_SCOPE;
        }
    }

    /// <summary>A cell of a grid.</summary>
    public struct GridCellInfo
    {
        public object CellBaseData;
        public uint Mask;
        public string CellText;
    }

    /// <summary>A grid of variables: one row per variable, its label and value.</summary>
    public class SDCDrawGrid : SDCDrawBase
    {
        private readonly List<List<GridCellInfo>> gridCellList = new List<List<GridCellInfo>>();
        private readonly List<string> gridHeaderList = new List<string>();

        internal SDCDrawGrid(DDMenu menu)
            : base(null, menu, menuItemDrawingStyles.menuItemDrawingStyleAsGrid)
        {
        }

        public bool IsHasHeader
        {
            get { return gridHeaderList.Count > 0; }
        }

        public List<string> GridHeaderList
        {
            get { return gridHeaderList; }
        }

        public List<List<GridCellInfo>> GridCellList
        {
            get { return gridCellList; }
        }

        public int RowSize
        {
            get { return gridCellList.Count; }
        }

        public int ColumnSize
        {
            get { return gridHeaderList.Count; }
        }

        public RETURNCODE InitialGridData()
        {
            gridCellList.Clear();
            gridHeaderList.Clear();
            FillSelf(SymbolID, new menuHist(), IntPtr.Zero);
            if (DrawList.Count == 0)
            {
                return RETURNCODE.ERROR;
            }
            gridHeaderList.Add("Label");
            gridHeaderList.Add("Value");
            foreach (SDCDrawBase item in DrawList)
            {
                GridCellInfo label = new GridCellInfo();
                label.CellText = item.GetLabel();
                label.Mask = (uint)RowMask.READ;
                GridCellInfo value = new GridCellInfo();
                value.CellBaseData = item;
                value.CellText = item.GetDisplayValue();
                gridCellList.Add(new List<GridCellInfo> { label, value });
            }
            return RETURNCODE.RETURN_SUCCESS;
        }

        public RETURNCODE GetGridHandling(out ulong permission)
        {
            permission = (ulong)HandlingType.EDIT;
            foreach (SDCDrawBase item in DrawList)
            {
                if (item.IsReadOnlyRealTime())
                {
                    permission = (ulong)HandlingType.READ;
                }
            }
            return RETURNCODE.RETURN_SUCCESS;
        }
    }

    /// <summary>An image of the description.</summary>
    public class SDCDrawImage : SDCDrawBase
    {
        internal SDCDrawImage(DDMenu menu)
            : base(null, menu, menuItemDrawingStyles.menuItemDrawingStyleAsImage)
        {
        }
    }

    /// <summary>A method of the description, run by the engine on its own thread with the host's method UI.</summary>
    public class SDCDrawMethod : SDCDrawBase
    {
        internal SDCDrawMethod(DDMethod method)
            : base(null, method, menuItemDrawingStyles.menuItemDrawingStyleAsMethod)
        {
        }

        /// <summary>Starts the method; false when the host gave no method support.</summary>
        public bool ExecuteMethod()
        {
            return Module.RunMethod((DDMethod)Menu);
        }
    }

    /// <summary>A variable opened by its handle for editing.</summary>
    public class SDCVariable
    {
        private readonly IntPtr handle;
        private DDVariable variable;
        private bool isImmediateCommit = true;

        public SDCVariable(IntPtr handle)
        {
            this.handle = handle;
        }

        public RETURNCODE InitialVariable()
        {
            variable = DDVariable.FromHandle(handle);
            return variable != null ? RETURNCODE.RETURN_SUCCESS : RETURNCODE.NOT_FOUND;
        }

        /// <summary>The variable's handle.</summary>
        public IntPtr hCVarPtr
        {
            get { return handle; }
        }

        /// <summary>The write-as-one relation of the variable (0: it is written alone).</summary>
        public uint GetWAORelationID()
        {
            return variable != null ? variable.WAORelationID : 0;
        }

        /// <summary>True (the default) when a value set goes to the device at once; else it is kept until its write-as-one relation is written.</summary>
        public bool IsImmediateCommit
        {
            get { return isImmediateCommit; }
            set { isImmediateCommit = value; }
        }

        int Commit(object value)
        {
            return (int)(isImmediateCommit ? SDCModule.SDCInstance.Write(variable, value) : SDCModule.SDCInstance.SetPending(variable, value));
        }

        public string Label
        {
            get { return variable != null ? variable.Label : string.Empty; }
        }

        public string Help
        {
            get { return variable != null ? variable.Help : string.Empty; }
        }

        public bool IsReadOnly
        {
            get { return variable == null || variable.IsReadOnly; }
        }

        public VariableEditControlType EditControlType
        {
            get
            {
                if (variable == null) return VariableEditControlType.None;
                switch (variable.Kind)
                {
                    case DDValueKind.Enum: return VariableEditControlType.edtCBOX_swTree;
                    case DDValueKind.PackedAscii:
                    case DDValueKind.Date: return VariableEditControlType.Text;
                    default: return VariableEditControlType.Numeric;
                }
            }
        }

        public string GetDisplayValue()
        {
            return variable != null ? variable.DisplayValue : string.Empty;
        }

        /// <summary>The value as typed in an edit box (without its unit).</summary>
        public string GetEditValue()
        {
            return variable != null ? variable.EditText : string.Empty;
        }

        public bool IsValueChanged()
        {
            return variable != null && variable.EditValue != null;
        }

        /// <summary>Writes a typed value; 0 when the device took it, else the engine's return code (INVALID_VALUE for text that is no value).</summary>
        public int SetValue(string text)
        {
            if (variable == null) return (int)RETURNCODE.NOT_FOUND;
            object value = variable.Parse(text);
            if (value == null) return (int)RETURNCODE.INVALID_VALUE;
            return Commit(value);
        }

        public RETURNCODE GetComboBoxValue(ref List<EnumData> items, ref string selected)
        {
            if (variable == null || variable.Enums == null) return RETURNCODE.ERROR;
            items = new List<EnumData>(variable.Enums);
            selected = variable.DisplayValue;
            return RETURNCODE.RETURN_SUCCESS;
        }

        /// <summary>Writes the enumeration value at the index of the list GetComboBoxValue gave.</summary>
        public int SetComboBoxValue(uint index)
        {
            if (variable == null || variable.Enums == null || index >= variable.Enums.Count) return (int)RETURNCODE.INVALID_VALUE;
            return Commit(variable.Enums[(int)index].EnumValue);
        }

        public RETURNCODE GetCheckBoxValue(out List<EnumData> items, out uint value)
        {
            items = null;
            value = 0;
            if (variable == null || variable.Enums == null) return RETURNCODE.ERROR;
            items = new List<EnumData>(variable.Enums);
            object current = variable.EditValue ?? variable.Value;
            value = current == null ? 0 : (uint)current;
            return RETURNCODE.SDC_SUCCESS;
        }

        public int SetCheckBoxValue(uint value)
        {
            if (variable == null) return (int)RETURNCODE.NOT_FOUND;
            return Commit(value);
        }
    }
}
