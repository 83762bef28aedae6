using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using Intuit.CynoRen.SyncManagerServiceCommonTypes;
using ManagedCommon.Utils.Tracing;
using OnBoardingServiceAccess.CDM;
using OnBoardingServiceAccess.Utils;
using SetUp.QIM;
using System.Windows.Forms;


namespace OnBoardingServiceAccess.Consumer
{
	/// <summary>
	/// Singleton client for the onboarding and PAAF services. Public calls turn most service
	/// failures into a null, empty or false result and write a trace entry rather than throwing.
	/// XML parsing of a response is the exception: in the finder methods it runs outside the try
	/// blocks, so malformed XML reaches the caller.
	/// </summary>
	public class OnBoardingServiceAccessConsumerImpl : IOnBoardingServiceAccessConsumer
	{
		/// <summary>Query param value of true for skipnameexistencecheck</summary>
		private const string TRUEFLAG = "true";

		/// <summary>Query param value of recommended feature name</summary>
		private const string RECOMMENDFEATURENAME = "featureName";

		/// <summary>Query param value of recommended feature value</summary>
		private const string RECOMMENDFEATURENAMEVALUE = "UpgradePath";

		/// <summary>Query param key for global auth id</summary>
		private readonly string QUERYPARAM_GLOBAL_AUTH_ID = "globalauth_id";

		/// <summary>Query param key for correlation id</summary>
		private readonly string QUERYPARAM_TRACKING_ID = "intuit_tid";

		/// <summary>Query param key for realm id</summary>
		private readonly string QUERYPARAM_REALM_ID = "realmId";
		
		/// <summary>Query param key for email address</summary>
		private readonly string QUERYPARAM_EMAIL_ADDRESS = "emailAddress";

		/// <summary>Child element namespace</summary>
		private readonly string REQUESTNODE_NAMESPACE_VALUE = "http://www.intuit.com/psd/cdm/v1";

		/// <summary>Child element name of MerchantOrder in Update/Create Merchant Order PUT/POST request</summary>
		private readonly string REQUESTNODE_MERCHANTORDER_NAME = "MerchantOrder";

		/// <summary>psd Namespace name to be used to Select from XML response</summary>
		private readonly string RESPONSENODE_NAMESPACE_NAME = "psd";

		/// <summary>psd Namespace value to be used to Select from XML response</summary>
		private readonly string RESPONSENODE_NAMESPACE_VALUE = "http://www.intuit.com/psd/cdm/v1";

		/// <summary>PAAF-SERVICE ns2 Namespace name to be used to Select from XML response</summary>
		private readonly string RESPONSENODE_AUTOLOGIN_NAMESPACE_NAME = "ns2";
		
		/// <summary>PAAF ns2 Namespace value to be used to Select from XML response</summary>
		private readonly string RESPONSENODE_AUTOLOGIN_NAMESPACE_VALUE = "http://www.intuit.com/sb/PAAF/v1";

		/// <summary>PAAF-SERVICE ns2 Namespace name to be used to Select from XML response</summary>
		private readonly string RESPONSENODE_RECOMMEND_NAMESPACE_NAME = "ns2";
		
		/// <summary>PAAF ns2 Namespace value to be used to Select from XML response</summary>
		private readonly string RESPONSENODE_RECOMMEND_NAMESPACE_VALUE = "http://www.intuit.com/sb/PAAF/v1";

		/// <summary>Xpath of Id element of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_ID = "//psd:MerchantOrder/psd:Id";
		
		/// <summary>Xpath of MasterAccountId element of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_MASTER_ACCOUNT_ID = "//psd:MerchantOrder/psd:MasterAccountId";
		
		/// <summary>Xpath of RealmId element of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_REALM_ID = "//psd:MerchantOrder/psd:RealmId";
		
		/// <summary>Xpath of Status element of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_STATUS = "//psd:MerchantOrder/psd:Status";
		
		/// <summary>Xpath of OfferId element of OfferDetail of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_OFFERDETAIL_OFFERID = "//psd:MerchantOrder/psd:OfferDetail/psd:OfferId";
		
		/// <summary>Xpath of BrandId element of OfferDetail of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_OFFERDETAIL_BRANDID = "//psd:MerchantOrder/psd:OfferDetail/psd:BrandId";
		
		/// <summary>Xpath of AttachUserType element of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_ATTACHUSERTYPE = "//psd:MerchantOrder/psd:AttachUserType";
		
		/// <summary>Xpath of LegalName element of BusinessInfo of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_LEGALNAME = "//psd:MerchantOrder/psd:BusinessInfo/psd:LegalName";
		
		/// <summary>Xpath of DBA element of BusinessInfo of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_DBA = "//psd:MerchantOrder/psd:BusinessInfo/psd:DBA";
		
		/// <summary>Xpath of EIN element of BusinessInfo of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_EIN = "//psd:MerchantOrder/psd:BusinessInfo/psd:EIN";
		
		/// <summary>Xpath of Line1 element of BusinessAddress of BusinessInfo of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSADDRESS_LINE1 = "//psd:MerchantOrder/psd:BusinessInfo/psd:BusinessAddress/psd:Line1";
		
		/// <summary>Xpath of Line2 element of BusinessAddress of BusinessInfo of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSADDRESS_LINE2 = "//psd:MerchantOrder/psd:BusinessInfo/psd:BusinessAddress/psd:Line2";
		
		/// <summary>Xpath of City element of BusinessAddress of BusinessInfo of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSADDRESS_CITY = "//psd:MerchantOrder/psd:BusinessInfo/psd:BusinessAddress/psd:City";
		
		/// <summary>Xpath of PostalCode element of BusinessAddress of BusinessInfo of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSADDRESS_POSTALCODE = "//psd:MerchantOrder/psd:BusinessInfo/psd:BusinessAddress/psd:PostalCode";
		
		/// <summary>Xpath of CountrySubDivisionCode element of BusinessAddress of BusinessInfo of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSADDRESS_COUNTRYSUBDIVISIONCODE = "//psd:MerchantOrder/psd:BusinessInfo/psd:BusinessAddress/psd:CountrySubDivisionCode";
		
		/// <summary>Xpath of CountryCode element of BusinessPhone of BusinessInfo of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSPHONE_COUNTRYCODE = "//psd:MerchantOrder/psd:BusinessInfo/psd:BusinessPhone/psd:CountryCode";
		
		/// <summary>Xpath of AreaCode element of BusinessPhone of BusinessInfo of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSPHONE_AREACODE = "//psd:MerchantOrder/psd:BusinessInfo/psd:BusinessPhone/psd:AreaCode";
		
