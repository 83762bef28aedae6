namespace ScheduledReports.Engine.Webmail
{
    // ScheduledReports.Engine.cs imports this namespace and calls nothing in it (the e-mail helper is WebMail.EMailHelper);
    // this marker keeps the namespace in the assembly.
    internal static class NamespaceMarker
    {
    }
}
