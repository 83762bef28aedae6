// Stand-in for SetUp.Utils' RoaStatus: how a sign-in (ROA) flow ended. Success is one member, set and tested
// under the same name.
namespace SetUp.Utils
{
    public enum RoaStatus
    {
        PREROA,
        Success,
        SuccessExternal,
        NotAnAdmin,
        SwitchUser,
        ROAExecuted,
        Cancel,
    }
}