		/// <summary>Xpath of ExchangeCode element of BusinessPhone of BusinessInfo of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSPHONE_EXCHANGECODE = "//psd:MerchantOrder/psd:BusinessInfo/psd:BusinessPhone/psd:ExchangeCode";
		
		/// <summary>Xpath of Extension element of BusinessPhone of BusinessInfo of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSPHONE_EXTENSION = "//psd:MerchantOrder/psd:BusinessInfo/psd:BusinessPhone/psd:Extension";

		/// <summary>Xpath of FreeFormNumber element of BusinessPhone of BusinessInfo of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSPHONE_FREEFORMNUMBER = "//psd:MerchantOrder/psd:BusinessInfo/psd:BusinessPhone/psd:FreeFormNumber";
		
		/// <summary>Xpath of Address element of BusinessEmail of BusinessInfo of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSEMAIL_ADDRESS = "//psd:MerchantOrder/psd:BusinessInfo/psd:BusinessEmail/psd:Address";
		
		/// <summary>Xpath of URI element of BusinessWebSite of BusinessInfo of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSWEBSITE_URI = "//psd:MerchantOrder/psd:BusinessInfo/psd:BusinessWebSite/psd:URI";
		
		/// <summary>Xpath of IndustryName element of BusinessInfo of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_INDUSTRYNAME = "//psd:MerchantOrder/psd:BusinessInfo/psd:IndustryName";
		
		/// <summary>Xpath of OwnershipType element of BusinessInfo of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_OWNERSHIPTYPE = "//psd:MerchantOrder/psd:BusinessInfo/psd:OwnershipType";
		
		/// <summary>Xpath of FirstName element of BusinessOwner of BusinessInfo of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_FIRSTNAME = "//psd:MerchantOrder/psd:BusinessInfo/psd:BusinessOwner/psd:FirstName";
		
		/// <summary>Xpath of MiddleName element of BusinessOwner of BusinessInfo of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_MIDDLENAME = "//psd:MerchantOrder/psd:BusinessInfo/psd:BusinessOwner/psd:MiddleName";
		
		/// <summary>Xpath of LastName element of BusinessOwner of BusinessInfo of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_LASTNAME = "//psd:MerchantOrder/psd:BusinessInfo/psd:BusinessOwner/psd:LastName";
		
		/// <summary>Xpath of Line1 element of OwnerAddress of BusinessOwner of BusinessInfo of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_OWNERADDRESS_LINE1 = "//psd:MerchantOrder/psd:BusinessInfo/psd:BusinessOwner/psd:OwnerAddress/psd:Line1";
		
		/// <summary>Xpath of Line2 element of OwnerAddress of BusinessOwner of BusinessInfo of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_OWNERADDRESS_LINE2 = "//psd:MerchantOrder/psd:BusinessInfo/psd:BusinessOwner/psd:OwnerAddress/psd:Line2";
		
		/// <summary>Xpath of City element of OwnerAddress of BusinessOwner of BusinessInfo of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_OWNERADDRESS_CITY = "//psd:MerchantOrder/psd:BusinessInfo/psd:BusinessOwner/psd:OwnerAddress/psd:City";
		
		/// <summary>Xpath of PostalCode element of OwnerAddress of BusinessOwner of BusinessInfo of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_OWNERADDRESS_POSTALCODE = "//psd:MerchantOrder/psd:BusinessInfo/psd:BusinessOwner/psd:OwnerAddress/psd:PostalCode";
		
		/// <summary>Xpath of CountrySubDivisionCode element of OwnerAddress of BusinessOwner of BusinessInfo of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_OWNERADDRESS_COUNTRYSUBDIVISIONCODE = "//psd:MerchantOrder/psd:BusinessInfo/psd:BusinessOwner/psd:OwnerAddress/psd:CountrySubDivisionCode";
		
		/// <summary>Xpath of SSN of BusinessOwner of BusinessInfo of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_SSN = "//psd:MerchantOrder/psd:BusinessInfo/psd:BusinessOwner/psd:SSN";
		
		/// <summary>Xpath of DOB of BusinessOwner of BusinessInfo of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_DOB = "//psd:MerchantOrder/psd:BusinessInfo/psd:BusinessOwner/psd:DOB";
		
		/// <summary>Xpath of AccountNumber element of DepositAccount of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_DEPOSITACCOUNT_ACCOUNTNUMBER = "//psd:MerchantOrder/psd:DepositAccount/psd:AccountNumber";
		
		/// <summary>Xpath of RoutingNumber element of DepositAccount of MerchantOrder in create/update/find-by-id response</summary>
		private readonly string RESPONSENODE_MERCHANT_ORDER_DEPOSITACCOUNT_ROUTINGNUMBER = "//psd:MerchantOrder/psd:DepositAccount/psd:RoutingNumber";

		/// <summary>Xpath of Id element of MasterAccount in find-account-by-id response</summary>
		private readonly string RESPONSENODE_MASTER_ACCOUNT_ID = "//psd:MasterAccount/psd:Id";
		
		/// <summary>Xpath of ServiceType element of CreditCard of MasterAccount in find-account-by-id response</summary>
		private readonly string RESPONSENODE_MASTER_ACCOUNT_CREDITCARD_SERVICE_TYPE = "//psd:MasterAccount/psd:CreditCard/psd:ServiceType";

		/// <summary>Xpath of AccountNumber element of CreditCard of MasterAccount in find-account-by-id response</summary>
		private readonly string RESPONSENODE_MASTER_ACCOUNT_CREDITCARD_ACCOUNT_NUMBER = "//psd:MasterAccount/psd:CreditCard/psd:AccountNumber";

		/// <summary>Xpath of Status element of CreditCard of MasterAccount in find-account-by-id response</summary>
		private readonly string RESPONSENODE_MASTER_ACCOUNT_CREDITCARD_STATUS = "//psd:MasterAccount/psd:CreditCard/psd:Status";
		
		/// <summary>Xpath of ServiceType element of Check of MasterAccount in find-account-by-id response</summary>
		private readonly string RESPONSENODE_MASTER_ACCOUNT_CHECK_SERVICE_TYPE = "//psd:MasterAccount/psd:Check/psd:ServiceType";

		/// <summary>Xpath of AccountNumber element of Check of MasterAccount in find-account-by-id response</summary>
		private readonly string RESPONSENODE_MASTER_ACCOUNT_CHECK_ACCOUNT_NUMBER = "//psd:MasterAccount/psd:Check/psd:AccountNumber";

		/// <summary>Xpath of Status element of Check of MasterAccount in find-account-by-id response</summary>
		private readonly string RESPONSENODE_MASTER_ACCOUNT_CHECK_STATUS = "//psd:MasterAccount/psd:Check/psd:Status";
		
