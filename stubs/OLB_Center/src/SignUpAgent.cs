// Stand-in for the OLB Center's sign-up agent (the product's bank sign-up screen is not here): the account list the
// host sends is recorded (ScreenCalls.log).
namespace OLB_Center.WPF.ViewModel.Signup
{
    public class SignUpAgent
    {
        private static readonly SignUpAgent instance = new SignUpAgent();

        public static SignUpAgent Instance
        {
            get { return instance; }
        }

        public void HandleNotification(string xmlData)
        {
            ScreenCalls.Record("SignUpAgent.HandleNotification", xmlData);
        }
    }
}
