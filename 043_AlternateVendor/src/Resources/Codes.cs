namespace AlternateVendor.Resources
{
    /// <summary>
    /// The host's name-list types (NameTypeID of a vendor-item row).
    /// </summary>
    public enum Codes : short
    {
        Vendor = 2
    }
}
