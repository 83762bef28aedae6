using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using ManagedCommon.Model;
using QBMoneyBar.Items;
using QBMoneyBar.Model;
using QBMoneyBar.Resources;
using QBMoneyBar.ViewModel;
using WpfQBMailEdit;

/// <summary>
/// Implements all the necessary utilities
/// </summary>
namespace QBMoneyBar.Utils
{
	#region Using Directives

using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using global::QBMoneyBar.Items;
using global::QBMoneyBar.Model;
using global::QBMoneyBar.ViewModel;
using ManagedCommon.Model;
using QBMoneyBar.Resources;
using WpfQBMailEdit;

	#endregion

	/// <summary>
	/// Implements date time to string and converting back
	/// </summary>
	public sealed class DateTimeConverterUtil
	{
		/// <summary>
		/// Prevents a default instance of the DateTimeConverterUtil class from being created.
		/// </summary>
		private DateTimeConverterUtil()
		{
		}

		/// <summary>
		/// TryParses date time string to date time
		/// </summary>
		/// <param name="dateString">date time is string format</param>
		/// <returns>date time if conversion is possible, else null</returns>
		public static DateTime? TryParse(string dateString)
		{
			DateTime result;
			// Parsing uses the current culture; null, empty or unparseable input returns null
			// instead of throwing.
			if(false == DateTime.TryParse(dateString, out result))
			{
				return null;
			}

			return result;
		}

		/// <summary>
		/// converts date time to date time string
		/// </summary>
		/// <param name="dateValue">date value</param>
		/// <returns>date time string</returns>
		public static string Convert(DateTime dateValue)
		{
			// Uses the current culture's short date pattern and drops the time of day. Text
			// round-trips through TryParse only under the same culture.
			return dateValue.ToShortDateString();
		}
	}

	/// <summary>
	/// Implements int to string or vice-versa
	/// </summary>
	public sealed class IntConverter
	{
		/// <summary>
		/// Prevents a default instance of the IntConverter class from being created.
		/// </summary>
		private IntConverter()
		{
		}

		/// <summary>
		/// TryParses int string to int
		/// </summary>
		/// <param name="intString">int in string format</param>
		/// <returns>int if conversion is possible, else null</returns>
		public static int? TryParse(string intString)
		{
			int result;
			// Null, empty, non-numeric or out-of-range input returns null instead of throwing.
			if(false == Int32.TryParse(intString, out result))
			{
				return null;
			}

			return result;
		}

		/// <summary>
		/// converts int to string
		/// </summary>
		/// <param name="intValue">int value</param>
		/// <returns>string equivalent of int</returns>
		public static string Convert(int intValue)
		{
			// The current culture is used so the text matches what TryParse in this class reads
			// back.
			return intValue.ToString(CultureInfo.CurrentCulture);
		}
	}

	/// <summary>
	/// Implements int to string or vice-versa. For use by xaml bindings
	/// </summary>
	public sealed class Int32Converter
	{
		/// <summary>
		/// Prevents a default instance of the Int32Converter class from being created.
		/// </summary>
		private Int32Converter()
		{
    }

	    /// <summary>
	    /// TryParses int string to int
	    /// </summary>
	    /// <param name="intString">int in string format</param>
	    /// <returns>int if conversion is possible, else null</returns>
	    public static int? TryParse(string intString)
	    {
	        int valueToTry;
	        // Same rules as IntConverter.TryParse: null is returned for anything that is not a
	        // valid 32-bit integer.
	        if ( ! int.TryParse(intString, out valueToTry) )
	        {
	            return null;
	        }

	        return valueToTry;
	    }
    }

    /// <summary>
    /// Implements decimal to string or vice-versa
    /// </summary>
    public sealed class DecimalConverterUtil
    {
        /// <summary>
        /// Prevents a default instance of the DecimalConverterUtil class from being created.
        /// </summary>
        private DecimalConverterUtil()
        {
        }

