namespace PaymentCenter.ViewModel
{
    /// <summary>
    /// The two customer lists of the collections center.
    /// </summary>
    public enum PaymentFilter
    {
        Overdue,
        AlmostOverdue
    }
}
