// Stands in for the message of the product's e-mail editor (WpfQBMailEdit.EmailMessage): the
// addresses, subject, text and attachments of the e-mail being edited, kept for real.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace WpfQBMailEdit
{
    public partial class EmailMessage : INotifyPropertyChanged
    {
        // What the send time is estimated with: a fixed time per transaction and an upload rate.
        private const double SecondsPerTransaction = 2.0;
        private const double BytesPerSecond = 64 * 1024;

        private string to, cc, bcc, alt, from, sub, text;
        private List<string> fromList = new List<string>();
        private ObservableCollection<TokenizerEmail> combinedEmailsList = new ObservableCollection<TokenizerEmail>();

        public EmailMessage()
        {
            FileList = new ObservableCollection<FSItemVM>();
            ResetEmailMessage();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string To { get { return to; } set { to = value; Changed("To"); } }
        public string Cc { get { return cc; } set { cc = value; Changed("Cc"); } }
        public string Bcc { get { return bcc; } set { bcc = value; Changed("Bcc"); } }
        public string Alt { get { return alt; } set { alt = value; Changed("Alt"); } }
        public string From { get { return from; } set { from = value; Changed("From"); } }
        public List<string> FromList { get { return fromList; } set { fromList = value; Changed("FromList"); } }
        public string Sub { get { return sub; } set { sub = value; Changed("Sub"); } }
        public string Text { get { return text; } set { text = value; Changed("Text"); } }

        public ObservableCollection<TokenizerEmail> CombinedEmailsList
        {
            get { return combinedEmailsList; }
            set { combinedEmailsList = value; Changed("CombinedEmailsList"); }
        }

        /// <summary>Attachments of the message.</summary>
        public ObservableCollection<FSItemVM> FileList { get; private set; }

        /// <summary>Largest size (bytes) the host's mail accepts; 0 for no limit.</summary>
        public int MaxFileSize { get; set; }

        /// <summary>Empties the message.</summary>
        public void ResetEmailMessage()
        {
            To = Cc = Bcc = Alt = From = Sub = Text = string.Empty;
            FromList = new List<string>();
            CombinedEmailsList = new ObservableCollection<TokenizerEmail>();
            FileList.Clear();
        }

        /// <summary>
        /// The estimated time to send the transactions and their attachments, as the text the footer
        /// puts between its two parts ("" under a minute).
        /// </summary>
        public string CalculateTimetoSendFiles(int nTransactions, double totalAttachmentSize)
        {
            double seconds = nTransactions * SecondsPerTransaction + totalAttachmentSize / BytesPerSecond;
            int minutes = (int)Math.Ceiling(seconds / 60.0);
            if (seconds < 60.0)
            {
                return string.Empty;
            }
            return string.Format(" (about {0} minute{1} to send) ", minutes, minutes == 1 ? string.Empty : "s");
        }

        private void Changed(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
