/*
 * Carries one row of data for a grid bound to a BindingFileInfoList.
 */
using System.ComponentModel;

namespace QfmModel
{
    /// <summary>
    /// One row of the batch upgrade grid.
    /// </summary>
    public class BindingFileInfo
    {
        public BindingFileInfo(string clientName, string fileName, bool inVault, bool isChecked, string location, string status, string version)
        {
            ClientName = clientName;
            FileName = fileName;
            InVault = inVault;
            IsChecked = isChecked;
            Location = location;
            Status = status;
            Version = version;
        }

        public string ClientName { get; private set; }
        public string FileName { get; private set; }
        public bool InVault { get; private set; }
        /// <summary>
        /// Only IsChecked and Status can change after construction, so the grid can tick a row and
        /// show its result; the other columns are fixed.
        /// </summary>
        public bool IsChecked { get; set; }
        public string Location { get; private set; }
        public string Status { get; set; }
        public string Version { get; private set; }
    }

    /// <summary>
    /// BindingList raises change events for added and removed rows; because rows do not report
    /// property changes, a new Status shows only after the grid is refreshed.
    /// </summary>
    public class BindingFileInfoList : BindingList<BindingFileInfo>
    {
    }
}
