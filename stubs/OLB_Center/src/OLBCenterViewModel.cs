// Stand-in for the OLB Center's view model (the product's OLB Center screen is not here): its Express Web Connect
// message boxes. No message box is shown here and nobody answers one: each call is recorded (ScreenCalls.log) and
// answers false (nothing shown, nothing chosen).
namespace OLB_Center.WPFOLBCenter.ViewModel
{
    public class OLBCenterViewModel
    {
        public static bool ShowEWCKillSwitchMessageBox(string bankId)
        {
            ScreenCalls.Record("OLBCenterViewModel.ShowEWCKillSwitchMessageBox", bankId);
            return false;
        }

        public static void ShowEWCDiscoWarningMessageBox(string bankId)
        {
            ScreenCalls.Record("OLBCenterViewModel.ShowEWCDiscoWarningMessageBox", bankId);
        }

        public static bool CheckAndMsgIfAccountIsChangedtoEWC(string bankId)
        {
            ScreenCalls.Record("OLBCenterViewModel.CheckAndMsgIfAccountIsChangedtoEWC", bankId);
            return false;
        }
    }
}
