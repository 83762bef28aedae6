namespace AlternateVendor.Utils
{
    /// <summary>
    /// A vendor's place for the item. The rows are sorted on it, highest first: the preferred vendor,
    /// then the alternates, then the others.
    /// </summary>
    public enum VendorType : short
    {
        None = 0,
        Alternate = 1,
        Preferred = 2
    }

    /// <summary>
    /// The kind stored with a vendor-item row.
    /// </summary>
    public enum NameKind : short
    {
        None = 0,
        Alternate = 1
    }
}
