/*
 * Wraps one EISProxyCaller behind a lazily created shared instance and turns the service's
 * account, billing-profile, quote and order replies into EISCustomer and EISQuoteData objects for
 * callers. Callers set the user with SetAuthID first, then optionally the account number, OAuth
 * credentials and CACI values, which are pushed onto the proxy or kept beside it.
 * GetCustomerDetails looks up the user's accounts, picks one (the only account, or the one whose
 * number equals the stored CAN) and copies its business and primary-contact data into EISCust.
 * GetBillingProfile builds on that cached customer by appending billing profiles, while quote and
 * order calls pass through the proxy. Usage events go to a native tracking export alongside trace
 * messages.
 */
using System;
using System.ServiceModel;
using ManagedCommon.Utils.Tracing;
using System.Runtime.InteropServices;

namespace EISIntegration
{
    /// <summary>
    /// Data Object access for EIS end of the Extenral Services Interface (ESI) with presentation layer
    /// </summary>
    public class EISData
    {
        #region Private member variables
        /// <summary>
        /// Every service call goes through this proxy; SetAuthID replaces it when the user changes,
        /// so anything set on the old instance does not carry over.
        /// </summary>
        private EISProxyCaller ProxyCaller;
        #endregion //Private member varaiables

        #region Static memeber varaibles
        /// <summary>
        /// Shared instance handed out by GetEISDataInstance; created on first request and reused
        /// afterwards, so user, account and customer state is shared by all callers.
        /// </summary>
        private static EISData EISDataInstance;
        #endregion //Static Member variables

        #region Member varibales
        /// <summary>
        /// Customer built by GetCustomerDetails and extended by GetBillingProfile; SetAuthID sets
        /// it to null when the user changes.
        /// </summary>
        public EISCustomer EISCust;
        #endregion //Member variables

        #region Private members
        /// <summary>
        /// Store and Access Customer BillingProfile Information
        /// </summary>
        private EISCustBillingProfile EISBillingProfile;

        /// <summary>
        /// Store and access Quote Data 
        /// </summary>
        private EISIntegration.EISProduct.EISQuoteData EISQuoteData;
        #endregion // Private members

        #region Properties
        /// <summary>
        /// Holds the Auth Id information 
        /// </summary>
        private string AuthId
        {
            // Read with .Length by GetCustomerDetails and both secondary CACI methods, so
            // SetAuthID must have assigned it before those are called.
            get;
            set;
        }

        /// <summary>
        /// Hold the Customer Account Number 
        /// </summary>
        private string CAN
        {
            // Kept here as well as on the proxy because GetCustomerDetails and GetBillingProfile
            // compare account numbers against it when the user has more than one account.
            get;
            set;
        }
        #endregion //Properties


        #region Public methods

        /// <summary>
        /// Native export called through P/Invoke with the cdecl convention; the string goes across
        /// with the default DllImport marshalling and the method returns nothing, so tracking gives
        /// no result back to this class.
        /// </summary>
        [DllImport(@"FeaturesBridge.DLL", EntryPoint = "TrackEISLayerUsage", CallingConvention = CallingConvention.Cdecl)]
        public static extern void TrackEISLayerUsage(string eventData);

        /// <summary>
        /// Gets the Primary CACI Email id in masked format
        /// </summary>
        public string GetPrimaryCACIEmailID()
        {
            // Pure pass-through to the proxy; nothing in this class changes the returned value.
            return ProxyCaller.GetPrimaryCACIMaskedEmailID();
        }

        #endregion //Public methods

        #region Constructor
        /// <summary>
        /// Private Constructor to avoid unwanted creation
        /// </summary>
        private EISData()
        {
            // Fields start out null, so this test always passes here and each new instance begins
            // with its own proxy.
            if (ProxyCaller == null)
            {
                //Creat External Proxy caller object
                ProxyCaller = new EISProxyCaller();
            }
        }

        #endregion //Constructor

        #region Factory
        /// <summary>
        /// To create the single instance of the 
        /// </summary>
        public static EISData GetEISDataInstance()
        {
            TraceMessage.Info("BEGIN EISData.GetEISDataInstance");
            // Lazy creation: the first call builds the instance and every later call returns that
            // same object.
            if (EISDataInstance == null)
            {
                EISDataInstance = new EISData();
            }
            TraceMessage.Info("END EISData.GetEISDataInstance");
            return EISDataInstance;
        }

        #endregion //Factory

