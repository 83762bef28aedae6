// Stands in for the product's e-mail editor parts (WpfQBMailEdit): the attachment entry, the
// address token and the helper that splits a customer's contacts into tokens.
using System;
using System.Collections.ObjectModel;
using ManagedCommon.Utils;

namespace WpfQBMailEdit
{
    /// <summary>An attachment listed in the editor.</summary>
    public class FSItemVM
    {
        public QBMailEdit.AttachmentResourceTypes AttachmentType { get; set; }

        public string DisplayName { get; set; }
    }

    /// <summary>One address in the editor's address box, with the line it came from.</summary>
    public class TokenizerEmail
    {
        public TokenizerEmail(string emailAddress, string kind)
        {
            EmailAddress = emailAddress;
            Kind = kind;
        }

        public string EmailAddress { get; private set; }

        /// <summary>"To", "Cc" or "Alt".</summary>
        public string Kind { get; private set; }

        public override string ToString()
        {
            return EmailAddress;
        }
    }

    /// <summary>Customers with several contacts: their addresses as tokens.</summary>
    public static class MultipleCustomerContactHelper
    {
        private static readonly char[] Separators = { ',', ';' };

        /// <summary>On when the host's settings say so ([Host] MultipleCustomerContacts).</summary>
        public static bool IsMutipleCustomerContactFeatureEnable()
        {
            return new ProxyToQb().ReadConfigFlag("MultipleCustomerContacts");
        }

        /// <summary>Adds a token for each address of the to, cc and alternate lines.</summary>
        public static void AddTokens(ObservableCollection<TokenizerEmail> tokens, string to, string cc, string alt)
        {
            Add(tokens, to, "To");
            Add(tokens, cc, "Cc");
            Add(tokens, alt, "Alt");
        }

        private static void Add(ObservableCollection<TokenizerEmail> tokens, string line, string kind)
        {
            if (string.IsNullOrEmpty(line))
            {
                return;
            }
            foreach (string address in line.Split(Separators, StringSplitOptions.RemoveEmptyEntries))
            {
                if (address.Trim().Length != 0)
                {
                    tokens.Add(new TokenizerEmail(address.Trim(), kind));
                }
            }
        }
    }
}
