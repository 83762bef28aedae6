using System.Windows.Controls;

namespace ManagedCommon.UserControls
{
    /// <summary>The data grid the host's views use.</summary>
    public class DataGridEx : DataGrid
    {
    }
}