        #region Methods
        /// <summary>
        /// Sets the required auth id for subsequent overall data service call
        /// </summary>
        public void SetAuthID(string sAuthId)
        {
            TraceMessage.Info("BEGIN EISData.SetAuthID");
            // An empty proxy UserID means no user has been set yet, so the existing proxy is kept
            // and only the id is assigned.
            if (!String.IsNullOrEmpty(ProxyCaller.UserID))
            {
                // Same user again: returns early, keeping the current proxy, its credentials and
                // the cached EISCust.
                if (sAuthId.CompareTo(ProxyCaller.UserID) == 0)
                {
                    TraceMessage.Info("END EISData.SetAuthID");
                    return;
                }
                else
                {
                    // A different user gets a fresh proxy and loses the cached customer. OAuth
                    // values and the account number were given to the old proxy and are not copied
                    // here, so SetOAuth, SetOAuth2 and SetCustomerAccountNumber need to be called
                    // again after a user change; the CAN property of this class keeps its old
                    // value.
                    ProxyCaller = new EISProxyCaller();
                    this.EISCust = null;
                }
            }
            AuthId = sAuthId;
            ProxyCaller.UserID = this.AuthId;
            TraceMessage.Info("END EISData.SetAuthID");

        }

        /// <summary>
        /// Set the customer account number designated for  CAM payment user
        /// </summary>
        public void SetCustomerAccountNumber(string sCAN)
        {
            TraceMessage.Info("BEGIN EISData.SetCustomerAccountNumber");
            // Stored twice: the proxy gets it for its own calls, and this class keeps it to choose
            // among several accounts.
            CAN = sCAN;
            ProxyCaller.CAN = CAN;
            TraceMessage.Info("END EISData.SetCustomerAccountNumber");
        }

        /// <summary>
        /// Sets the OAuth Authorization information
        /// </summary>
        public void SetOAuth(String consumerKey,
                             String consumerSecret,
                             String oauthToken,
                             String oauthSecret)
        {
            TraceMessage.Info("BEGIN EISData.SetOAuth");
            // Credentials go only onto the current proxy, so call this after SetAuthID, since a
            // user change replaces the proxy.
            ProxyCaller.SetOAuth(consumerKey, consumerSecret, oauthToken, oauthSecret);
            TraceMessage.Info("END EISData.SetOAuth");
        }

        /// <summary>
        /// Sets the OAuthV2 Authorization information
        /// </summary>
        public void SetOAuth2(String bearerToken)
        {
            TraceMessage.Info("BEGIN EISData.SetOAuth");
            ProxyCaller.SetOAuth2(bearerToken);
            TraceMessage.Info("END EISData.SetOAuth");
        }

        /// <summary>
        /// Gets the customer basic details
        /// </summary>
        public EISCustomer GetCustomerDetails()
        {
            TraceMessage.Info("BEGIN EISData.GetCustomerDetails");
            // No lookup is made for an empty AuthId; the method then returns null without touching
            // EISCust.
            if (AuthId.Length > 0)
            {
                var LookUpData = ProxyCaller.LookUpAccountByUser();
                // A null lookup is traced as a user with no account numbers and yields null; an
                // empty array falls through both branches below and also ends in null.
                if (LookUpData == null)
                {
                    EISData.TrackEISLayerUsage("EISData.GetCustomerDetails with no CANs under a Intuit userId");
                    TraceMessage.Info("END EISData.GetCustomerDetails");
                    return null; // most likely if user unsubscribed or if blocked at service(s) level
                }
                // With a single account CAN is not consulted. EISCust is replaced before the
                // contact scan, so if no contact is marked primary the method returns null while
                // EISCust holds a new, unfilled customer.
                if (LookUpData.Length == 1)
                {
                    EISData.TrackEISLayerUsage("EISData.GetCustomerDetails with single CAN per Intuit userId");
                    int j = 0;
                    EISCust = new EISCustomer();
                    for (int i = 0; i < LookUpData[j].customerContacts.Length; i++)
                    {
                        // The primary flag only decides whether the account is accepted;
                        // SetCustBusinessInfo chooses the contact to copy by matching contact ids
                        // instead.
                        if (LookUpData[j].customerContacts[i].primary == true)
                        {
                            //Set Business Account Information from XCOLT
                            SetCustBusinessInfo(LookUpData[j], EISCust);
                            TraceMessage.Info("END EISData.GetCustomerDetails");
                            return EISCust;
                        }
                    }
                }
                else if (LookUpData.Length > 1)
                {
                    // With several accounts a CAN is required; without SetCustomerAccountNumber,
                    // or with no account whose number matches, the method returns null. For
                    // example, with accounts "A" and "B" and CAN "B", only the second is examined
                    // and copied.
                    if (CAN != null)
                    {
                        EISData.TrackEISLayerUsage("EISData.GetCustomerDetails with multiple CANs under a Intuit userId");
                        for (int k = 0; k < LookUpData.Length; k++)
                        {
                            if (LookUpData[k].customerAccountNumber == CAN)
                            {
                                EISCust = new EISCustomer();
                                for (int i = 0; i < LookUpData[k].customerContacts.Length; i++)
                                {
                                    if (LookUpData[k].customerContacts[i].primary == true)
                                    {
                                        //Set Business Account Information from XCOLT
                                        SetCustBusinessInfo(LookUpData[k], EISCust);
                                        TraceMessage.Info("END EISData.GetCustomerDetails");
                                        return EISCust;
                                    }
                                }
                            }
                        }
                    }

                }
                // Reached when no account qualified; EISCust may still have been replaced by an
                // unfilled customer above.
                TraceMessage.Info("END EISData.GetCustomerDetails");
                return null; 
            }
            TraceMessage.Info("END EISData.GetCustomerDetails");
            return null;
        }