		/// <summary>Xpath of ServiceType element of IPN of MasterAccount in find-account-by-id response</summary>
		private readonly string RESPONSENODE_MASTER_ACCOUNT_IPN_SERVICE_TYPE = "//psd:MasterAccount/psd:IPN/psd:ServiceType";

		/// <summary>Xpath of AccountNumber element of IPN of MasterAccount in find-account-by-id response</summary>
		private readonly string RESPONSENODE_MASTER_ACCOUNT_IPN_ACCOUNT_NUMBER = "//psd:MasterAccount/psd:IPN/psd:AccountNumber";

		/// <summary>Xpath of Status element of IPN of MasterAccount in find-account-by-id response</summary>
		private readonly string RESPONSENODE_MASTER_ACCOUNT_IPN_STATUS = "//psd:MasterAccount/psd:IPN/psd:Status";

		/// <summary>Xpath of AutoLogin value element of AutoLogin response</summary>
		private readonly string RESPONSENODE_AUTOLOGIN = "//ns2:nameValuePairs/ns2:NameValuePair/ns2:value";

		/// <summary>Xpath of Recommend result value element of Recommend response</summary>
		private readonly string RESPONSENODE_RECOMMEND = "//ns2:nameValuePairs/ns2:NameValuePair/ns2:value";

		/// <summary>
		/// The processor is created once with the constructor's credentials and used for every
		/// request this instance makes.
		/// </summary>
		private OAuthWebRequestProcessor _oauthWebReqProc;

		private static OnBoardingServiceAccessConsumerImpl instance;

		/// <summary>
		/// Constructor
		/// </summary>
		private OnBoardingServiceAccessConsumerImpl(OAuthCredentials credentials)
		{
			_oauthWebReqProc = new OAuthWebRequestProcessor(credentials);
		}

		/// <summary>
		/// Singleton implementation
		/// </summary>
		/// <returns>OnBoardingServiceAccessConsumerImpl</returns>
		public static IOnBoardingServiceAccessConsumer GetInstance()
		{
			// The instance is created once and reused, so it keeps the credentials it was built
			// with. If sign-in is cancelled, instance stays null, null is returned, and the next
			// call tries again.
			if (instance == null)
			{
				// Existing tokens skip the login dialog entirely.
				if (QBIdentityManager.Instance.GetOauthTokens() != null)
				{
					instance = new OnBoardingServiceAccessConsumerImpl(QBIdentityManager.Instance.GetOauthTokens());
				}
				else
				{
					// ShowDialog is modal, so this call blocks the calling thread until the user
					// closes the login window.
					LoginUI lUI = new LoginUI(false);
					DialogResult result = lUI.ShowDialog();

					if ((result == DialogResult.OK) || (result == DialogResult.Yes))
					{
						// Tokens are read again after the dialog because a successful sign-in is
						// what makes them available. Both OK and Yes count as a successful
						// sign-in.
						instance = new OnBoardingServiceAccessConsumerImpl(QBIdentityManager.Instance.GetOauthTokens());
					}
				}
			}
			
			return instance;
		}

		/// <summary>
		/// Singleton implementation
		/// </summary>
		/// <returns>OnBoardingServiceAccessConsumerImpl</returns>
		public static IOnBoardingServiceAccessConsumer GetInstanceForNewCompany()
		{
			TraceMessage.Info("Info: OnBoardingServiceAccessConsumer::InstanceForNewCompany. New company file created after opening/reopening FenriVex.");

			// Unlike GetInstance, this always replaces any existing instance. A new company file
			// therefore gets a client built from the current tokens, not from tokens cached for an
			// earlier file.
			if (instance != null)
			{
				TraceMessage.Info("Info: OnBoardingServiceAccessConsumer::InstanceForNewCompany. New company file created after closing previous company file, but not reopening FenriVex.");
			}

			// The same flow as GetInstance: use the current tokens if present, otherwise prompt. A
			// cancelled prompt leaves the previous instance in place and returns it.
			if (QBIdentityManager.Instance.GetOauthTokens() != null)
			{
				instance = new OnBoardingServiceAccessConsumerImpl(QBIdentityManager.Instance.GetOauthTokens());
			}
			else
			{
				LoginUI lUI = new LoginUI(false);
				DialogResult result = lUI.ShowDialog();

				if ((result == DialogResult.OK) || (result == DialogResult.Yes))
				{
					instance = new OnBoardingServiceAccessConsumerImpl(QBIdentityManager.Instance.GetOauthTokens());
				}
			}

			return instance;
		}
		
		/// <summary> 
		/// Finds and returns a list of master accounts for the current Global Auth Id (Intuit SSO User Id)
		/// </summary> 
		/// <returns>Found MasterAccount's List object</returns> 
		public override List<MasterAccount> findAccounts()
		{
			string findAccountsUrl = FEATURESBRIDGE.LookupSBSSettingsFor("OnBoardingService.FindAccountsURL");
			var findAccountsResultList = new List<MasterAccount>();
			var queryParams = new NameValueCollection();

			// The signed-in user's id identifies whose accounts are searched. The tracking id is a
			// fresh GUID per call, so each request can be told apart in service logs.
			queryParams.Add(QUERYPARAM_GLOBAL_AUTH_ID, QBIdentityManager.Instance.GetCurrentIAMUser());
			queryParams.Add(QUERYPARAM_TRACKING_ID, Guid.NewGuid().ToString());

			// ToQueryString always begins with "?", so the configured URL must not already carry a
			// query string. For example, ".../accounts" becomes
			// ".../accounts?globalauth_id=...&intuit_tid=...".
			string serviceUrl = findAccountsUrl + ToQueryString(queryParams);
			// The result starts as an empty string so every failure path reaches the Length check
			// below and adds nothing.
			string findAccountsResultString = new string(("").ToCharArray());

			try
			{
				findAccountsResultString = _oauthWebReqProc.SendWebRequest(serviceUrl, "GET", "");
			}
			catch (WebException webException)
			{
				// Only a protocol error with a response carries an HTTP status code. Timeouts, DNS
				// and connection failures arrive here with no response and are only traced.
				if ((webException.Status == WebExceptionStatus.ProtocolError) && (webException.Response != null))
				{
					if (((HttpWebResponse)webException.Response).StatusCode == HttpStatusCode.NotFound)
                    {
						// NotFound means the user has no account. Other failures also end in an
						// empty list, because the result string stays empty, so callers cannot
						// tell the two apart.
						return findAccountsResultList; // Return the empty list on NotFound.
                    }

					TraceMessage.Error("Error occured at OnBoardingServiceAccessConsumer::findAccounts" + webException.Message);
				}
				else
				{
					TraceMessage.Error("Error occured at OnBoardingServiceAccessConsumer::findAccounts" + webException.Message);
				}
			}
			catch (Exception exception)
			{
				TraceMessage.Error("Error occured at OnBoardingServiceAccessConsumer::findAccounts" + exception.Message);
			}

			if (findAccountsResultString.Length > 0)
			{
				// The response describes a single master account, so the list holds at most one
				// entry. Parsing happens outside the try, so malformed XML throws to the caller.
				findAccountsResultList.Add(ExtractMasterAccount(findAccountsResultString));
			}

			return findAccountsResultList;
		}

