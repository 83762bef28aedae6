namespace EISIntegration
{
    /// <summary>
    /// State of the current user's request to become a secondary contact (CACI) of the company's customer account.
    /// Same order as the account service's SecondaryContactState; EISProxyCaller takes the value by cast.
    /// </summary>
    public enum CACIREQUESTSTATE
    {
        NO_PRIMARY,         // no customer account with a primary contact for this licence and realm
        ALREADY_CONTACT,    // the user is already a contact of that account
        REQUEST_PENDING,    // a request from the user waits for the primary contact
        REQUEST_ALLOWED,    // a request can be sent to the primary contact
        REQUEST_CREATED     // the request has been sent
    }
}
