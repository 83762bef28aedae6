// Stand-in for the OLB Center's data agent (the product's OLB Center screen is not here): the data the host loads
// into the center is recorded (ScreenCalls.log).
namespace OLB_Center.WPF.Model.OLBCenter
{
    public class OLBCenterAgent
    {
        private static readonly OLBCenterAgent instance = new OLBCenterAgent();

        public static OLBCenterAgent Instance
        {
            get { return instance; }
        }

        public void LoadOLBCenterData(string schema, string xmlData, string xmlData2, int nVal)
        {
            ScreenCalls.Record("OLBCenterAgent.LoadOLBCenterData", schema, xmlData, xmlData2, nVal);
        }

        public void CleanupRightPaneAccountInfoUserControl()
        {
            ScreenCalls.Record("OLBCenterAgent.CleanupRightPaneAccountInfoUserControl");
        }
    }
}
