/*
 * Connects the host application to an online check-ordering service: it registers a tile on the
 * home screen, opens a web app card, then collects billing and payment details in a native dialog,
 * tokenizes cards and posts the order. The constructor reads a local XML config and environment
 * base URLs and builds every service endpoint from one base URL. Execute either runs a native
 * legacy command or opens the app card, and AppCardProceed then parses the shopper session and
 * shows the billing dialog modally. The dialog's PlaceOrder, EditOrder and TryAgain callbacks
 * share state through the instance fields, and EditOrder sets _edit so that Execute reopens the
 * card in edit mode.
 */
using System;
using System.Linq;
using System.Text;
using ManagedCommon;
using System.Web.Script.Serialization;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
using HBServiceEngine;
using IMServices;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security.Principal;
using Microsoft.Win32;
using System.Web;
using ManagedCommon.QBEnvironment;

namespace IMServices
{
    public partial class IMServiceWrapper : BasicServiceImpl
    {
        /// <summary>
        /// View model for the current order. Execute creates it, AppCardProceed fills it, and the
        /// address handlers and PopulateOrderData read it.
        /// </summary>
        IMServicesDetailsViewModel _servicevm;
        /// <summary>
        /// Set by EditOrder while the dialogs are open. Execute's do/while reads it after
        /// ShowAppCard returns and reopens the card at the edit-order URL.
        /// </summary>
        bool _edit;
        /// <summary>
        /// Written only by the non-R3 branch of PlaceOrder. TryAgain reopens the billing dialog
        /// only while this is false.
        /// </summary>
        bool _orderSucceeded;

        /// <summary>
        /// Tracking id passed unchanged to the native TrackHomebase call for every order-check
        /// event.
        /// </summary>
        static int HOMEBASE_TRK_ID = 211;

        /// <summary>
        /// Subtype id registered in the tile metadata built by the constructor.
        /// </summary>
        string M_APPCHILD_ID_APPCENTER = "SecurePlusCheck";
        /// <summary>
        /// Filled from the fourth field of pipeSeparatedData in AppCardProceed. It goes into
        /// ship_to_email and is shown HTML-encoded on the confirmation page.
        /// </summary>
        string _email = "";
        /// <summary>
        /// Fifth field of pipeSeparatedData. The value "CHECK-11" picks the Secure Plus dialog
        /// title, and it is written into the confirmation page script.
        /// </summary>
        string pf_id = "";
        /// <summary>
        /// Shopper and session ids are parsed from itemRefNum in AppCardProceed and sent with
        /// tokenization and order posts. The non-R3 PlaceOrder branch clears them.
        /// </summary>
        string _shopperid = "";
        string _sessionId = "";
        bool _bShowInHomebase = true;
        /// <summary>
        /// Parsed from the third itemRefNum segment and put into the edit-order URL that Execute
        /// builds.
        /// </summary>
        string _imprintId = string.Empty;
        /// <summary>
        /// Native command run by ExecQBCommand for the legacy flow. The constructor sets a default
        /// and then tries the config's LegacyAction node.
        /// </summary>
        string _legacyCommand = string.Empty;
        /// <summary>
        /// True when the config root's UseLegacy attribute is "true" in any case. Execute then
        /// skips the app card entirely.
        /// </summary>
        bool _useLegacyFlow = false;

        /// <summary>
        /// Raw UI type from itemRefNum. The property below returns it uppercased, and the code
        /// compares it with "R3" ignoring case.
        /// </summary>
        string r3UIType = "OTHER";
        /// <summary>
        /// Backed by r3UiErrors. ShowBillingDialog turns on error display mode only for "SHOW",
        /// case-insensitive and trimmed.
        /// </summary>
        public string ShowR3UIErros
        {
            get { return r3UiErrors; }
            set { r3UiErrors = value; }
        }
        public string UIType
        {
            get
            {
                // ToUpper throws if the value was set to null, so AppCardProceed only assigns
                // parsed or literal strings.
                return r3UIType.ToUpper();
            }
            set
            {
                r3UIType = value;
            }
        }
        /// <summary>
        /// Defaults to "HIDE", so error display mode stays off unless itemRefNum carries a fifth
        /// segment.
        /// </summary>
        string r3UiErrors = "HIDE";

        /// <summary>
        /// Native command runner. ExecQBCommand treats a return of 0 as success and anything else
        /// as failure.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", EntryPoint = "StartWorksExecuteQBCommand")]
        public static extern int StartWorksExecuteQBCommand(string cmd);

