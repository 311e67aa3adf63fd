using velteDor.Util;

namespace OmpMonSetCL
{
    /// <summary>
    /// Application codes of the printer port dialog, numbered as velteDor's UtilDef numbers the
    /// same methods of its port page (Common_2xxxxxx_Panel1_...); the methods it lacks follow on.
    /// </summary>
    public enum enumAppCode
    {
        CreateDataSource = UtilDef.Common_2001000_Panel1_CreateDataSource,
        GetPortInfo = UtilDef.Common_2002000_Panel1_GetPortInfo,
        SetMoniterToPrinter = UtilDef.Common_2003000_Panel1_SetMoniterToPrinter,
        LoadUIData = UtilDef.Common_2004000_Panel1_InitializePanel,
        SettingPort = UtilDef.Common_2005000_Panel1_SettingPort,
        btnOK_Click = UtilDef.Common_2010000_Panel1_buttonExecuteClick,
        PrinterPortSelectionForm_Load = UtilDef.Common_2060000_Panel1_WzdPanel1Load,
        FuncPortChange = 2070000,
        SearchTargetPrinter = 2080000,
        ChangePort = 2090000,
        dataGridPrinter_CellClick = 2100000,
        ComboBox_DropDownClosed = 2110000
    }

    /// <summary>
    /// Codes added to the application code for each kind of exception (UtilDef's common codes).
    /// </summary>
    public enum enumExceptionCode
    {
        ArgumentException = UtilDef.Common_101_ArgumentException,
        ArgumentNullException = UtilDef.Common_102_ArgumentNullException,
        ArgumentOutOfRangeException = UtilDef.Common_103_ArgumentOutOfRangeException,
        OutOfMemoryException = UtilDef.Common_107_OutOfMemoryException,
        RankException = UtilDef.Common_116_RankException,
        InvalidOperationException = UtilDef.Common_117_InvalidOperationException,
        ArrayTypeMismatchException = UtilDef.Common_118_ArrayTypeMismatchException,
        InvalidCastException = UtilDef.Common_119_InvalidCastException,
        OtherException = UtilDef.Common_199_Exception
    }

    /// <summary>
    /// Codes the SNMP setting dialog adds to its application code before logging.
    /// </summary>
    public enum LogAppCodeEnum
    {
        ARGUMENT_NULL = UtilDef.Common_102_ArgumentNullException,
        NEW_ERROR = UtilDef.Common_199_Exception
    }
}
