namespace QBMoneyBar.Model
{
    /// <summary>The default body of a customer's consolidated e-mail (Items.EmailBody).</summary>
    public interface EmailBodyBase
    {
        string Body { get; }
    }

    /// <summary>The default subject of a consolidated e-mail (Items.EmailSubject).</summary>
    public interface EmailSubjectBase
    {
        string Subject { get; }
    }
}