        /// <summary>
        /// Native tracking entry point with cdecl calling convention, called only from
        /// TrackOrderChecksEvents.
        /// </summary>
        [DllImport("FeaturesBridge.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void TrackHomebase(int trkId, string eventString);

        //Service Url's
        string _orderChecksUrl=string.Empty;
        /// <summary>
        /// Endpoint fields stay empty unless the constructor reaches its enabled branch. They are
        /// filled from the defaults below, overridden by environment base URLs, and then combined
        /// with the relative paths.
        /// </summary>
        string _gwpost_url=string.Empty;
        string _confirmtrackUrl = string.Empty;
        string _appcardUrl = string.Empty;
        string _orderSummaryUrl = string.Empty;
        string _orderSubmitUrl = string.Empty;
        string _sdsa_fwd_url = string.Empty;
        string _sdsa_err_url = string.Empty;
        string _product_thumb_url = string.Empty;
        string _userTypeUrl = string.Empty;
        string _editOrderUrl = string.Empty;
        string _shippingTrackUrl = string.Empty;
        string _submitTrackUrl = string.Empty;
        
        /// <summary>
        /// Default absolute URLs are used as they are. The relative paths below are appended to
        /// _orderChecksUrl after any environment override is applied.
        /// </summary>
        string APPCARD_URL = "https://market.example/home21";
        string ORDERSUMMARY_URL = "/fsg/checkout/OrderSummaryHandler.ashx";
        string ORDERSUBMIT_URL = "/fsg/checkout/OrderSubmitHandler.ashx";
        string SDSAFWD_URL = "/fsg/checkout/xt_summary.ashx";
        string SDSAERR_URL = "/fsg/checkout/xt_summary.ashx";
        string IMAGE_URL = "/Landing/Image/Product_Thumb.png";
        string USERTYPE_URL = "/fsg/xt_FindCustomer.ashx";
        string EDITORDER_URL = "/customization/customizationlaunch.aspx";
        string SHIPPINGTRACK_URL = "/fsg/checkout/rubyordersummarysc.aspx";
        string SUBMITTRACK_URL = "/fsg/checkout/RubyOrderSubmitSC.aspx";
        string GWPOST_URL = "https://gwsoapost.market.example/token-post-adapter";
        string CONFIRMATIONTRACK_URL = "http://tracking.market.example/b/ss/market/1/H.20.3--NS/0\\"; 
        string ORDERCHECKS_PROD_URL = "https://market.example";

        #region Constructor

        /// <summary>
        /// Builds all configuration once, and every failure is logged rather than thrown. A missing
        /// or unreadable config keeps the defaults: shown on the home screen, not legacy. When
        /// Enable is "false", no metadata is registered and all endpoint fields stay empty.
        /// </summary>
        public IMServiceWrapper()
        {
            try
            {
                // The base class uses SERVICEID, and the same value goes into the metadata
                // registered below.
                this.SERVICEID = "IntuitMarket";
                string assemblyFolder = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                XmlDocument doc = new XmlDocument();
                try
                {
                    // The config is expected next to the executing assembly, not in the working
                    // directory.
                    string sConfigFilePath = assemblyFolder + "\\IMServicesConfig.xml";
                    doc.Load(sConfigFilePath);
                    // Reads attributes only from the root IMServices node. A missing root throws
                    // here and is caught below, leaving the defaults in place.
                    if (doc.SelectSingleNode("IMServices").Attributes.Count > 0)
                    {
                        XmlAttribute isEnabled = doc.SelectSingleNode("IMServices").Attributes["Enable"];
                        // Only the literal "false", in any case, hides the service. Any other
                        // value or a missing attribute keeps it shown.
                        if (isEnabled != null && isEnabled.Value.ToLower().Equals("false"))
                        {
                            _bShowInHomebase = false;
                        }

                        isEnabled = doc.SelectSingleNode("IMServices").Attributes["UseLegacy"];
                        if (isEnabled != null && isEnabled.Value.ToLower().Equals("true"))
                        {
                            _useLegacyFlow = true;
                        }
                    }                    
                }
                catch (Exception ex)
                {
                    // doc stays empty after a load failure, so every later SelectSingleNode on it
                    // returns null and the metadata block falls back to its defaults.
                    TraceMessage.Error("Error in selecting IMServices Node : " + ex.ToString());
                }

                // Everything below, including endpoint construction, runs only when the service is
                // shown.
                if (_bShowInHomebase)
                {
                    srvMetaData appdata = new srvMetaData();
                    appdata.serviceID = this.SERVICEID;
                    appdata.subTypeID = M_APPCHILD_ID_APPCENTER;
                    appdata.priority = APP_PRIORITY.APP_PRIORITY_7;
                    appdata.srvText4Image = "Order Checks";
                    appdata.srvTextunderImage = "Guaranteed to work with FenriVex";
                    appdata.srvIcon = "/HBUI;component/Resources/Images/IMServicesIcon.png"; // Order Checks Image"

                    // Default legacy command, set before the config lookup so that it survives a
                    // missing LegacyAction node.
                    _legacyCommand = "qbw:appcardbrowser?url=www.market.example/HOMEC&HideURL=y&unique=y&Height=220&Width=340&XOffset=10&YOffset=10";
                    try
                    {
                        // The four nodes are read in order inside one try. The first missing node
                        // throws, so earlier overrides are kept and later ones keep their
                        // defaults. For example, a missing Icon node keeps the Title and
                        // Description overrides but the default icon and legacy command.
                        appdata.srvText4Image = doc.SelectSingleNode("IMServices/Metadata/Title").InnerText;
                        appdata.srvTextunderImage = doc.SelectSingleNode("IMServices/Metadata/Description").InnerText;
                        appdata.srvIcon = doc.SelectSingleNode("IMServices/Metadata/Icon").InnerText;
                        _legacyCommand = doc.SelectSingleNode("IMServices/OrderChecks/LegacyAction").InnerText;
                    }
                    catch (Exception e)
                    {
                        TraceMessage.Error("Error in IMServiceWrapper during setting Metadata : " + e.ToString());
                    }

                    // The tile is always registered as not subscribed.
                    appdata.isSubscribed = false;
                    srvmetadatalist.Add(appdata);

                    // Start from the built-in absolute URLs, and let the environment values below
                    // replace them.
                    _gwpost_url = GWPOST_URL;
                    _confirmtrackUrl = CONFIRMATIONTRACK_URL;
                    _orderChecksUrl = ORDERCHECKS_PROD_URL;
                    _appcardUrl = APPCARD_URL;

                    try
                    {
                        // Each key overrides its field only when it returns a non-empty string. An
                        // exception here leaves the remaining fields at the values set above.
                        QBEnvironment fenrivexEnv = QBEnvironment.CreateQBEnvironment();
                        if (fenrivexEnv != null)
                        {
                            
                            string orderChecks = fenrivexEnv.ReadBaseURLForKey("OrderChecks");
                            if (!string.IsNullOrEmpty(orderChecks))
                            {
                                _orderChecksUrl = orderChecks;
                                // When an OrderChecks base is configured, the app card URL is
                                // rebuilt from it rather than kept at APPCARD_URL.
                                _appcardUrl = _orderChecksUrl + "/redirect/redirect.asp?src=home21";
                            }

                            // The tokenization endpoint can be overridden on its own, independent
                            // of the OrderChecks base.
                            string gwpost = fenrivexEnv.ReadBaseURLForKey("OrderChecks_Tokenization");
                            if (!string.IsNullOrEmpty(gwpost))
                            {
                                _gwpost_url = gwpost;
                            }

                            string confirmationTrackURL = fenrivexEnv.ReadBaseURLForKey("OrderChecks_CONFIRMATIONTRACK");
                            if (!string.IsNullOrEmpty(confirmationTrackURL))
                            {
                                _confirmtrackUrl = confirmationTrackURL;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        TraceMessage.Error("Error in IMServiceWrapper during setting Ordercheck details : " + e.ToString());
                    }

                    // Every service endpoint is the chosen base plus a fixed relative path, so
                    // changing the base moves all of them together. The forward and error redirect
                    // URLs share the same path.
                    _orderSummaryUrl = _orderChecksUrl + ORDERSUMMARY_URL;
                    _orderSubmitUrl = _orderChecksUrl + ORDERSUBMIT_URL;
                    _sdsa_fwd_url = _orderChecksUrl + SDSAFWD_URL;
                    _sdsa_err_url = _orderChecksUrl + SDSAERR_URL;
                    _product_thumb_url = _orderChecksUrl + IMAGE_URL;
                    _userTypeUrl = _orderChecksUrl + USERTYPE_URL;
                    _editOrderUrl = _orderChecksUrl + EDITORDER_URL;
                    _shippingTrackUrl = _orderChecksUrl + SHIPPINGTRACK_URL;
                    _submitTrackUrl = _orderChecksUrl + SUBMITTRACK_URL;                    
                }
                
            }
            catch (Exception e)
            {
                // The outer catch covers failures outside the inner tries, such as resolving the
                // assembly location. Fields not yet set stay empty.
                TraceMessage.Error("Error in IMServiceWrapper : " + e.ToString());
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Wraps the native call and returns true only when it returns 0. Any exception, such as a
        /// failed native load, is logged and yields false.
        /// </summary>
        public bool ExecQBCommand(string cmd)
        {
            bool iRet = false;
            try
            {
                if (0 == StartWorksExecuteQBCommand(cmd))
                {
                    iRet = true;
                }
                else
                {
                    iRet = false;
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("Error in ExecQBCommand : " + e.ToString());
            }
            return iRet;
        }

        #endregion

        #region IQBAppCardEvents
        /// <summary>
        /// In the legacy flow, and for existing users, runs the native legacy command. For new
        /// users it opens the app card and repeats while EditOrder set _edit during the card's
        /// modal lifetime. It always returns success.
        /// </summary>
        public override SERVICE_STATUS Execute(string subtypeid)
        {
            // Legacy mode creates no view models, so the billing callbacks must not run in this
            // mode.
            if (_useLegacyFlow)
            {
                TrackOrderChecksEvents("LegacyFlow");
                this.ExecQBCommand(_legacyCommand);
                return SERVICE_STATUS.SERVICE_STATUS_SUCCESS;
            }

            // Fresh billing and service view models on every Execute, so nothing carries over from
            // an earlier order. The user-type URL is handed to the service view model, which
            // exposes NewUser.
            _billingDetails = new BillingDetailsViewModel();
            _servicevm = new IMServicesDetailsViewModel(_billingDetails,_userTypeUrl);
            _servicevm.OrderSummaryUrl = _orderSummaryUrl;
            _servicevm.ConfirmationTrackUrl = _confirmtrackUrl;

            // NewUser comes from the view model just created, so it is decided before any card is
            // shown.
            if (_servicevm.NewUser)
            {
                do
                {
                    // First pass: open the regular card and reset and reload the stored card, bank
                    // and address details. Edit passes skip these steps so the entered data is
                    // kept.
                    if (!_edit)
                    {
                        TrackOrderChecksEvents("OneClickFlow"); 
                        //show the appcard
                        NewAppCard(_appcardUrl);

                        // Set Billing and Payment Details
                        _billingDetails.Reset();
                        _billingDetails.FillEISCreditCardDetails();
                        _billingDetails.FillBankAccountDetails();

                        // Update Address Model
                        _servicevm.UpdateAddress();
                    }
                    else
                    {
                        // Edit URL built from the imprint id and UI type captured by
                        // AppCardProceed. The uppercased UIType, for example "R3", is sent as is.
                        string editorderUrl = _editOrderUrl + "?ImprintID=" + this._imprintId + "&Step=1&brand=3&Action=rubyedit&UIType=" + this.UIType;
                        NewAppCard(editorderUrl);
                        
                    }

                    // Cleared before the modal show, so only an EditOrder call during this showing
                    // causes another pass.
                    _edit = false;
                    // Show it modal, so that Billing View can be shown after it is closed.
                    ShowAppCard("Order Checks");

                } while (_edit);
            }
            else
            {
                // Existing customer - use Legacy Flow
                TrackOrderChecksEvents("Existing User - LegacyFlow"); 
                this.ExecQBCommand(_legacyCommand);
            }

            return SERVICE_STATUS.SERVICE_STATUS_SUCCESS; 
        }

        /// <summary>
        /// Serializes the current order to JSON for the card. It returns null when there is no
        /// billing data, when population failed, or on any exception.
        /// </summary>
        public override string AppCardGetQBData(string itemRefNum)
        {
            try
            {
                OrderChecksDTO order;
                bool bProceed = true;
                // PopulateOrderData can return a null order with bProceed still true, so both are
                // checked.
                PopulateOrderData(out order, out bProceed);
                if (bProceed && order != null)
                {
                    var js = new JavaScriptSerializer();
                    return js.Serialize(order);
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("AppCardGetQBData failed - " + e.ToString());
            }
            return null;
        }

        /// <summary>
        /// Runs when the card proceeds to payment. It hides the card, parses session values and the
        /// bank account, configures the view models, and blocks in ShowBillingDialog until that
        /// dialog closes.
        /// </summary>
        public override bool AppCardProceed(string AppIdSubType, string itemRefNum, string pipeSeparatedData)
        {
            TrackOrderChecksEvents("ProceedToPayment");
            
            HideAppCard();

            // Detached again in ShowBillingDialog after the dialog closes.
            _billingDetails.ValidateCreditCard += new EventHandler<CreditCardEventArgs>(_billingDetails_ValidateCreditCard);

            char[] delimiters = new char[] { '|' };
            // Updatable values would be as sent by IMBroker
            // Values from shopper would be as shared by Intuitmarket - NewUser, SignatureCapture etc.

            string[] param;

            try
            {
                // Expects itemRefNum as colon-separated key:value segments joined by '|', read by
                // position and taking the text after the first colon. For example
                // "s:11|t:22|i:33|u:R3|e:SHOW" gives shopper 11, session 22, imprint 33, UI type
                // R3 and errors SHOW.
                string[] spiltItemRef = itemRefNum.Split('|');
                // A segment without a colon, or fewer than three segments, throws here. The catch
                // logs it, and fields not yet assigned keep their previous values.
                _shopperid = spiltItemRef[0].Split(':')[1];
                _sessionId = spiltItemRef[1].Split(':')[1];
                _imprintId = spiltItemRef[2].Split(':')[1];
                // With no fourth segment, UIType falls back to "OTHER". ShowR3UIErros has no
                // fallback and keeps its previous value.
                if (spiltItemRef.Length > 3)
                {
                    this.UIType = spiltItemRef[3].Split(':')[1];
                }
                else
                {
                    this.UIType = "OTHER";
                }
                if (spiltItemRef.Length > 4)
                {
                    this.ShowR3UIErros = spiltItemRef[4].Split(':')[1];
                }
            }
            catch(Exception e)
            {
                TraceMessage.Error("IMServices - Error in Getting ShopperId/SessionId/ImpringId - " + e.ToString());
            }

            string[] sessionItemRefNum = itemRefNum.Split(delimiters);
            param = pipeSeparatedData.Split(delimiters);

            // Fields are positional: account name, routing number, account number, email and
            // product id. With fewer than five fields no eCheck is added, and _email and pf_id
            // keep their previous values.
            if (param.Length >= 5)
            {
                ECheck echeck = new ECheck(param[0], //Account Name
                                            param[1], //Routing Number
                                            param[2]  //Account Number
                                            );
                _billingDetails.AddNewECheck(echeck);//Add the echeck to the collection
                _billingDetails.SelectedECheck = echeck;
                _email = param[3];
                pf_id = param[4];
            }

            // Any product id other than "CHECK-11", including the initial empty one, gets the
            // Basic title.
            if (pf_id.Equals("CHECK-11"))
            {
                _servicevm.Title = "Order Checks (Secure Plus)";
            }
            else
            {
                _servicevm.Title = "Order Checks (Basic)";
            }

            _servicevm.ImageSource = @"/HBUI;component/Resources/Images/IMServicesIcon.png";
            // Both eCheck and credit card are offered, with eCheck preselected.
            _billingDetails.SupportedPaymentType = PAYMENT_TYPE.PAYMENT_TYPE_ECHECK_CC;
            _billingDetails.PaymentType = PAYMENT_TYPE.PAYMENT_TYPE_ECHECK; // Default is ECheck

            // The billing dialog calls these three delegates to place, edit or retry the order.
            _billingDetails.MyPlaceOrder = new BillingDetailsViewModel.OnPlaceOrder(this.PlaceOrder);
            _billingDetails.MyEditOrder = new BillingDetailsViewModel.OnEditOrder(this.EditOrder);
            _billingDetails.MyTryAgain = new BillingDetailsViewModel.OnTryAgain(this.TryAgain);

            // Show the billing view
            try
            {
                // Shows a wait cursor during the possibly slow initialization. The finally block
                // restores it even if initialization throws, and a failure is only logged before
                // the dialog opens.
                Cursor.Current = Cursors.WaitCursor;
                _servicevm.InitializeData(_shopperid,_sessionId);
            }
            catch (Exception e)
            {
                TraceMessage.Error("IMServices - Error in initializing service view model - " + e.ToString());
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            // Subscribed after InitializeData, which these address objects must already exist for.
            // ShowBillingDialog detaches both when the dialog closes.
            _servicevm.OrderShippingAddress.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OrderShippingAddress_PropertyChanged);
            _servicevm.BillingAddress.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(BillingAddress_PropertyChanged);

            // Blocks until the billing dialog closes.
            ShowBillingDialog();

            status = SERVICE_STATUS.SERVICE_STATUS_SUCCESS;
            return true;
        }

        /// <summary>
        /// Regenerates the order summary when billing State or Zip changes. It runs only while the
        /// view exists, the billing address differs from shipping, and both values are non-empty.
        /// </summary>
        private void BillingAddress_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Other billing fields do not change the summary.
            if (e.PropertyName.Equals("State") || e.PropertyName.Equals("Zip"))
            {
                // Update Order Summary when Order State or Order Zip changes
                if (_serviceview != null && (_servicevm.SameAsShipping == false) && !String.IsNullOrEmpty(_servicevm.BillingAddress.State) && !String.IsNullOrEmpty(_servicevm.BillingAddress.Zip))
                {
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        _servicevm.GenerateOrderSummary();
                        _serviceview.orderSummary.NavigateToString(_servicevm.OrderSummaryHtml);
                    }
                    catch (Exception ex)
                    {
                        TraceMessage.Error("Error in BillingAddress_PropertyChanged : " + ex.ToString());
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new view and billing dialog on each call and shows it modally. After close it
        /// detaches the validation and address handlers and closes the app card if one is open.
        /// TryAgain calls this again for a retry.
        /// </summary>
        private void ShowBillingDialog()
        {
            _serviceview = new IMServicesView(_servicevm);
            // Loads the shipping tracking page into the view before the dialog opens.
            _serviceview.ShippingTrack.Navigate(_shippingTrackUrl);

            srvBillingDialog = new BillingDetails(_serviceview, _billingDetails);
            // Billing profile validation is delegated to the view's shipping-profile check.
            _billingDetails.ValidateBillingProfile += new EventHandler<BillingDetailEventArgs>(_serviceview.ValidateShippingProfile);
            srvBillingDialog.Title = _servicevm.Title;
            // Only a UI type equal to "R3", trimmed and case-insensitive, switches the view into
            // R3 mode.
            _serviceview.SetUIType(string.Compare("R3", this.UIType.Trim(), true) == 0? true : false);
            if (string.Compare("SHOW", this.ShowR3UIErros.Trim(), true) == 0)
            {
                _serviceview.SetErrorDisplayMode(true);
            }
            else
            {
                _serviceview.SetErrorDisplayMode(false);
            }
            // Modal; the cleanup below runs only after the user closes the dialog.
            srvBillingDialog.ShowDialog();

            // Remove the events when the view is closed.
            _billingDetails.ValidateCreditCard -= new EventHandler<CreditCardEventArgs>(_billingDetails_ValidateCreditCard);
            // A new delegate for the same target and method equals the subscribed one, so -=
            // removes it.
            _billingDetails.ValidateBillingProfile -= new EventHandler<BillingDetailEventArgs>(_serviceview.ValidateShippingProfile);
            _servicevm.OrderShippingAddress.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(OrderShippingAddress_PropertyChanged);
            _servicevm.BillingAddress.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(BillingAddress_PropertyChanged);
            
            // Closing the app card after the billing dialog lets ShowAppCard in Execute return and
            // the edit loop check _edit.
            if (srvAppCard != null)
            {
                srvAppCard.Close();
            }
        }

        /// <summary>
        /// While "same as shipping" is checked, copies shipping fields into the billing address.
        /// When City, State and Zip are all filled, it refreshes signature visibility on State
        /// changes and regenerates the order summary.
        /// </summary>
        private void OrderShippingAddress_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            //Assign the billing address
            if (e.PropertyName.Equals("FirstName") || e.PropertyName.Equals("LastName") || e.PropertyName.Equals("CompanyName")
                || e.PropertyName.Equals("Address1") || e.PropertyName.Equals("Address2") || e.PropertyName.Equals("City")
                || e.PropertyName.Equals("State") || e.PropertyName.Equals("Zip") || e.PropertyName.Equals("Phone"))
            {
                // A null checkbox state counts as unchecked. Each assignment below can raise
                // BillingAddress_PropertyChanged for that field.
                if (_serviceview.cbsameasshipping.IsChecked ?? false)
                {
                    _servicevm.BillingAddress.FirstName = _servicevm.OrderShippingAddress.FirstName;
                    _servicevm.BillingAddress.LastName = _servicevm.OrderShippingAddress.LastName;
                    _servicevm.BillingAddress.CompanyName = _servicevm.OrderShippingAddress.CompanyName;
                    _servicevm.BillingAddress.Address1 = _servicevm.OrderShippingAddress.Address1;
                    _servicevm.BillingAddress.Address2 = _servicevm.OrderShippingAddress.Address2;
                    _servicevm.BillingAddress.City = _servicevm.OrderShippingAddress.City;
                    _servicevm.BillingAddress.State = _servicevm.OrderShippingAddress.State;
                    _servicevm.BillingAddress.Zip = _servicevm.OrderShippingAddress.Zip;
                    _servicevm.BillingAddress.Phone = _servicevm.OrderShippingAddress.Phone;
                }
            }

            //Update Order Summary
            if (e.PropertyName.Equals("City") || e.PropertyName.Equals("State") || e.PropertyName.Equals("Zip"))
            {
                // Skips the summary until City, State and Zip are all non-empty.
                if (_serviceview != null && (!String.IsNullOrEmpty(_servicevm.OrderShippingAddress.City) && !String.IsNullOrEmpty(_servicevm.OrderShippingAddress.State) &&
                                            !String.IsNullOrEmpty(_servicevm.OrderShippingAddress.Zip)))
                {
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        // Only a State change re-checks whether a signature is needed.
                        if (e.PropertyName.Equals("State"))
                        {
                            _serviceview.SetSignatureVisibility(_servicevm.NeedToShowSignature());
                        }
                        _servicevm.GenerateOrderSummary();
                        _serviceview.orderSummary.NavigateToString(_servicevm.OrderSummaryHtml);
                    }
                    catch (Exception ex)
                    {
                        TraceMessage.Error("Error in OrderShippingAddress_PropertyChanged : " + ex.ToString());
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }

            }
        }

        /// <summary>
        /// Passes the result of tokenizing the new card back through the event args. false means
        /// the card was rejected or tokenizing failed.
        /// </summary>
        void _billingDetails_ValidateCreditCard(object sender, CreditCardEventArgs e)
        {
            e.ValidationStatus = ValidateCreditCard(e._newcreditcard);
        }

        #endregion

        #region Billing Events

        /// <summary>
        /// Called from the billing dialog. In R3 mode it first requires a valid view and submits
        /// the order with the delayed flag. It then closes the dialog and sets _edit so Execute
        /// reopens the card at the edit URL.
        /// </summary>
        public void EditOrder()
        {
            TrackOrderChecksEvents("EditOrder");
            if (string.Compare("R3", this.UIType.Trim(), true) == 0)
            {
                // An invalid R3 view returns here, leaving the dialog open and _edit unchanged.
                if (_serviceview != null && !_serviceview.IsValid(null))
                    return;
                PreOrderProcesing();
                TrackOrderChecksEvents("Save and Close ");
            }

            if (srvBillingDialog != null)
            {
                srvBillingDialog.Close();
            }

            // Set after the dialog closes, and read by Execute's loop once ShowAppCard returns.
            _edit = true; 
        }

        /// <summary>
        /// Reopens the billing dialog only when the last non-R3 placement returned no order id.
        /// </summary>
        public void TryAgain()
        {
            TrackOrderChecksEvents("TryAgain");
            if (!_orderSucceeded)
            {
                ShowBillingDialog();
            }
        }

        /// <summary>
        /// Handle the common non R3 part of pre order proceessing
        /// </summary>
        /// <returns>OrderChecksDTO object</returns>
        private OrderChecksDTO PreOrderProcesing()
        {
            // Builds the order, and when population succeeded posts it as JSON to the submit
            // handler and deserializes the reply. It returns null on any post or parse failure,
            // and always closes the billing dialog, success or not.
            OrderChecksDTO order;            
            bool bProceed;

            PopulateOrderData(out order, out bProceed);

            // Stays null unless the post and deserialization both succeed.
            OrderChecksDTO result = null;
            //Check if the  required data is populated.
            // Proceed with placing the order.
            if (bProceed)
            {
                #region PostOrderData
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    
                    //Make a call to the Order Submit Service.
                    var js = new JavaScriptSerializer();
                    // Double quotes in the JSON are replaced with single quotes before UTF-8
                    // encoding, so the body sent is not strict JSON.
                    String data = js.Serialize(order);

                    //Construct String for post submission
                    byte[] byteArray = Encoding.UTF8.GetBytes(data.Replace("\"", "'"));

                    //POST the ordercheck order data to the submit handler of the IM server.
                    WebRequest request = WebRequest.Create(_orderSubmitUrl);
                    request.Method = "POST";
                    request.ContentType = "text/xml; charset=utf-8";
                    // WebRequest.Timeout is in milliseconds, so this allows 100 seconds.
                    request.Timeout = 100000;
                    request.ContentLength = byteArray.Length;
                    Stream dataStream = request.GetRequestStream();
                    dataStream.Write(byteArray, 0, byteArray.Length);
                    dataStream.Close();

                    // The reply is read whole and expected to be a JSON OrderChecksDTO, whose
                    // orderid PlaceOrder reads.
                    StreamReader reader = new StreamReader(request.GetResponse().GetResponseStream());
                    string val = reader.ReadToEnd();
                    reader.Close();

                    //Get the order summary result into a C# object
                    var jsdeserialize = new JavaScriptSerializer();
                    result = jsdeserialize.Deserialize<OrderChecksDTO>(val); 

                }
                catch (WebException W)
                {
                    // Only the message is logged, and result stays null, which PlaceOrder treats
                    // as a failed order.
                    TraceMessage.Error("Web Exception during PlaceOrder: " + W.Message);
                }
                catch (Exception str)
                {
                    TraceMessage.Error("Exception during PlaceOrder: " + str.Message);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
                #endregion
            }

            // Runs on every path, so the billing dialog is closed even after a failed post.
            CloseBillingDialog();
            return result;
        }

        /// <summary>
        /// Copies billing, payment, shipping and session fields into a new DTO. When there are no
        /// billing details it sets order to null and leaves bProceed true. Any exception sets
        /// bProceed false and leaves a partly filled order.
        /// </summary>
        private void PopulateOrderData(out OrderChecksDTO order, out bool bProceed)
        {
            order = new OrderChecksDTO();
            bProceed = true;
            try
            {
                // Callers must check for a null order in addition to bProceed.
                if (_billingDetails.BillingDetails == null)
                {
                    order = null;
                    return;
                }

                order.bill_to_address1 = _servicevm.BillingAddress.Address1;
                order.bill_to_address2 = _servicevm.BillingAddress.Address2;
                order.bill_to_business_name = _servicevm.BillingAddress.CompanyName;
                order.bill_to_city = _servicevm.BillingAddress.City;
                order.bill_to_first_name = _servicevm.BillingAddress.FirstName;
                order.bill_to_last_name = _servicevm.BillingAddress.LastName;
                order.bill_to_phone = _servicevm.BillingAddress.Phone;
                order.bill_to_state = _servicevm.BillingAddress.State;
                order.bill_to_zip = _servicevm.BillingAddress.Zip;

                // No selected credit card or eCheck throws here, which the catch turns into
                // bProceed = false.
                order.cc_cvv = _billingDetails.BillingDetails.SelectedCreditCard.CVV;
                order.cc_expdate = "";
                order.cc_expmonth = _billingDetails.BillingDetails.SelectedCreditCard.ExpiryMonth;
                order.cc_expyear = _billingDetails.BillingDetails.SelectedCreditCard.ExpiryYear;
                // Sends the token set by TokenizeCreditCard, never the raw card number. cc_expdate
                // stays empty because month and year go separately.
                order.cc_Number = _billingDetails.BillingDetails.SelectedCreditCard.TokenizedCreditCardNumber;
                order.cc_type = _billingDetails.BillingDetails.SelectedCreditCard.Type;

                order.echeck_accNo = _billingDetails.BillingDetails.SelectedECheck.AccountNumber;
                order.echeck_routingNo = _billingDetails.BillingDetails.SelectedECheck.RoutingNumber;
                order.echeck_BankName = _billingDetails.BillingDetails.SelectedECheck.BankName;

                /* Save the billing details,We need to reuse it during the failure order confirmation.
                 */
                order.creditCardbillingDetails = new srvBillingDetails();
                // A new srvBillingDetails is created first, and the stored card and eCheck lists
                // are copied only when its own lists are non-null.
                if (order.creditCardbillingDetails.CreditCards != null)
                {
                    order.creditCardbillingDetails.CreditCards = _billingDetails.BillingDetails.CreditCards;
                }

                if (order.creditCardbillingDetails.EChecks != null)
                {
                    order.creditCardbillingDetails.EChecks = _billingDetails.BillingDetails.EChecks;
                }

                // Only PAYMENT_TYPE_CC maps to "creditcard". Every other payment type is sent as
                // "echeck".
                if (_billingDetails.PaymentType == PAYMENT_TYPE.PAYMENT_TYPE_CC)
                {
                    order.pymtMethod = "creditcard";
                }
                else
                {
                    order.pymtMethod = "echeck";
                }

                order.ship_to_address1 = _servicevm.OrderShippingAddress.Address1;
                order.ship_to_address2 = _servicevm.OrderShippingAddress.Address2;
                order.ship_to_business_name = _servicevm.OrderShippingAddress.CompanyName;
                order.ship_to_city = _servicevm.OrderShippingAddress.City;
                order.ship_to_email = _email;
                order.ship_to_first_name = _servicevm.OrderShippingAddress.FirstName;
                order.ship_to_last_name = _servicevm.OrderShippingAddress.LastName;
                order.ship_to_phone = _servicevm.OrderShippingAddress.Phone;
                order.ship_to_state = _servicevm.OrderShippingAddress.State;
                order.ship_to_zip = _servicevm.OrderShippingAddress.Zip;
				order.ship_address_type = _servicevm.ShipToAddressType;

                order.shopperId = _shopperid;
                // A bool becomes "true" or "false" through ToString and ToLower.
                order.signature_required = _servicevm.SignatureRequired.ToString().ToLower();
                order.postR1 = "YES";
                order.orderid = "";
                order.sessionId = _sessionId;
                // R3 orders are flagged as delayed with "TRUE". All others send "FALSE".
                order.delayorder = string.Compare("R3", this.UIType.Trim(), true) == 0 ? "TRUE" : "FALSE";
            }
            catch (Exception e)
            {
                // The log text names PlaceOrder although the failure is in populating the order.
                TraceMessage.Error("Error in PlaceOrder : " + e.ToString());
                bProceed = false;
            }
        }

        /// <summary>
        /// Main function to place the order 
        /// </summary>
        /// 
        public void PlaceOrder()
        {
            // Submits the order. In R3 mode it only tracks the save. Otherwise it builds a
            // confirmation page and a tracking URL from the returned order id, records success,
            // shows the confirmation dialog, and clears the session ids.
            OrderChecksDTO result = PreOrderProcesing();
            // R3 orders were posted with delayorder TRUE, so no confirmation is shown and
            // _orderSucceeded is left unchanged.
            if (string.Compare("R3", this.UIType.Trim(), true) == 0)
            {
                TrackOrderChecksEvents("Save and Close "); 
            }
            else
            {
                TrackOrderChecksEvents("PlaceOrder");
                string _orderID = "";
                // A null result, from a failed post or parse, leaves the order id empty.
                if (result != null)
                {
                    _orderID = result.orderid;
                }

                string data = GetConfirmationHtml(_orderID, _servicevm.Title);
                string trackURL = _submitTrackUrl;

                // Success depends only on a non-empty order id. For example, order id 123 gives
                // "?status=success&orderid=123", and an empty id gives "?status=fail&orderid=".
                if (!string.IsNullOrEmpty(_orderID))
                {
                    trackURL = trackURL + "?status=success&orderid=" + _orderID;
                    _orderSucceeded = true;
                }
                else
                {
                    trackURL = trackURL + "?status=fail&orderid=" + _orderID;
                    _orderSucceeded = false;
                }
                // The shipping and confirmation dialogs are base-class members; this passes the
                // page HTML, the order id and the tracking URL.
                ShowConfirmDialog(data, _orderID, trackURL);

                //Cleaning up the Session State.
                _sessionId = String.Empty;
                // After this, tokenizing or posting again sends empty shopper and session ids
                // until AppCardProceed parses a new itemRefNum.
                _shopperid = String.Empty;
            }

        }

        /// <summary>
        /// Validates a card by tokenizing it with the gateway. Any exception yields false.
        /// </summary>
        private bool ValidateCreditCard(CreditCard cc)
        {
            try
            {
                //Check with the IM server for validation.
                return TokenizeCreditCard(cc);
            }
            catch (Exception e)
            {
                TraceMessage.Error("Error in ValidateCreditCard: " + e.Message);
            }
            return false;
        }

        /// <summary>
        /// Posts the card as a form to the tokenization endpoint and stores the returned token on
        /// the card. It returns true only when a token without "error" comes back, and any
        /// exception returns false.
        /// </summary>
        private bool TokenizeCreditCard(CreditCard cc)
        {
            try
            {
                //Make a call to the IM server.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(_gwpost_url);
                // The certificate callback assigned next is process-wide through
                // ServicePointManager, so it applies to every later HTTPS request in the
                // application domain.
                request.Method = "POST";

                //Validate the server certificate
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(AcceptAllCertifications);

                // Only the two redirect URLs are URL-encoded. Card type, number, expiry, shopper
                // id and session id go into the form as they are.
                string _postdata = String.Format("cc_type={0}&_cc_number={1}&_cc_expmonth={2}&_cc_expyear={3}&payment_method={4}&SDSA_FWD_URL={5}&SDSA_ERR_REDIRECT_URL={6}&SDSA_CC_FIELDS=_cc_number&shopper_id={7}&imsessionid={8}", cc.Type, cc.Number, cc.ExpiryMonth, cc.ExpiryYear, "creditcard", HttpUtility.UrlEncode(_sdsa_fwd_url), HttpUtility.UrlEncode(_sdsa_err_url), _shopperid, _sessionId);

                ASCIIEncoding encoding = new ASCIIEncoding();
                // The body is ASCII-encoded, and ContentLength must equal this byte count before
                // the request stream is written.
                byte[] _data = encoding.GetBytes(_postdata);
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = _data.Length;

                Stream stream = request.GetRequestStream();
                stream.Write(_data, 0, _data.Length);

                //Verify the value of the 'ContentLength' property after sending the request.
                Console.WriteLine("The value of 'ContentLength' property after sending the data is {0}", request.ContentLength);
                stream.Close();

                //Get the web response from the header.
                WebResponse webresponse = request.GetResponse();
                Console.WriteLine(((HttpWebResponse)webresponse).StatusDescription);
                string result = new StreamReader(webresponse.GetResponseStream()).ReadToEnd();
                webresponse.Close();

                //Get the token number from the response.
                cc.TokenizedCreditCardNumber = result.Split('|')[1];

                //Make sure the IM server returned a valid token.
                if (cc.TokenizedCreditCardNumber.Contains("error"))
                {
                    // The reply is split on '|' and the second part is the token; for example
                    // "ok|T123" gives T123. A reply with no '|' throws and is caught as false. A
                    // token containing "error", case-sensitive, is rejected, although it has
                    // already been stored on the card.
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                // Logs only the message and falls through to return false.
                TraceMessage.Error("Error in TokenizeCreditCard: " + e.Message);
            }
            return false;
        }

        /// <summary>
        /// Returns true only when the TLS handshake reported no policy errors, so a certificate
        /// with any chain, name or availability error fails the connection.
        /// </summary>
        public bool AcceptAllCertifications(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certification, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// Builds a static confirmation page containing both a success and a failure panel, both
        /// hidden by default. An inline script shows one of them depending on whether the order id
        /// is empty. The email, title and order id are HTML-encoded, and the script values are
        /// JavaScript-string-encoded.
        /// </summary>
        private string GetConfirmationHtml(string orderid, string title)
        {
            // A non-empty order id replaces the dialog title with the thank-you heading. Otherwise
            // the title passed in is shown above the failure panel.
            if (!String.IsNullOrEmpty(orderid))
            {
                title = "Thank You for Your Order";
            }
            string html = "";
            // Loads external analytics and targeting scripts. The targeting call passes the order
            // id together with a fixed page name and platform.
            html += "  <html>" +
                "   <head> " +
                "      <title></title> " +
                "  <script src=\"https://market.example/fsg/js/sitecatalyst/s_code.js\" type=\"text/javascript\"></script> " +
                "    <script type=\"text/javascript\" language=\"JavaScript\" src=\"https://market.example/fsg/js/mbox.js\"></script>" +
                "</head>" +
                "  <body scroll='no' style='background-color: #EFEFEF'> " +
                "   <input type='hidden' id='rubyHidden' value='ruby' />    " +

                "    <div > " +
                "        <div style=\" background-color: #EFEFEF; width: 900px; margin: auto;" +
                "            height: 60px;\"> " +
                "            <span style='width: 55px'> " +
                " <img src='" + _product_thumb_url + "' /></span> " +
                "        <span style='left:10px;font-size: 18px; font-family: Arial; position: relative; font-weight:bold;'>" + HttpUtility.HtmlEncode(title) + "</span><br/><br/>" +
               "        </div> " +
                "           " +
                "        <div id=\"success\" style=\"display: none;\" style=\"background-color: #EFEFEF; " +
                "            width: 900px;height:200px; margin-top: 40px;\"> " +
                "               " +
                "        <table style=\"margin-left: 15px; font-family: Arial;\"> " +
                "               <tr> " +
                "                 <td><br />" +
                "                     <label style=\"font-size: 16px;\">" +
                "                              Within a few minutes, you'll receive a detailed order confirmation at the </label>" +
                "                           <br /> <label style=\"font-size: 16px;\"> following email address: </label> <br /> <br />" +
                "                   <span id=\"email\" style=\"font-weight: bold;font-size: 16px;\">" + HttpUtility.HtmlEncode(_email) + "</label>  </span>" +
                "                   <br /><br /><label style=\"font-size: 16px;font-weight: bold;\">Order Confirmation Number:<span style=\"font-size: 16px;font-weight: normal;\">" + HttpUtility.HtmlEncode(orderid) + "</span>" +
                "               </td> " +
                "           </tr> " +
                "       </table> " +
                "     </div> " +
                "   </div> " +
                "   <div id=\"failure\" style=\"display: none;margin-left: 55px\"> " +
                "    <div style=\"background-color: #EFEFEF; " +
                "       width: 900px; margin: auto;font-family: Arial; margin-top: 30px\"> " +
                "                      " +
                "                      <label style='font-size: 18px; font-family: Arial; position: relative;'> " +
                "                         Sorry, an error occurred.</label> " +
                "                       <label style=\"font-size: 16px;\"><br /> <br /> " +
                "                        Sorry, we couldn't complete your transaction. <br />Please try again or call us at <span style=\"color: Blue\">1-800-555-0100</span> and an agent will help you finish the transaction. " +
                "                    </label> " +
                "     </div> " +
                "   </div> " +
                "<script language=\"JavaScript1.2\"> " +
                "    var orderID =\"" + HttpUtility.JavaScriptStringEncode(orderid) + "\"; " +
                "     " +
                "   mboxCreate('orderConfirmPageRubyOneClick', 'OrderID=' + orderID, 'ProductPlatform=RUBY'); " +
                "</script> " +
                "<script language=\"javascript\" type=\"text/javascript\"> " +
                "    var orderID =\"" + HttpUtility.JavaScriptStringEncode(orderid) + "\";" +
                "    var pf_id =\"" + HttpUtility.JavaScriptStringEncode(pf_id) + "\";" +
                "    if (orderID == '') " +
                "     { " +
                "         document.getElementById('failure').style.display = 'block'; " +
                "         document.getElementById('success').style.display = 'none'; " +
                "      } " +
                "    else " +
                "    {   " +
                "         document.getElementById('failure').style.display = 'none'; " +
                "         document.getElementById('success').style.display = 'block';" +
                "   } " +
                "   </script> " +
                "</body> " +
                "  </html>  " +

                "";
            // The caller passes this string to ShowConfirmDialog rather than a URL.
            return html;

        }

        //Track Order Check Events. 
        public static void TrackOrderChecksEvents(string evnt)
        {
            try
            {
                // Every event is sent as one formatted string under the fixed tracking id. For
                // example, "EditOrder" ends in "Event=EditOrder".
                string strTrkCalls = "HomeBase UI:" + " MainApp = OrderChecks, AppName = OrderChecks, Event=" + evnt;
                TrackHomebase(HOMEBASE_TRK_ID, strTrkCalls);
            }

            catch (Exception e)
            {
                // Failures, including a missing native library, are logged and swallowed, so
                // tracking never interrupts the order flow.
                TraceMessage.Error("IMServices - Error in Tracking OrderCheck Events - " + e.ToString());
            }
        }

        #endregion

    }
}
