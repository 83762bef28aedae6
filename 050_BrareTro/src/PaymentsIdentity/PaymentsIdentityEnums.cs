/*
 * Enumerations for payments sign-in: which identity screen to show, and the user's current sign-in
 * state with the payments service.
 */
namespace BrareTro.PaymentsIdentity
{
    public enum PaymentsIdentityUIMode
    {
        UI_LOGIN_ROA = 0,
        UI_LOGIN_BROWSER = 1,
        UI_PAYMENTS_LINKING = 2,
        UI_USER_MANAGEMENT = 3,
        UI_USER_MANAGEMENT_NO_REALM_ACCESS = 4,
        UI_PAYMENTS_ONBOARDING = 5,
        UI_LINKING_POST_LOGIN = 6,
        UI_ECR_PENDING = 7,
    }

    public enum PaymentsLoginState
    {
        UNKNOWN = 0,
        SIGNIN = 1,
        SIGNOUT = 2,
        SIGNIN_NO_REALM = 3,
        OIICached = 4,
    }
}