		/// <summary>
		/// Creates MerchantOrder based on the injected MerchantOrder
		/// </summary>
		/// <returns>Created MerchantOrder object</returns>
		public override MerchantOrder CreateMerchantOrder(MerchantOrder merchantOrder)
		{
			// The body is serialized before the try, so serialization failures, including a null
			// order, propagate to the caller.
			string createMerchantOrderbody = CreateRequestBodyFromObject(typeof(MerchantOrder), merchantOrder, REQUESTNODE_MERCHANTORDER_NAME);
			string createMerchantOrderResultString = new string(("").ToCharArray());
			MerchantOrder createMerchantOrderResult;

			try
			{
				string createMerchantOrderUrl = FEATURESBRIDGE.LookupSBSSettingsFor("OnBoardingService.CreateOrderURL");
				createMerchantOrderResultString = _oauthWebReqProc.PostWebRequestForXmlContentType(createMerchantOrderUrl, createMerchantOrderbody);
			}
			catch (Exception exception)
			{
				TraceMessage.Error("Error occured at OnBoardingServiceAccessConsumer::CreateMerchantOrder() : " + exception.Message);
				// Any failure of the lookup or the POST yields null.
				return null;
			}

			createMerchantOrderResult = null;

			// An empty response body also yields null, not an empty order.
			if (createMerchantOrderResultString.Length > 0)
			{
				createMerchantOrderResult = ExtractMerchantOrder(createMerchantOrderResultString);
			}

			return createMerchantOrderResult;
		}

		/// <summary>
		/// Updates MerchantOrder based on the injected MerchantOrder
		/// </summary>
		/// <returns>Updated MerchantOrder object</returns>
		public override MerchantOrder UpdateMerchantOrder(MerchantOrder merchantOrder)
		{
			string updateMerchantOrderbody = CreateRequestBodyFromObject(typeof(MerchantOrder), merchantOrder, REQUESTNODE_MERCHANTORDER_NAME);
			string updateMerchantOrderResultString = new string(("").ToCharArray());
			// The order Id is appended as a raw path segment without escaping. For example,
			// "…/orders" with Id "123" gives "…/orders/123". A null merchantOrder throws here,
			// before the try.
			string updateMerchantOrderUrl = new string((FEATURESBRIDGE.LookupSBSSettingsFor("OnBoardingService.UpdateOrderURL") + "/" + merchantOrder.Id).ToCharArray());
			MerchantOrder updateMerchantOrderResult;
			
			try
			{
				updateMerchantOrderResultString = _oauthWebReqProc.PutWebRequestForXmlContentType(updateMerchantOrderUrl, updateMerchantOrderbody);
			}
			catch (WebException webException)
			{
				TraceMessage.Error("Error occured at OnBoardingServiceAccessConsumer::UpdateMerchantOrder() : " + webException.Message);
				return null;
			}

			updateMerchantOrderResult = null;

			if (updateMerchantOrderResultString.Length > 0)
			{
				updateMerchantOrderResult = ExtractMerchantOrder(updateMerchantOrderResultString);
			}

			return updateMerchantOrderResult;
		}

		/// <summary>
		/// Finds MerchantOrder object based on injected order_id
		/// Returns empty MerchantOrder object if not found.
		/// </summary>
		/// <returns>Found MerchantOrder object, Empty MerchantOrder object if not found</returns>
		public override MerchantOrder FindOrderById(string order_id)
		{
			// order_id is appended unescaped as the last path segment.
			string findMerchantOrderByIdUrl = new string((FEATURESBRIDGE.LookupSBSSettingsFor("OnBoardingService.FindOrderByIdURL") + "/" + order_id).ToCharArray());
			string findMerchantOrderByIdResultString = new string(("").ToCharArray());
			MerchantOrder findMerchantOrderByIdResult;

			try
			{
				findMerchantOrderByIdResultString = _oauthWebReqProc.SendWebRequest(findMerchantOrderByIdUrl, "GET", "");
			}
			catch (WebException webException)
			{
				// A NotFound status returns an empty MerchantOrder, while other failures leave the
				// string empty and return null. Callers can use this to distinguish "missing" from
				// "failed".
				if ((webException.Status == WebExceptionStatus.ProtocolError) && (webException.Response != null))
				{
					if (((HttpWebResponse)webException.Response).StatusCode == HttpStatusCode.NotFound)
                    {
						return new MerchantOrder(); // Return empty merchant object instead of null on NotFound.
                    }

					TraceMessage.Error("Error occured at OnBoardingServiceAccessConsumer::FindOrderById" + webException.Message);
				}
				else
				{
					TraceMessage.Error("Error occured at OnBoardingServiceAccessConsumer::FindOrderById" + webException.Message);
				}
			}
			catch (Exception exception)
			{
				TraceMessage.Error("Error occured at OnBoardingServiceAccessConsumer::FindOrderById" + exception.Message);
			}

			findMerchantOrderByIdResult = null;

			if (findMerchantOrderByIdResultString.Length > 0)
			{
				// Parsing happens outside the try, so malformed XML throws to the caller.
				findMerchantOrderByIdResult = ExtractMerchantOrder(findMerchantOrderByIdResultString);
			}

			return findMerchantOrderByIdResult;
		}

