// The accountant's own details (the firm preparing the statements), kept in the preference store's
// [Accountant] section, and the exception the host's SDK failures are raised as.
using System;

namespace Fsd.Common
{
    public static class AccountantInfo
    {
        public const string Section = "Accountant";

        private static string Read(string key)
        {
            return Preferences.ReadString(Section, key, string.Empty);
        }

        public static string FirmName { get { return Read("FirmName"); } }
        public static string Name { get { return Read("Name"); } }
        public static string Initials { get { return Read("Initials"); } }
        public static string Address1 { get { return Read("Address1"); } }
        public static string Address2 { get { return Read("Address2"); } }
        public static string City { get { return Read("City"); } }
        public static string State { get { return Read("State"); } }
        public static string PostalCode { get { return Read("PostalCode"); } }
        public static string Phone { get { return Read("Phone"); } }
        public static string Fax { get { return Read("Fax"); } }
        public static string Email { get { return Read("Email"); } }
        public static string Website { get { return Read("Website"); } }
        public static string FederalEin { get { return Read("FederalEin"); } }
    }

    /// <summary>A failure of the host's SDK connection; the add-in treats it as fatal.</summary>
    public class FsdSdkException : FsdException
    {
        public FsdSdkException(string message) : base(message)
        {
        }

        public FsdSdkException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
