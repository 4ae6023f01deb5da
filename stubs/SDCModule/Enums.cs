// Stands in for the enumerations of the SDCModule SDK (the HART device-description engine behind the SDC
// screens): several names of one value are the names the SDK's versions gave it, as the SDC screens use them.
namespace SDCModule
{
    /// <summary>The state of the engine's session.</summary>
    public enum SDCModuleOperatingState
    {
        Idle = 0,
        Started = 1,
        READY_TO_INTERACT = 2,
        Error = 3,
        Closed = 4
    }

    /// <summary>What an update notification of a drawn item asks its controls to refresh.</summary>
    public enum UpdateType
    {
        ALL = 0,
        FULLUPDATE = 0,
        SDCEVT_ALL = 0,
        UPDATE_DATABASE = 0,
        UPDATE_LABEL = 1,
        UPDATEATTRIBUTE = 1,
        SDCEVT_TITLE = 1,
        Label = 1,
        DISPLAY = 1,
        UPDATE_VARIABLE = 2,
        UPDATEVALUE = 2,
        SDCEVT_VALUE2 = 2,
        DISPLAY_AND_VALUE_AND_ACTIONS = 2,
        Visibility = 3,
        SYMBOL = 4
    }

    /// <summary>Return codes of the engine; the success code has one value under all its names.</summary>
    public enum RETURNCODE
    {
        RETURN_SUCCESS = 0,
        EXECUTION_SUCCESS = 0,
        OK = 0,
        SDC_SUCCESS = 0,
        SDC_COMM_OK = 0,
        BSSC_NOERROR = 0,
        NORMAL = 0,
        ERROR = 1,
        NO_RESPONSE = 2,
        DEVICE_ERROR = 3,
        INVALID_VALUE = 4,
        NOT_FOUND = 5
    }

    /// <summary>How a description item is drawn.</summary>
    [System.Flags]
    public enum menuItemDrawingStyles : uint
    {
        menuItemDrawingStyleAsString = 0,
        menuItemDrawingStyleAsVariable = 1,
        menuItemDrawingStyleAsEnum = 2,
        menuItemDrawingStyleAsBit = 3,
        menuItemDrawingStyleAsBitEnum = 4,
        menuItemDrawingStyleAsIndex = 5,
        menuItemDrawingStyleAsMethod = 6,
        menuItemDrawingStyleAsEditDisplay = 7,
        menuItemDrawingStyleAsGrid = 8,
        menuItemDrawingStyleAsImage = 9,
        menuItemDrawingStyleAsTable = 10,
        menuItemDrawingStyleAsGroup = 11,
        menuItemDrawingStyleAsFormat = 12,
        menuItemDrawingStyleAsText = 13,
        menuItemDrawingStyleAsADC = 14,
        menuItemDrawingStyleAsLargeNumber = 15,
        menuItemDrawingStyleAsTiny = 16,
        menuItemDrawingStyleAsComboChart = 17,
        READ = 18,
        ENUM_READ = 19,
        LIGHT_BOOLEAN_READ = 20,
        TOGGLE_BOOLEAN_READ = 21,
        USER_RUN_BOOLEAN = 22,
        WINDOW = 0x100,
        PROGRESSONLY = 0x200
    }

    /// <summary>The kind of a description item.</summary>
    public enum itemType
    {
        ITEM_VARIABLE = 1,
        ITEM_MENU = 2,
        ITEM_METHOD = 3,
        ITEM_VARIABLE_SCOPE = 4,
        ITEM_SCOPE = 5
    }

    /// <summary>Handling of an item (bit mask).</summary>
    [System.Flags]
    public enum HandlingType : ulong
    {
        READ = 1,
        WRITE = 2,
        EDIT = 3
    }

    /// <summary>Bits of a grid cell's mask.</summary>
    [System.Flags]
    public enum RowMask : uint
    {
        READ = 1,
        TEXT = 2
    }

    /// <summary>Who runs an action.</summary>
    public enum ExecuterType
    {
        HOST = 0,
        DEVICE = 1
    }

    /// <summary>The control a variable is edited with.</summary>
    public enum VariableEditControlType
    {
        None = 0,
        Numeric = 1,
        Text = 2,
        edtCBOX_swTree = 3,
        MultiSelect = 4
    }

    /// <summary>What a method dialog step shows; an edit box step takes a decimal input, a combination box a selection.</summary>
    public enum UI_DATA_TYPE
    {
        DATA_UNINTIAL = -1,
        NOT_USED = 0,
        MESSAGE_BOX = 1,
        EDIT_BOX_1 = 2,
        DATA_DECIMAL_INPUT = 2,
        COMBINATION_BOX = 3,
        DATA_SELECTION_INPUT = 3,
        CONFIRM_SAMPLE_1 = 4,
        CONFIRM_SAMPLE_2 = 5,
        DATA_TEXT_INPUT = 7,
        DATA_PASSWORD_INPUT = 8,
        DATA_SPECIAL_BUILTIN = 10
    }

    /// <summary>Kind of a method step's selection.</summary>
    public enum COMBO_BOX_TYPE
    {
        UNKNOWN = 0,
        SINGLE_SELECTION = 1,
        MULTIPLE_SELECTION = 2
    }
}