		/// <summary>
		/// Finds MasterAccount object based on injected account_id
		/// Returns empty MasterAccount object if not found.
		/// </summary>
		/// <returns>Found MasterAccount object, Empty MasterAccount object if not found</returns>
		public override MasterAccount FindAccountById(string account_id)
		{
			// account_id is appended unescaped as the last path segment.
			string findAccountByIdUrl = new string((FEATURESBRIDGE.LookupSBSSettingsFor("OnBoardingService.FindAccountByIdURL") + "/" + account_id).ToCharArray());
			string findAccountByIdResultString = new string(("").ToCharArray());
			MasterAccount findAccountByIdResult;

			try
			{
				findAccountByIdResultString = _oauthWebReqProc.SendWebRequest(findAccountByIdUrl, "GET", "");
			}
			catch (WebException webException)
			{
				if ((webException.Status == WebExceptionStatus.ProtocolError) && (webException.Response != null))
				{
					// A NotFound status returns an empty MasterAccount, while other failures end
					// in null.
					if (((HttpWebResponse)webException.Response).StatusCode == HttpStatusCode.NotFound)
                    {
						return new MasterAccount(); // Return empty MasterAccount object instead of null on NotFound.
                    }
					
					TraceMessage.Error("Error occured at OnBoardingServiceAccessConsumer::FindAccountById" + webException.Message);
				}
				else
				{
					TraceMessage.Error("Error occured at OnBoardingServiceAccessConsumer::FindAccountById" + webException.Message);
				}
			}
			catch (Exception exception)
			{
				TraceMessage.Error("Error occured at OnBoardingServiceAccessConsumer::FindAccountById" + exception.Message);
			}

			findAccountByIdResult = null;

			if (findAccountByIdResultString.Length > 0)
			{
				// Parsing happens outside the try, so malformed XML throws to the caller.
				findAccountByIdResult = ExtractMasterAccount(findAccountByIdResultString);
			}

			return findAccountByIdResult;
		}

		/// <summary>
		/// Converts NameValueCollection to Query String
		/// </summary>
		/// <returns>Query String</returns>
		private string ToQueryString(NameValueCollection nvc)
		{
			// Keys and values are percent-escaped, and a key with several values is emitted once
			// per value. For example, realmId="12 3" and emailAddress="a@b" give
			// "?realmId=12%203&emailAddress=a%40b". An empty collection returns just "?".
			StringBuilder sb = new StringBuilder("?");

			bool first = true;

			foreach (string key in nvc.AllKeys)
			{
				foreach (string value in nvc.GetValues(key))
				{
					// Separators go between pairs only, never before the first pair.
					if (!first)
					{
						sb.Append("&");
					}

					sb.AppendFormat("{0}={1}", Uri.EscapeDataString(key), Uri.EscapeDataString(value));

					first = false;
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Creates request body (XML as string) from injected Object
		/// </summary>
		/// <returns>XML as string</returns>
		private string CreateRequestBodyFromObject(Type type, object obj, string elementName)
		{
			// The root element is forced to MerchantOrder in the psd/cdm namespace regardless of
			// the type's own name. IsNullable makes a null object serialize as a nil root element
			// rather than failing.
			XmlRootAttribute xRoot = new XmlRootAttribute();
			xRoot.ElementName = elementName;
			xRoot.Namespace = REQUESTNODE_NAMESPACE_VALUE;
			xRoot.IsNullable = true;
			XmlSerializer serializer = new XmlSerializer(type, xRoot);
			Stream stream = new MemoryStream();
			serializer.Serialize(stream, obj);
			// The stream must be rewound after serializing, or the reader would start at the end
			// and return an empty string.
			stream.Seek(0, SeekOrigin.Begin);
			return new StreamReader(stream).ReadToEnd();
		}
		
		/// <summary>
		/// Extract and returns MerchantOrder
		/// </summary>
		/// <returns>Extracted MerchantOrder object</returns>
		private MerchantOrder ExtractMerchantOrder(string response)
		{
			// Every XPath key is pre-seeded with "". This keeps absent elements as "" rather than
			// null, because the collection indexer returns null for keys never added.
			var extractMerchantOrderResult = new MerchantOrder();
			NameValueCollection responseElementsAndValues = new NameValueCollection();
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_ID, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_MASTER_ACCOUNT_ID, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_REALM_ID, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_ATTACHUSERTYPE, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_STATUS, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_OFFERDETAIL_OFFERID, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_OFFERDETAIL_BRANDID, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_LEGALNAME, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_DBA, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_EIN, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSADDRESS_LINE1, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSADDRESS_LINE2, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSADDRESS_CITY, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSADDRESS_POSTALCODE, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSADDRESS_COUNTRYSUBDIVISIONCODE, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSPHONE_COUNTRYCODE, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSPHONE_AREACODE, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSPHONE_EXCHANGECODE, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSPHONE_EXTENSION, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSPHONE_FREEFORMNUMBER, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSEMAIL_ADDRESS, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSWEBSITE_URI, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_INDUSTRYNAME, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_OWNERSHIPTYPE, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_FIRSTNAME, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_MIDDLENAME, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_LASTNAME, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_OWNERADDRESS_LINE1, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_OWNERADDRESS_LINE2, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_OWNERADDRESS_CITY, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_OWNERADDRESS_POSTALCODE, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_OWNERADDRESS_COUNTRYSUBDIVISIONCODE, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_SSN, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_DOB, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_DEPOSITACCOUNT_ACCOUNTNUMBER, "");
			responseElementsAndValues.Add(RESPONSENODE_MERCHANT_ORDER_DEPOSITACCOUNT_ROUTINGNUMBER, "");

			// The return value is ignored, so a partial extraction still builds an order from
			// whatever was filled in.
			ExtractResponse(response, responseElementsAndValues);

			extractMerchantOrderResult.Id = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_ID];
			extractMerchantOrderResult.MasterAccountId = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_MASTER_ACCOUNT_ID];
			extractMerchantOrderResult.RealmId = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_REALM_ID];
			