        /// <summary>
        /// Used only by the two secondary CACI methods; SetCACIInfo must run first for them to send
        /// the caller's values.
        /// </summary>
        private string m_licenseNumber = "";
        private string m_realmId = "";
        public void SetCACIInfo(string licenceKey, string realmId)
        {
            m_licenseNumber = licenceKey;
            m_realmId = realmId;
        }

        public CACIREQUESTSTATE SecondaryCACIValidate()
        {
            TraceMessage.Info("BEGIN EISData.GetCustomerDetails");
            // An empty AuthId makes the method return NO_PRIMARY without calling the service.
            if (AuthId.Length > 0)
            {
                // This path returns the proxy's answer directly, so the END trace below is written
                // only on the NO_PRIMARY path.
                return ProxyCaller.SecondaryCACIValidate(m_licenseNumber, m_realmId);
            }
            TraceMessage.Info("END EISData.GetCustomerDetails");
            return CACIREQUESTSTATE.NO_PRIMARY;
        }
        public CACIREQUESTSTATE SecondaryCACICreateRequest()
        {
            TraceMessage.Info("BEGIN EISData.GetCustomerDetails");
            // NO_PRIMARY is the default and is kept when AuthId is empty; otherwise the proxy's
            // result replaces it.
            CACIREQUESTSTATE state = CACIREQUESTSTATE.NO_PRIMARY;

            if (AuthId.Length > 0)
            {
                state = ProxyCaller.SecondaryCACICreateRequest(m_licenseNumber, m_realmId);
            }

            TraceMessage.Info("END EISData.GetCustomerDetails");
            return state;
        }