        /// <summary>
        /// TryParses decimal string to decimal
        /// </summary>
        /// <param name="doubleString">decimal in string format</param>
        /// <returns>decimal if conversion is possible, else null</returns>
        public static decimal? TryParse(string doubleString)
        {
            decimal result;
            // Parsing uses the current culture's decimal and group separators, so "1,5" and "1.5"
            // are read differently depending on locale.
            if (false == decimal.TryParse(doubleString, out result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// converts decimal to string
        /// </summary>
        /// <param name="decimalValue">decimal value</param>
        /// <returns>string equivalent of decimal</returns>
        public static string Convert(decimal decimalValue)
        {
            // The output uses the current culture's decimal separator, so it parses back with
            // TryParse under the same culture.
            return decimalValue.ToString(CultureInfo.CurrentCulture);
        }
    }

	/// <summary>
	/// Implements XMLCreator for use by Consolidated Window
	/// </summary>
	public sealed class XMLCreator
	{
        // Fields
		private XmlDocument _document; // Representation of XML Document that will be used to store the Data Model to be used in Consolidate Email Window

		/// <summary>
		/// Initializes a new instance of the XMLCreator class
		/// </summary>
		public XMLCreator()
		{
			// Each creator owns one document. XmlDocument allows a single root element, so
			// CreateCustomerNode can succeed only once per instance.
			_document = new XmlDocument();
		}

		/// <summary>
		/// Converts XMLDocument to string representation by playing the document into an XMLTextWriter and capture the text in to string 
		/// </summary>
		/// <example>
		/// <?xml version="1.0" encoding="utf-8"?> = <Customer><Name>Customer1</Name><Balance>2000.000000</Balance></Customer>
		/// </example>
		/// <returns>string representation of Customer XMLDocument</returns>
		public override string ToString()
		{
			using (StringWriter stringWriter = new StringWriter(CultureInfo.CurrentCulture))
			{
				// The document contains only the nodes appended to it, so no XML declaration is
				// written unless one was added.
				XmlTextWriter xmlTextWriter = new XmlTextWriter(stringWriter);
				_document.WriteTo(xmlTextWriter);
				return string.Copy(stringWriter.ToString());
			}
		}

		/// <summary>
		/// Create a new Customer node (belonging to the Customer XML document)
		/// </summary>
		/// <param name="name"> name of the customer</param>
		/// <example>Customer</example>
		/// <returns>Customer node which represents a customer</returns>
		public XmlElement CreateCustomerNode(string name)
		{
			// The argument becomes the element name, not its text, so it must be a valid XML
			// element name. The node becomes the document root.
			XmlElement customerNode = _document.CreateElement(name);
			_document.AppendChild(customerNode);
			return customerNode;
		}

		/// <summary>
		/// Create a new node in a document with a name and data
		/// </summary>
		/// <param name="Name">name of the node</param>
		/// <param name="Data">data for the node</param>
		/// <returns>Node</returns>
		private XmlElement CreateNode(string Name, string Data = null)
		{
			XmlElement newNode = _document.CreateElement(Name);
			// Null data leaves the element without text. Assigning InnerText escapes markup
			// characters, so data cannot inject child elements.
			if (Data != null)
			{
				newNode.InnerText = Data;
			}

		    return newNode;
		}

		/// <summary>
		/// Create the email information node
		/// </summary>
		/// <param name="customerNode">customer node</param>
		/// <param name="emailGroupItem">EmailGroup</param>
		/// <returns>returns the email information node</returns>
		public XmlElement CreateEmailInformationNode(XmlElement customerNode, EmailGroup emailGroupItem)
		{
			// The child order is fixed (to, from, cc, bcc, salutation, subject, body), and a null
			// property still produces an empty element.
			XmlElement emailInfoNode = this.CreateNode("QBEmailInfo", null);

			emailInfoNode.AppendChild(this.CreateNode("QBEmailToAddress", emailGroupItem.ToAddress));
			emailInfoNode.AppendChild(this.CreateNode("QBEmailFromAddress", emailGroupItem.FromAddress));
			emailInfoNode.AppendChild(this.CreateNode("QBEmailCCAddresses", emailGroupItem.CCAddresses));
			emailInfoNode.AppendChild(this.CreateNode("QBEmailBCCAddresses", emailGroupItem.BccAddresses));
			emailInfoNode.AppendChild(this.CreateNode("QBEmailSalutation", emailGroupItem.Salutation));
            emailInfoNode.AppendChild(this.CreateNode("QBEmailSubject", emailGroupItem.Subject));
            emailInfoNode.AppendChild(this.CreateNode("QBEmailBody", emailGroupItem.Body));

            // The info node is built detached and attached to the customer node only once it is
            // complete.
            customerNode.AppendChild(emailInfoNode);

			return emailInfoNode;
		}

		/// <summary>
		/// Create Open attachment node
		/// </summary>
		/// <param name="attachment">parent node</param>
		/// <param name="recNum">rec number</param>
		/// <param name="transactionID">transaction id</param>
		/// <param name="txnType">txn type</param>
		/// <param name="attachmentName">attachment name</param>
		/// <returns>Attachment node</returns>
		public XmlElement CreateOpenAttachmentXML(XmlElement attachment, int recNum, int transactionID, string txnType, string attachmentName)
		{
		    XmlElement newNode = this.CreateNode("Attachment", null);
			// All four children are always written; a null txnType or attachmentName yields an
			// empty element.
			newNode.AppendChild(this.CreateNode("RecNum", recNum.ToString())); 
			newNode.AppendChild(this.CreateNode("TxnId", transactionID.ToString()));
            newNode.AppendChild(this.CreateNode("TxnType", txnType));
			newNode.AppendChild(this.CreateNode("Name", attachmentName));
			attachment.AppendChild(newNode);
			return newNode;
		}
	}

	/// <summary>
	/// Implements delimited string generation for set of transaction that is to be sent for send
	/// </summary>
	public sealed class DelimitedStringGenerator
	{
		/// <summary>
		/// Prevents a default instance of the DelimitedStringGenerator class from being created.
		/// </summary>
		private DelimitedStringGenerator()
		{
		}

		/// <summary>
		/// Generates delimited string for the entire email group collection(to be send to the backend application)
		/// </summary>
		/// <param name="model">MemoryModel</param>
		/// <example>
		///		1=234;235;&amp;2=237;&amp; (equivalent of two email groups selected to send)
		/// </example>
		/// <returns>delimited string for Email Grpoup collection</returns>
		public static string GenerateDelimitedString(EmailCModelXml model)
		{
			// The result is null, not an empty string, when no group contributes.
			string emailGroupString = null;
			string delimitedString = null;

			foreach (EmailGroup emailGroup in model.EmailGroupCollection)
			{
				// Groups with nothing to send, or with a null delimited string, are skipped
				// entirely.
				if (emailGroup.TransactionsToSend != 0)
				{
					emailGroupString = emailGroup.DelimitedStringForEmail;
					if (emailGroupString != null)
					{
						// Concatenating onto null acts as an empty string. Example: groups 1 and 2
						// with "234;235;" and "237;" give "1=234;235;&2=237;&", keeping the
						// trailing '&'.
						delimitedString = delimitedString + emailGroup.EmailGroupNumber + "=" + emailGroupString + "&";
					}
				}
			}

			return delimitedString;
		}

		/// <summary>
		/// Generates delimited for an particular email group(to be send to the backend application)
		/// </summary>
		/// <param name="emailGroup">EmailGroup</param>
		/// <example>234;235;</example>
		/// <returns>delimted string for an email group</returns>
		public static string GenerateDelimitedStringForEmailGroup(EmailGroup emailGroup)
		{
			// Null, not an empty string, when no item is selected. Example: ids 234 and 235
			// selected give "234;235;".
			string delString = null;

			foreach (TransactionItem transactionItem in emailGroup.TransactionItemCollection)
			{
				// TransactionItemSelected is a nullable bool, so a null value counts as not
				// selected.
				if (true == transactionItem.TransactionItemSelected)
				{
					delString = delString + transactionItem.TransactionIdAsString + ";";
				}
			}

			return delString;
		}
	}

	/// <summary>
	/// Generates EmailCInfo objects from the coming XML Data stream from BusinessRules Application
	/// </summary>
	internal sealed class EmailItemsImpl
    {
		/// <summary>
		/// Parses the XML stream and creates a collection of EmailCInfo using the defaults that are stored in local settings
		/// </summary>
		/// <param name="XMLStream">XML stream</param>
		/// <example>
		/// 	<Customer><Name>Customer1</Name>
		/// 	<EmailInfo><toaddress></toaddress><fromaddress></fromaddress><ccaddresses></ccaddresses><bccaddresses></bccaddresses><salutation>Dear User</salutation></EmailInfo>
		/// 	</Customer>
		/// </example>
		/// <returns>EmailCInfo for the XML stream</returns>
		public static Collection<EmailCInfo> GetEmailItems(string XMLStream)
		{
            IXMLParser parser = new XMLParser();
			// A new parser is created for every call, so no parser state carries over between
			// streams.
			return parser.Parse(XMLStream);
		}
	}
}