			extractMerchantOrderResult.AttachUserType = GetMerchantOrderAttachUserTypeEnumFromString(responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_ATTACHUSERTYPE]);
			extractMerchantOrderResult.Status = GetMerchantOrderStatusEnumFromString(responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_STATUS]);
			
			extractMerchantOrderResult.OfferDetail = new OfferDetail();
			// The response's OfferId element maps onto OfferingProgramId.
			extractMerchantOrderResult.OfferDetail.OfferingProgramId = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_OFFERDETAIL_OFFERID];
			extractMerchantOrderResult.OfferDetail.BrandId = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_OFFERDETAIL_BRANDID];

			extractMerchantOrderResult.BusinessInfo = new BusinessInfo();
			extractMerchantOrderResult.BusinessInfo.LegalName = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_LEGALNAME];
			extractMerchantOrderResult.BusinessInfo.DBA = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_DBA];
			extractMerchantOrderResult.BusinessInfo.EIN = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_EIN];

			extractMerchantOrderResult.BusinessInfo.BusinessAddress = new PhysicalAddress();
			extractMerchantOrderResult.BusinessInfo.BusinessAddress.Line1 = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSADDRESS_LINE1];
			extractMerchantOrderResult.BusinessInfo.BusinessAddress.Line2 = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSADDRESS_LINE2];
			extractMerchantOrderResult.BusinessInfo.BusinessAddress.City = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSADDRESS_CITY];
			extractMerchantOrderResult.BusinessInfo.BusinessAddress.PostalCode = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSADDRESS_POSTALCODE];
			extractMerchantOrderResult.BusinessInfo.BusinessAddress.CountrySubDivisionCode = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSADDRESS_COUNTRYSUBDIVISIONCODE];
			
			extractMerchantOrderResult.BusinessInfo.BusinessPhone = new TelephoneNumber();
			extractMerchantOrderResult.BusinessInfo.BusinessPhone.CountryCode = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSPHONE_COUNTRYCODE];
			extractMerchantOrderResult.BusinessInfo.BusinessPhone.AreaCode = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSPHONE_AREACODE];
			extractMerchantOrderResult.BusinessInfo.BusinessPhone.ExchangeCode = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSPHONE_EXCHANGECODE];
			extractMerchantOrderResult.BusinessInfo.BusinessPhone.Extension = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSPHONE_EXTENSION];
			extractMerchantOrderResult.BusinessInfo.BusinessPhone.FreeFormNumber = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSPHONE_FREEFORMNUMBER];
			
			extractMerchantOrderResult.BusinessInfo.BusinessEmail = new EmailAddress();
			extractMerchantOrderResult.BusinessInfo.BusinessEmail.Address = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSEMAIL_ADDRESS];
			
			extractMerchantOrderResult.BusinessInfo.BusinessWebSite = new WebSiteAddress();
			extractMerchantOrderResult.BusinessInfo.BusinessWebSite.URI = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSWEBSITE_URI];

			extractMerchantOrderResult.BusinessInfo.IndustryName = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_INDUSTRYNAME];
			extractMerchantOrderResult.BusinessInfo.OwnershipType = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_OWNERSHIPTYPE];

			extractMerchantOrderResult.BusinessInfo.BusinessOwner = new List<BusinessOwner>();
			// Only one owner is built. Because the extractor keeps only the first XPath match, a
			// response with several owners yields the first owner's fields.
			var businessOwner = new BusinessOwner();	// for now, we need only 1 business owner element.
			
			businessOwner.FirstName = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_FIRSTNAME];
			businessOwner.MiddleName = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_MIDDLENAME];
			businessOwner.LastName = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_LASTNAME];
			
			businessOwner.OwnerAddress = new PhysicalAddress();
			businessOwner.OwnerAddress.Line1 = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_OWNERADDRESS_LINE1];
			businessOwner.OwnerAddress.Line2 = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_OWNERADDRESS_LINE2];
			businessOwner.OwnerAddress.City = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_OWNERADDRESS_CITY];
			businessOwner.OwnerAddress.PostalCode = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_OWNERADDRESS_POSTALCODE];
			businessOwner.OwnerAddress.CountrySubDivisionCode = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_OWNERADDRESS_COUNTRYSUBDIVISIONCODE];

			businessOwner.SSN = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_SSN];
			businessOwner.DOB = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_BUSINESSINFO_BUSINESSOWNER_DOB];
			
			extractMerchantOrderResult.BusinessInfo.BusinessOwner.Add(businessOwner);

			extractMerchantOrderResult.DepositAccount = new DepositAccount();
			extractMerchantOrderResult.DepositAccount.AccountNumber = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_DEPOSITACCOUNT_ACCOUNTNUMBER];
			extractMerchantOrderResult.DepositAccount.RoutingNumber = responseElementsAndValues[RESPONSENODE_MERCHANT_ORDER_DEPOSITACCOUNT_ROUTINGNUMBER];

			return extractMerchantOrderResult;
		}

		/// <summary>
		/// Extract and returns MasterAccount
		/// </summary>
		/// <returns>Extracted MasterAccount object</returns>
		private MasterAccount ExtractMasterAccount(string response)
		{
			var extractMasterAccountResult = new MasterAccount();
			NameValueCollection responseElementsAndValues = new NameValueCollection();
			responseElementsAndValues.Add(RESPONSENODE_MASTER_ACCOUNT_ID, "");
			responseElementsAndValues.Add(RESPONSENODE_MASTER_ACCOUNT_CREDITCARD_SERVICE_TYPE, "");
			responseElementsAndValues.Add(RESPONSENODE_MASTER_ACCOUNT_CREDITCARD_ACCOUNT_NUMBER, "");
			responseElementsAndValues.Add(RESPONSENODE_MASTER_ACCOUNT_CREDITCARD_STATUS, "");
			responseElementsAndValues.Add(RESPONSENODE_MASTER_ACCOUNT_CHECK_SERVICE_TYPE, "");
			responseElementsAndValues.Add(RESPONSENODE_MASTER_ACCOUNT_CHECK_ACCOUNT_NUMBER, "");
			responseElementsAndValues.Add(RESPONSENODE_MASTER_ACCOUNT_CHECK_STATUS, "");
			responseElementsAndValues.Add(RESPONSENODE_MASTER_ACCOUNT_IPN_SERVICE_TYPE, "");
			responseElementsAndValues.Add(RESPONSENODE_MASTER_ACCOUNT_IPN_ACCOUNT_NUMBER, "");
			responseElementsAndValues.Add(RESPONSENODE_MASTER_ACCOUNT_IPN_STATUS, "");

			ExtractResponse(response, responseElementsAndValues);

			extractMasterAccountResult.Id = responseElementsAndValues[RESPONSENODE_MASTER_ACCOUNT_ID];

			// All three sub-accounts are always added, even when the response lacks them. Their
			// ServiceType comes from fixed enum values, and missing status text maps to CANCELLED.
			extractMasterAccountResult.SubscriptionService = new List<SubAccount>();
			
			var creditCardAccount = new SubAccount();
			creditCardAccount.ServiceType = ServiceTypeEnum.CreditCard;
			creditCardAccount.AccountNumber = responseElementsAndValues[RESPONSENODE_MASTER_ACCOUNT_CREDITCARD_ACCOUNT_NUMBER];
			creditCardAccount.Status = GetSubscriptionAccountStatusEnumFromString(responseElementsAndValues[RESPONSENODE_MASTER_ACCOUNT_CREDITCARD_STATUS]);
			extractMasterAccountResult.SubscriptionService.Add(creditCardAccount);
			
			var checkAccount = new SubAccount();
			checkAccount.ServiceType = ServiceTypeEnum.Check;
			checkAccount.AccountNumber = responseElementsAndValues[RESPONSENODE_MASTER_ACCOUNT_CHECK_ACCOUNT_NUMBER];
			checkAccount.Status = GetSubscriptionAccountStatusEnumFromString(responseElementsAndValues[RESPONSENODE_MASTER_ACCOUNT_CHECK_STATUS]);
			extractMasterAccountResult.SubscriptionService.Add(checkAccount);
			
			var ipnAccount = new SubAccount();
			ipnAccount.ServiceType = ServiceTypeEnum.IPN;
			ipnAccount.AccountNumber = responseElementsAndValues[RESPONSENODE_MASTER_ACCOUNT_IPN_ACCOUNT_NUMBER];
			ipnAccount.Status = GetSubscriptionAccountStatusEnumFromString(responseElementsAndValues[RESPONSENODE_MASTER_ACCOUNT_IPN_STATUS]);
			extractMasterAccountResult.SubscriptionService.Add(ipnAccount);
			
			return extractMasterAccountResult;
		}
		
		/// <summary>
		/// Extract and return AutoLogin string
		/// </summary>
		/// <returns>Extracted autoLogin string</returns>
		private string ExtractAutoLogin(string response)
		{
			// The result comes from the lookup below. If no value element is present, it is the
			// seeded "".
			string extractAutoLoginResult = new string("".ToCharArray());
			NameValueCollection responseElementsAndValues = new NameValueCollection();
			responseElementsAndValues.Add(RESPONSENODE_AUTOLOGIN, "");

			ExtractAutoLoginResponse(response, responseElementsAndValues);

			extractAutoLoginResult = responseElementsAndValues[RESPONSENODE_AUTOLOGIN];
			
			return extractAutoLoginResult;
		}

		/// <summary>
		/// Gets and returns MerchantOrderStatus enum from injected string
		/// Return default enum value of closed
		/// </summary>
		/// <returns>MerchantOrderStatus enum</returns>
		private DecisionEnum GetMerchantOrderStatusEnumFromString(string merchantOrderStatus)
		{
			// Matching is case-sensitive, and any unknown or empty status maps to closed.
			switch (merchantOrderStatus)
			{
				case "Approved":
					return DecisionEnum.Approved;
				case "Boarded":
					return DecisionEnum.Boarded;
				case "Closed":
					return DecisionEnum.Closed;
				case "Complete":
					return DecisionEnum.Complete;
				case "Created":
					return DecisionEnum.Created;
				case "Declined":
					return DecisionEnum.Declined;
				case "Error":
					return DecisionEnum.Error;
				case "InReview":
					return DecisionEnum.InReview;
				case "Processing":
					return DecisionEnum.Processing;
				case "Withdrawn":
					return DecisionEnum.Withdrawn;
				default:
					return DecisionEnum.Closed;
			}
		}
		
		/// <summary>
		/// Gets and returns MerchantOrderAttachUserType enum from injected string
		/// Return default enum value of NEW
		/// </summary>
		/// <returns>MerchantOrderAttachUserType enum</returns>
		private AttachUserType GetMerchantOrderAttachUserTypeEnumFromString(string merchantOrderAttachUserType)
		{
			// Matching is case-sensitive, and any unknown or empty value maps to NEW.
			switch (merchantOrderAttachUserType)
			{
				case "New":
					return AttachUserType.New;
				case "Upgrador":
					return AttachUserType.Upgrador;
				default:
					return AttachUserType.New;
			}
		}

		/// <summary>
		/// Gets and returns SubscriptionAccountStatus enum from injected string
		/// Return default enum value of cancelled
		/// </summary>
		/// <returns>SubscriptionAccountStatus enum</returns>
		private SubscriptionAccountStatusEnum GetSubscriptionAccountStatusEnumFromString(string subscriptionAccountStatus)
		{
			// Only exact upper-case values match; anything else, including "", maps to CANCELLED.
			switch (subscriptionAccountStatus)
			{
				case "CANCELLED":
					return SubscriptionAccountStatusEnum.CANCELLED;
				case "DENIED":
					return SubscriptionAccountStatusEnum.DENIED;
				case "INITIAL":
					return SubscriptionAccountStatusEnum.INITIAL;
				case "INTRANSITION":
					return SubscriptionAccountStatusEnum.INTRANSITION;
				case "PENDING":
					return SubscriptionAccountStatusEnum.PENDING;
				case "SUBSCRIBED":
					return SubscriptionAccountStatusEnum.SUBSCRIBED;
				case "SUSPENDED":
					return SubscriptionAccountStatusEnum.SUSPENDED;
				default:
					return SubscriptionAccountStatusEnum.CANCELLED;
			}
		}
		
		/// <summary>
		/// Extract and set result from response xml based on injected name-value collection
		/// </summary>
		/// <returns>True, if succeeded</returns>
		private bool ExtractResponse(string response, NameValueCollection responseElementsAndValues)
		{
			// Fills each key's value with the text of the first node its XPath selects in the psd
			// namespace. Keys with no match keep their seeded value.
			bool ret = true;
			XmlDocument xmlDoc = new XmlDocument();
			// With no resolver, external DTDs and entities are not fetched while loading.
			// Malformed XML still throws XmlException out of this method.
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(new MemoryStream(Encoding.UTF8.GetBytes(response)));
			XPathNavigator nav = xmlDoc.CreateNavigator();
			XmlNamespaceManager namespaceMgr = new XmlNamespaceManager(nav.NameTable);
			namespaceMgr.AddNamespace(RESPONSENODE_NAMESPACE_NAME, RESPONSENODE_NAMESPACE_VALUE);

			foreach (string xpathExpression in responseElementsAndValues.AllKeys)
			{
				// Select runs outside the try, so an invalid XPath or unknown prefix throws out of
				// the method rather than returning false.
				var xpathExpressionIterator = nav.Select(xpathExpression, namespaceMgr);
				
				try
				{
					while (xpathExpressionIterator.MoveNext())
					{
						// The break keeps only the first match in document order.
						responseElementsAndValues.Set(xpathExpression, xpathExpressionIterator.Current.Value);
						break;
					}
				}
				catch (Exception)
				{
					// The first read failure stops the loop, leaving the remaining keys at their
					// seeded values.
					ret = false;
					break;
				}
			}
			
			return ret;
		}

		/// <summary>
		/// Extract and set result from PAAF-Service(AutoLogin/RecoverAutoLogin/Recommend) xml response based on injected name-value collection
		/// </summary>
		/// <returns>True, if succeeded</returns>
		private bool ExtractAutoLoginResponse(string response, NameValueCollection responseElementsAndValues)
		{
			// Same extraction as ExtractResponse, but only the ns2 PAAF prefix is registered.
			// Paths using psd would throw here.
			bool ret = true;
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(new MemoryStream(Encoding.UTF8.GetBytes(response)));
			XPathNavigator nav = xmlDoc.CreateNavigator();
			XmlNamespaceManager namespaceMgr = new XmlNamespaceManager(nav.NameTable);
			namespaceMgr.AddNamespace(RESPONSENODE_AUTOLOGIN_NAMESPACE_NAME, RESPONSENODE_AUTOLOGIN_NAMESPACE_VALUE);

			foreach (string xpathExpression in responseElementsAndValues.AllKeys)
			{
				var xpathExpressionIterator = nav.Select(xpathExpression, namespaceMgr);

				try
				{
					while (xpathExpressionIterator.MoveNext())
					{
						responseElementsAndValues.Set(xpathExpression, xpathExpressionIterator.Current.Value);
						break;
					}
				}
				catch (Exception)
				{
					ret = false;
					break;
				}
			}
			
			return ret;
		}
		
		/// <summary>
		/// Calls GetAutoLogin and returns the result.
		/// </summary>
		/// <returns>Autologin string, null if error</returns>		
        public override string GetAutoLogin(string realmId)
		{
			var queryParams = new NameValueCollection();

			queryParams.Add(QUERYPARAM_REALM_ID, realmId);
            // The email parameter carries the current user's id as returned by the identity
            // manager.
            queryParams.Add(QUERYPARAM_EMAIL_ADDRESS, QBIdentityManager.Instance.GetCurrentIAMUser());
					
			string serviceUrl = FEATURESBRIDGE.LookupSBSSettingsFor("PAAFService.GetAutoLoginURL") + ToQueryString(queryParams);
			string result = new string("".ToCharArray());

			try
			{
				result = _oauthWebReqProc.SendWebRequest(serviceUrl, "GET", "");
				// Extraction sits inside the try, so a malformed response returns null as well. A
				// response without a value element returns "".
				result = ExtractAutoLogin(result); // Extract autologin before returning.
			}
			catch (Exception exception)
			{
				TraceMessage.Error("Error occured at OnBoardingServiceAccessConsumer::GetAutoLogin() : " + exception.Message);
				return null;
			}

			return result;
		}

		
		/// <summary>
		/// Calls RecoverAutoLogin and returns the result.
		/// </summary>
		/// <returns>Autologin string, null if error</returns>		
        public override string RecoverAutoLogin(string realmId)
		{
			var queryParams = new NameValueCollection();

			queryParams.Add(QUERYPARAM_REALM_ID, realmId);
            queryParams.Add(QUERYPARAM_EMAIL_ADDRESS, QBIdentityManager.Instance.GetCurrentIAMUser());
					
			string serviceUrl = FEATURESBRIDGE.LookupSBSSettingsFor("PAAFService.RecoverAutoLoginURL") + ToQueryString(queryParams);
			string result = new string("".ToCharArray());

			try
			{
				result = _oauthWebReqProc.SendWebRequest(serviceUrl, "GET", "");
				// Same contract as GetAutoLogin, only against the recovery URL.
				result = ExtractAutoLogin(result); // Extract autologin before returning.
			}
			catch (Exception exception)
			{
				TraceMessage.Error("Error occured at OnBoardingServiceAccessConsumer::RecoverAutoLogin() : " + exception.Message);
				return null;
			}

			return result;
		}

		/// <summary>
		/// Extract and returns Recommend result outcome
		/// </summary>
		/// <returns>Extracted string</returns>
		private string ExtractRecommendResult(string response)
		{
			string extractRecommendResult = new string("".ToCharArray());
			NameValueCollection responseElementsAndValues = new NameValueCollection();
			responseElementsAndValues.Add(RESPONSENODE_RECOMMEND, "");

			// The success flag is ignored; a failed read leaves the seeded "".
			ExtractRecommendResponse(response, responseElementsAndValues);

			extractRecommendResult = responseElementsAndValues[RESPONSENODE_RECOMMEND];
			
			return extractRecommendResult;
		}
		
		/// <summary>
		/// Extract and set Recommend result xml response based on injected name-value collection
		/// </summary>
		/// <returns>True, if succeeded</returns>
		private bool ExtractRecommendResponse(string response, NameValueCollection responseElementsAndValues)
		{
			// Identical to ExtractAutoLoginResponse except for the namespace constants. Both
			// currently hold the same prefix and URI.
			bool ret = true;
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(new MemoryStream(Encoding.UTF8.GetBytes(response)));
			XPathNavigator nav = xmlDoc.CreateNavigator();
			XmlNamespaceManager namespaceMgr = new XmlNamespaceManager(nav.NameTable);
			namespaceMgr.AddNamespace(RESPONSENODE_RECOMMEND_NAMESPACE_NAME, RESPONSENODE_RECOMMEND_NAMESPACE_VALUE);

			foreach (string xpathExpression in responseElementsAndValues.AllKeys)
			{
				var xpathExpressionIterator = nav.Select(xpathExpression, namespaceMgr);

				try
				{
					while (xpathExpressionIterator.MoveNext())
					{
						responseElementsAndValues.Set(xpathExpression, xpathExpressionIterator.Current.Value);
						break;
					}
				}
				catch (Exception)
				{
					ret = false;
					break;
				}
			}
			
			return ret;
		}
		
		/// <summary>
		/// Calls Recommend and returns the result.
		/// </summary>
		/// <returns>true, on success, else false</returns>		
		public override bool Recommend(string realmId, string emailId)
		{
			bool ret = false;

			var queryParams = new NameValueCollection();
			// featureName=UpgradePath is always sent first. realmId and emailAddress are omitted
			// entirely when null or empty, rather than sent blank.
			queryParams.Add(RECOMMENDFEATURENAME, RECOMMENDFEATURENAMEVALUE);

			if (!string.IsNullOrEmpty(realmId))
			{
				queryParams.Add(QUERYPARAM_REALM_ID, realmId);
			}

			if (!string.IsNullOrEmpty(emailId))
			{
				queryParams.Add(QUERYPARAM_EMAIL_ADDRESS, emailId);
			}
					
			string serviceUrl = FEATURESBRIDGE.LookupSBSSettingsFor("PAAFService.RecommendPAAFServiceURL") + ToQueryString(queryParams);
			string result = new string("".ToCharArray());

			try
			{
				result = _oauthWebReqProc.SendWebRequest(serviceUrl, "GET", "");
				result = ExtractRecommendResult(result); // Extract Recommend result outcome before returning.
				
				// The comparison is case-insensitive: "True" and "TRUE" both count. Any other
				// text, an empty value or a failed call leaves the result false.
				if (!string.IsNullOrEmpty(result) && string.Compare(result.ToLower(), TRUEFLAG) == 0)
				{
					ret = true;
				}
			}
			catch (Exception exception)
			{
				TraceMessage.Error("Error occured at OnBoardingServiceAccessConsumer::Recommend() : " + exception.Message);
			}

			return ret;
		}
	}
}
