namespace AlternateVendor.Utils
{
    using System;

    /// <summary>
    /// The alternate-vendor window's shared state: the status names shown in the grid and the number
    /// of vendors marked alternate for the item on screen (at most four).
    /// </summary>
    public class Collections
    {
        public enum Status
        {
            None,
            Alternate
        }

        /// <summary>
        /// Vendors of the item on screen that are alternates: counted while the rows load, changed as
        /// rows are marked or cleared.
        /// </summary>
        public int AlternateVendorCount { get; set; }

        /// <summary>
        /// The status a grid value names; an empty or unknown value (a row never marked) is None.
        /// </summary>
        public Status statusCodeConverter(string statusValue)
        {
            Status status;
            if (!string.IsNullOrEmpty(statusValue) && Enum.TryParse(statusValue, true, out status))
            {
                return status;
            }
            return Status.None;
        }

        /// <summary>
        /// The status text of a stored NameKind.
        /// </summary>
        public string getStatusFromNameKind(short nameKind)
        {
            return (nameKind == (short)NameKind.Alternate ? Status.Alternate : Status.None).ToString();
        }
    }
}
