using System.Collections.Generic;

/// <summary>
/// Implements EmailCInfo object
/// </summary>
namespace QBMoneyBar.Items
{
	#region Using Directives

	using System.Collections.Generic;

	#endregion

	/// <summary>
	/// Implements EmailCInfo object
	/// </summary>
	public class EmailCInfo
	{
		/// <summary>
		/// Initializes a new instance of the EmailCInfo class
		/// </summary>
		/// <param name="toAddress">to address</param>
		/// <param name="fromAddress">from address</param>
		/// <param name="fromAddressList">from addresses</param>
		/// <param name="ccAddresses">cc addresses</param>
		/// <param name="bccAddresses">bcc addresses</param>
		/// <param name="salutation">salutation</param>
		/// <param name="altAddresses">alternate email addresses</param>
		public EmailCInfo(
			string toAddress,
			string fromAddress,
			List<string> fromAddressList,
			string ccAddresses,
			string bccAddresses,
			string salutation,
            string altAddresses)
		{
			// Name is not a constructor argument and stays null until set separately.
			// FromAddressList keeps the caller's list reference.
			this.ToAddress = toAddress;
			this.FromAddress = fromAddress;
			this.FromAddressList = fromAddressList;
			this.CCAddresses = ccAddresses;
			this.BccAddresses = bccAddresses;
			this.Salutation = salutation;
            this.AltAddresses = altAddresses;
		}

		/// <summary>
		/// Gets or sets the name of the customer
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the ToAddress
		/// </summary>
		public string ToAddress { get; set; }

		/// <summary>
		/// Gets or sets the FromAddress
		/// </summary>
		public string FromAddress { get; set; }

		/// <summary>
		/// Gets or sets the FromAddressList
		/// </summary>
		public List<string> FromAddressList { get; set; }

		/// <summary>
		/// Gets or sets the CCAddresses
		/// </summary>
		public string CCAddresses { get; set; }

		/// <summary>
		/// Gets or sets the BCCAddresses
		/// </summary>
		public string BccAddresses { get; set; }

		/// <summary>
		/// Gets or sets the Salutation
		/// </summary>
		public string Salutation { get; set; }

        /// <summary>
        /// Gets or sets the alternate email addresses
        /// </summary>
        public string AltAddresses { get; set; }
	}
}