        /// <summary>
        /// Set or Get the basic customer business information (Bill-To and Ship-To address information)
        /// </summary>
        private void SetCustBusinessInfo(EISIntegration.AccountInterfaceServiceRef.CustomerAccount CustAcct, EISCustomer Cust)
        {
            // Fills Cust in place from the chosen account; the top-level fields are copied
            // unconditionally, so businessCustomerAccount must be present.
            EISData.TrackEISLayerUsage("EISData.SetCustBusinessInfo called from ESI Pre-population");
            Cust.BusinessInfo.CAN = CustAcct.customerAccountNumber;
            Cust.BusinessInfo.CACI = CustAcct.primaryCustomerAccountContactId;
            Cust.BusinessInfo.BusinessName = CustAcct.businessCustomerAccount.businessName;
            Cust.BusinessInfo.MainPhoneNumber = CustAcct.businessCustomerAccount.mainPhonenumber;
            Cust.BusinessInfo.MainFaxNumber = CustAcct.businessCustomerAccount.mainFaxNumber;

            // Each address block is copied only when present; a missing block is tracked and
            // traced as an error, and that address in Cust is left as it was.
            if (CustAcct.businessCustomerAccount.billToAddress != null)
            {
                Cust.BusinessInfo.BillingAddress.Address1 = CustAcct.businessCustomerAccount.billToAddress.address1;
                Cust.BusinessInfo.BillingAddress.Address2 = CustAcct.businessCustomerAccount.billToAddress.address2;
                Cust.BusinessInfo.BillingAddress.City = CustAcct.businessCustomerAccount.billToAddress.city;
                Cust.BusinessInfo.BillingAddress.County = CustAcct.businessCustomerAccount.billToAddress.county;
                Cust.BusinessInfo.BillingAddress.Country = CustAcct.businessCustomerAccount.billToAddress.country;
                Cust.BusinessInfo.BillingAddress.PostalCode = CustAcct.businessCustomerAccount.billToAddress.postalCode;
                Cust.BusinessInfo.BillingAddress.StateOrProvince = CustAcct.businessCustomerAccount.billToAddress.stateOrProvince;
            } 
            else 
            {
                EISData.TrackEISLayerUsage("EISData.SetCustBusinessInfo - billToAddress missing for a Intuit userId");
                TraceMessage.Error("EISData.SetCustBusinessInfo - billToAddress information is not available for this userId!");
            }

            if (CustAcct.businessCustomerAccount.shipToAddress != null)
            {
                Cust.BusinessInfo.ShippingAddress.Address1 = CustAcct.businessCustomerAccount.shipToAddress.address1;
                Cust.BusinessInfo.ShippingAddress.Address2 = CustAcct.businessCustomerAccount.shipToAddress.address2;
                Cust.BusinessInfo.ShippingAddress.City = CustAcct.businessCustomerAccount.shipToAddress.city;
                Cust.BusinessInfo.ShippingAddress.County = CustAcct.businessCustomerAccount.shipToAddress.county;
                Cust.BusinessInfo.ShippingAddress.Country = CustAcct.businessCustomerAccount.shipToAddress.country;
                Cust.BusinessInfo.ShippingAddress.PostalCode = CustAcct.businessCustomerAccount.shipToAddress.postalCode;
                Cust.BusinessInfo.ShippingAddress.StateOrProvince = CustAcct.businessCustomerAccount.shipToAddress.stateOrProvince;
            }
            else
            {
                EISData.TrackEISLayerUsage("EISData.SetCustBusinessInfo - shipToAddress missing for a Intuit userId");
                TraceMessage.Error("EISData.SetCustBusinessInfo - shipToAddress information is not available for this userId!");
            }

            if (CustAcct.businessCustomerAccount.primaryAddress != null)
            {
                Cust.BusinessInfo.PrimaryAddress.Address1 = CustAcct.businessCustomerAccount.primaryAddress.address1;
                Cust.BusinessInfo.PrimaryAddress.Address2 = CustAcct.businessCustomerAccount.primaryAddress.address2;
                Cust.BusinessInfo.PrimaryAddress.City = CustAcct.businessCustomerAccount.primaryAddress.city;
                Cust.BusinessInfo.PrimaryAddress.County = CustAcct.businessCustomerAccount.primaryAddress.county;
                Cust.BusinessInfo.PrimaryAddress.Country = CustAcct.businessCustomerAccount.primaryAddress.country;
                Cust.BusinessInfo.PrimaryAddress.PostalCode = CustAcct.businessCustomerAccount.primaryAddress.postalCode;
                Cust.BusinessInfo.PrimaryAddress.StateOrProvince = CustAcct.businessCustomerAccount.primaryAddress.stateOrProvince;
            }
            else
            {
                EISData.TrackEISLayerUsage("EISData.SetCustBusinessInfo - primaryAddress missing for a Intuit userId");
                TraceMessage.Error("EISData.SetCustBusinessInfo - primaryAddress is not available for this userId!");
            }
            // Copies the first contact whose id equals the account's primary contact id, then
            // stops; with no match the contact fields of Cust stay unset.
            for (int i = 0; i < CustAcct.customerContacts.Length; i++)
            {
                if (CustAcct.customerContacts[i].customerAccountContactId.CompareTo(CustAcct.primaryCustomerAccountContactId) == 0)
                {
                    Cust.CustAccount.FirstName = CustAcct.customerContacts[i].firstName;
                    // The source holds only a middle initial, so MiddleName receives that initial.
                    Cust.CustAccount.MiddleName = CustAcct.customerContacts[i].middleInitial;
                    Cust.CustAccount.LastName = CustAcct.customerContacts[i].lastName;
                    Cust.CustAccount.HomeNumber = CustAcct.customerContacts[i].homeNumber;
                    Cust.CustAccount.WorkNumber = CustAcct.customerContacts[i].workNumber;
                    Cust.CustAccount.AlternateNumber = CustAcct.customerContacts[i].alternateNumber;
                    Cust.CustAccount.FaxNumber = CustAcct.customerContacts[i].faxNumber;
                    Cust.CustAccount.MobileNumber = CustAcct.customerContacts[i].mobileNumber;
                    Cust.CustAccount.PrimaryEmailAddress = CustAcct.customerContacts[i].primaryEmailAddress;
                    Cust.CustAccount.SecondaryEmailAddress = CustAcct.customerContacts[i].alternateEmailAddress;
                    break;
                }
            }
        }

