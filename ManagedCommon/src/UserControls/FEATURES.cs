// The features expander control factory the features bridge (040, Module1.10) calls and ManagedCommon lacks.
// Declaration only so far; the members 040 calls come next.
namespace ManagedCommon.UserControls
{
    public static class FEATURES
    {
    }
}
