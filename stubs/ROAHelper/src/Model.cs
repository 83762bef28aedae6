// Stand-in for ROAHelper's sign-in model (options, credentials, status codes) as its callers use it.
using System;
using System.Collections.Generic;

namespace ROAHelper.Model
{
    public enum OfferingID
    {
        kCore = 0,
        kPay = 1,
        GDN = 2,
    }

    /// <summary>Who signs in and how the sign-in page opens.</summary>
    public class IUSOptions
    {
        public IUSOptions(string userEmailID) : this(userEmailID, false, null)
        {
        }

        public IUSOptions(string userEmailID, bool isUserIdReadOnly, object parent)
        {
            UserEmailID = userEmailID;
            IsUserIdReadOnly = isUserIdReadOnly;
            ShowSignupLink = true;
        }

        public string UserEmailID { get; set; }
        public bool IsUserIdReadOnly { get; set; }
        public bool ShowSignupLink { get; set; }
        public bool OpenSignUpURL { get; set; }
        public OfferingID OfferingId { get; set; }
        public string FlowString { get; set; }
    }

    /// <summary>The options the sign-in page is told about the product and flow.</summary>
    public class ROAOptions
    {
        public ROAOptions(string offering, string flow)
        {
            Offering = offering;
            Flow = flow;
        }

        public string Offering { get; private set; }
        public string Flow { get; private set; }
    }

    /// <summary>A signed-in user's tokens: the ticket, its expiry and the realms (companies) the user may use.</summary>
    public class OAuthCredentials
    {
        public string Email { get; set; }
        public string AuthId { get; set; }
        public string UserId { get; set; }
        public string Ticket { get; set; }
        public DateTime ExpiresUtc { get; set; }
        public List<string> RealmIds { get; set; } = new List<string>();
    }

    public enum IUSStatusCode
    {
        IUS_STATUS_UNKNOWN = 0,
        IUS_STATUS_SUCCESS = 1,
        IUS_STATUS_FAILURE = 2,
    }

    public enum IUSWidgetState
    {
        IUS_STATE_NONE = 0,
        IUS_STATE_LOGIN_REQUEST = 1,
        IUS_STATE_CANCEL_CLOSE_WINDOW = 2,
    }
}
