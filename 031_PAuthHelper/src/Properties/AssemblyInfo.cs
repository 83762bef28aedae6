using System.Runtime.CompilerServices;

// 002_WebmailOAuthHelper builds on this part's helpers (token URL, host window proxy); the tests read the URLs.
[assembly: InternalsVisibleTo("WebmailOAuthHelper")]
[assembly: InternalsVisibleTo("Tests")]
