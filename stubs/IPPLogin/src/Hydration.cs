// Stands in for the IPP sign-in library's hydration helpers (IPPLogin.Utils.Hydration: the hydration URL from IAM), which the features bridge (040)
// imports. Declarations only so far.
namespace IPPLogin.Utils.Hydration
{
    public static class Hydration
    {
    }
}
