namespace ManagedCommon.MMS
{
    /// <summary>Marks a window that the host leaves out when it manages its open windows.</summary>
    public interface IExcludeWindowFromMMS
    {
    }
}
