namespace Intuit.SYBEVAN.DataHelper.QBMessaging
{
    /// <summary>
    /// Result of DBConnection's SqlRead, SqlReadString and SqlWrite.
    /// </summary>
    internal enum SqlErrorId
    {
        kSuccess,
        kNotFound,
        kError,
        kNotConnected
    }
}