        /// <summary>
        /// Set or Get the Billing Profile for the customer
        /// </summary>
        public EISCustomer GetBillingProfile()
        {
            TraceMessage.Info("BEGIN EISData.GetBillingProfile");
            // Run for its side effects: it refreshes EISCust, whose BillingProfileList receives
            // the profiles below; its return value is not checked.
            GetCustomerDetails();//We should have customer details when we execute this method in order to get billing profile Ids.
            // Account list read from the proxy after the lookup above; an empty list makes the
            // method return null.
            EISIntegration.AccountInterfaceServiceRef.CustomerAccount[] CustAcctCol = ProxyCaller.CustAcctColl;
            if (CustAcctCol.Length > 0)
            {
                // The account GetCustomerDetails chose by CAN (the first one when none matches, as with a
                // single account) gives the product account for the billing profile lookup.
                int GroupHostId = Math.Max(0, Array.FindIndex(CustAcctCol, a => a.customerAccountNumber == CAN));

                // The chosen account's productAccount is the key for the billing profile request.
                EISIntegration.CommerceInterfaceServiceRef.BillingProfile[] BillingProfileObj = ProxyCaller.LookUpBillingProfile(CustAcctCol[GroupHostId].productAccount);

                // Profiles without a payment method are skipped; for example, three profiles where
                // the second has none add two entries to the list.
                for (int i = 0; i < BillingProfileObj.Length; i++)
                {
                    // A new object per iteration keeps list entries distinct; the field ends up
                    // referring to the last one created, even if it was skipped.
                    EISBillingProfile = new EISCustBillingProfile();
                    if (BillingProfileObj[i].paymentMethod != null)
                    {
                        SetBillingProfileObject(ref EISBillingProfile, ref BillingProfileObj[i]);
                        
                        // Appends to the customer cached by GetCustomerDetails, so EISCust must be
                        // non-null at this point.
                        EISCust.BillingProfileList.Add(EISBillingProfile);
                    }
                }
                TraceMessage.Info("END EISData.GetBillingProfile");
                return EISCust;
            }
            TraceMessage.Info("END EISData.GetBillingProfile");
            return null;
        }
        /// <summary>
        /// Set Billing Profile Object
        /// </summary>
        private void SetBillingProfileObject(ref EISCustBillingProfile objBillingProfile, ref EISIntegration.CommerceInterfaceServiceRef.BillingProfile ProxyBillingProfile)
        {
            // Expects address, contact and paymentMethod.creditCardInfo to be present;
            // GetBillingProfile checks only paymentMethod before calling.
            objBillingProfile.BillingProfileId = ProxyBillingProfile.id;
            //Address fields
            objBillingProfile.Address.Address1 = ProxyBillingProfile.address.address1;
            objBillingProfile.Address.Address2 = ProxyBillingProfile.address.address2;
            objBillingProfile.Address.City = ProxyBillingProfile.address.city;
            objBillingProfile.Address.County = ProxyBillingProfile.address.county;
            objBillingProfile.Address.Country = ProxyBillingProfile.address.country;
            objBillingProfile.Address.StateOrProvince = ProxyBillingProfile.address.stateOrProvince;
            objBillingProfile.Address.PostalCode = ProxyBillingProfile.address.postalCode;
            //Customer Contact info
            objBillingProfile.CustContactInfo.CACI = ProxyBillingProfile.contact.customerAccountContactId;
            // Flags such as Primary and StatusSpecified are copied as given, with no defaulting.
            objBillingProfile.CustContactInfo.Primary = ProxyBillingProfile.contact.primary;
            objBillingProfile.CustContactInfo.Roles = ProxyBillingProfile.contact.roles;
            objBillingProfile.CustContactInfo.FirstName = ProxyBillingProfile.contact.firstName;
            objBillingProfile.CustContactInfo.MiddleName = ProxyBillingProfile.contact.middleInitial;
            objBillingProfile.CustContactInfo.LastName = ProxyBillingProfile.contact.lastName;
            objBillingProfile.CustContactInfo.MobileNumber = ProxyBillingProfile.contact.mobileNumber;
            objBillingProfile.CustContactInfo.HomeNumber = ProxyBillingProfile.contact.homeNumber;
            objBillingProfile.CustContactInfo.WorkNumber = ProxyBillingProfile.contact.workNumber;
            objBillingProfile.CustContactInfo.FaxNumber = ProxyBillingProfile.contact.faxNumber;
            objBillingProfile.CustContactInfo.AlternateNumber = ProxyBillingProfile.contact.alternateNumber;
            objBillingProfile.CustContactInfo.PrimaryEmailAddress = ProxyBillingProfile.contact.primaryEmailAddress;
            objBillingProfile.CustContactInfo.SecondaryEmailAddress = ProxyBillingProfile.contact.alternateEmailAddress;
            objBillingProfile.CustContactInfo.StatusSpecified = ProxyBillingProfile.contact.statusSpecified;
            //Credi Card info
            objBillingProfile.CreditCardInfo.AccountName = ProxyBillingProfile.paymentMethod.creditCardInfo.accountName;
            objBillingProfile.CreditCardInfo.AccountNumber = ProxyBillingProfile.paymentMethod.creditCardInfo.accountNumber;
            // Enum cast by underlying numeric value, so both account type enums must keep matching
            // numbers for the same card type.
            objBillingProfile.CreditCardInfo.AccountType = (EISCreditCardInfo.CreditCardAccountType)ProxyBillingProfile.paymentMethod.creditCardInfo.accountType;
            objBillingProfile.CreditCardInfo.ExpirationMonth = ProxyBillingProfile.paymentMethod.creditCardInfo.expirationMonth;
            objBillingProfile.CreditCardInfo.ExpirationYear = ProxyBillingProfile.paymentMethod.creditCardInfo.expirationYear;
            objBillingProfile.CreditCardInfo.CID = ProxyBillingProfile.paymentMethod.creditCardInfo.cid;
            // Copied so callers can tell whether AccountType was actually supplied or is just the
            // enum's default.
            objBillingProfile.CreditCardInfo.AccountTypeSpecified = ProxyBillingProfile.paymentMethod.creditCardInfo.accountTypeSpecified;
        }

