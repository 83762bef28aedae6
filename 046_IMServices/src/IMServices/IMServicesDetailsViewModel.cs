using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Net;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using HBServiceEngine;
using ManagedCommon.Utils.Tracing;

namespace IMServices
{
    /// <summary>
    /// The Order Checks view's model: the shipping and billing addresses, the order summary the server prices for the
    /// shipping place, and what the server knows of the shopper. The find-customer handler (the user-type URL)
    /// answers JSON: NewUser (only new users get the in-app order), SignatureCapture (the signature row is offered)
    /// and ShippingAddress (the shopper's address, when a shopper is named).
    /// </summary>
    public class IMServicesDetailsViewModel : INotifyPropertyChanged
    {
        private readonly string _userTypeUrl;
        private string _shopperId = string.Empty;
        private string _sessionId = string.Empty;
        private bool _signatureCapture;
        private string _title;
        private string _orderSummaryHtml;
        private bool _sameAsShipping;
        private bool _signatureRequired;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The shopper as the find-customer handler gives it.</summary>
        public class ShopperData
        {
            public bool NewUser { get; set; }
            public bool SignatureCapture { get; set; }
            public OrderAddress ShippingAddress { get; set; }
        }

        public IMServicesDetailsViewModel(BillingDetailsViewModel billingViewModel, string userTypeUrl)
        {
            BillingViewModel = billingViewModel;
            _userTypeUrl = userTypeUrl;
            ShipToAddressType = "residential";
            UpdateAddress();
            try
            {
                NewUser = FindCustomer(null, null).NewUser;
            }
            catch (Exception e)
            {
                // Not known as new: the caller keeps to the legacy (browser) order.
                TraceMessage.Error("IMServices - Error in finding the user type - " + e.ToString());
            }
        }

        public BillingDetailsViewModel BillingViewModel { get; private set; }

        public bool NewUser { get; private set; }

        public string Title { get { return _title; } set { _title = value; Notify("Title"); } }

        public string ImageSource { get; set; }

        public string OrderSummaryUrl { get; set; }

        public string ConfirmationTrackUrl { get; set; }

        public OrderAddress OrderShippingAddress { get; private set; }

        public OrderAddress BillingAddress { get; private set; }

        public bool SameAsShipping { get { return _sameAsShipping; } set { _sameAsShipping = value; Notify("SameAsShipping"); } }

        public bool SignatureRequired { get { return _signatureRequired; } set { _signatureRequired = value; Notify("SignatureRequired"); } }

        public string ShipToAddressType { get; set; }

        public string OrderSummaryHtml { get { return _orderSummaryHtml; } private set { _orderSummaryHtml = value; Notify("OrderSummaryHtml"); } }

        /// <summary>Starts a new order's addresses: both empty, billing the same as shipping, no summary yet.</summary>
        public void UpdateAddress()
        {
            OrderShippingAddress = new OrderAddress();
            BillingAddress = new OrderAddress();
            SameAsShipping = true;
            SignatureRequired = false;
            OrderSummaryHtml = string.Empty;
        }

        /// <summary>Loads the shopper of the app card's session: address, e-mail and whether a signature is offered.</summary>
        public void InitializeData(string shopperId, string sessionId)
        {
            _shopperId = shopperId ?? string.Empty;
            _sessionId = sessionId ?? string.Empty;
            ShopperData shopper = FindCustomer(_shopperId, _sessionId);
            _signatureCapture = shopper.SignatureCapture;
            if (shopper.ShippingAddress != null)
            {
                OrderAddress from = shopper.ShippingAddress;
                OrderShippingAddress.FirstName = from.FirstName;
                OrderShippingAddress.LastName = from.LastName;
                OrderShippingAddress.CompanyName = from.CompanyName;
                OrderShippingAddress.Address1 = from.Address1;
                OrderShippingAddress.Address2 = from.Address2;
                OrderShippingAddress.City = from.City;
                OrderShippingAddress.State = from.State;
                OrderShippingAddress.Zip = from.Zip;
                OrderShippingAddress.Phone = from.Phone;
            }
        }

        /// <summary>The signature row is offered when the shopper's checks allow a signature and the shipping state is known.</summary>
        public bool NeedToShowSignature()
        {
            return _signatureCapture && !string.IsNullOrEmpty(OrderShippingAddress.State);
        }

        /// <summary>Asks the order summary handler to price the order for the shipping place; its HTML is shown as is.</summary>
        public void GenerateOrderSummary()
        {
            NameValueCollection form = new NameValueCollection();
            form["shopperid"] = _shopperId;
            form["sessionid"] = _sessionId;
            form["ship_to_city"] = OrderShippingAddress.City;
            form["ship_to_state"] = OrderShippingAddress.State;
            form["ship_to_zip"] = OrderShippingAddress.Zip;
            form["ship_address_type"] = ShipToAddressType;
            form["signature_required"] = SignatureRequired.ToString().ToLower();
            using (WebClient client = new WebClient())
            {
                OrderSummaryHtml = Encoding.UTF8.GetString(client.UploadValues(OrderSummaryUrl, "POST", form));
            }
        }

        private ShopperData FindCustomer(string shopperId, string sessionId)
        {
            string url = _userTypeUrl;
            if (!string.IsNullOrEmpty(shopperId))
            {
                url += "?shopperid=" + HttpUtility.UrlEncode(shopperId) + "&sessionid=" + HttpUtility.UrlEncode(sessionId);
            }
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                return new JavaScriptSerializer().Deserialize<ShopperData>(client.DownloadString(url)) ?? new ShopperData();
            }
        }

        private void Notify(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
