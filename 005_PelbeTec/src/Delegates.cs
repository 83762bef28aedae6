namespace PelbeTec
{
    /// <summary>
    /// Asks the host for a preference by name, such as "ShowAccountNumber" or "UseEnterAsTab".
    /// </summary>
    public delegate bool D_GetPreference(string strPreferenceName);

    /// <summary>
    /// Raised when a row's name or account was chosen, so the owner can refresh dependent cells.
    /// </summary>
    public delegate void D_UpdateRowData();

    /// <summary>
    /// Raised after a grid edit ends, so the owner can add or drop rows.
    /// </summary>
    public delegate void D_MaintainGridRows();

    /// <summary>
    /// Focus entered or left a control the host may paste into.
    /// </summary>
    public delegate void PastableComponentEnterHandler();
    public delegate void PastableComponentLeaveHandler();

    /// <summary>
    /// The selection of a text field became non-empty or empty, so the host can enable copy and cut.
    /// </summary>
    public delegate void TextSelectedHandler();
    public delegate void TextUnSelectedHandler();
}