        /// <summary>
        /// Get Quote Information for addition products
        /// </summary>
        public EISIntegration.EISProduct.EISQuoteData GetQuoteForProduct(EISIntegration.EISProduct.EISQuoteRequest QuoteRequest)
        {
            TraceMessage.Info("BEGIN EISData.GetQuoteForProduct");
            EISData.TrackEISLayerUsage("EISData.GetQuoteForProduct called.");
           
            // The request is passed to the proxy unchanged; this class adds no checks or defaults
            // to it.
            EISIntegration.CommerceInterfaceServiceRef.Order OrderInfo = ProxyCaller.GetQuoteForItemsByRealm(QuoteRequest);

            // A new quote object replaces the cached field on every call.
            EISQuoteData = new EISIntegration.EISProduct.EISQuoteData();
            
            // Only the first order line item is read, so the order must contain at least one, and
            // figures for any further items are not reflected in the quote.
            EISQuoteData.NetPrice = OrderInfo.orderLineItems[0].netPrice;
            EISQuoteData.TaxAmount = OrderInfo.orderLineItems[0].taxAmount;
            EISQuoteData.TaxRate = OrderInfo.orderLineItems[0].taxRate;
            EISQuoteData.TaxType = OrderInfo.orderLineItems[0].taxType;
            // Total comes from the line total and Discount from the line's total discount; neither
            // is recomputed here from NetPrice or TaxAmount.
            EISQuoteData.Total = OrderInfo.orderLineItems[0].lineTotal;
            EISQuoteData.Discount = OrderInfo.orderLineItems[0].lineItemTotalDiscount;
            TraceMessage.Info("END EISData.GetQuoteForProduct");

            return EISQuoteData;
        }

        public Boolean PlaceOrder(String CVV)
        {
            TraceMessage.Info("BEGIN EISData.PlaceOrder");
            EISData.TrackEISLayerUsage("EISData.PlaceOrder called.");

            // The CVV is handed to the proxy unchanged and its Boolean result is returned as is;
            // nothing here stores the value.
            Boolean bPlaceOrder = ProxyCaller.PlaceOrder(CVV);
            TraceMessage.Info("END EISData.PlaceOrder");

            return bPlaceOrder;
        }

        #endregion //Methods
    }
}
