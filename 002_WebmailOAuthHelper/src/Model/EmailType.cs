namespace WebmailOAuthHelper.Model
{
    /// <summary>
    /// The webmail providers that sign in through partner auth.
    /// </summary>
    public enum EmailType
    {
        GMAIL,
        YAHOO,
        OUTLOOK
    }
}
