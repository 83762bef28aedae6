namespace Utilities
{
    /// <summary>The company file login the user entered.</summary>
    public class LoginInfo
    {
        public LoginInfo(string userName, string password)
        {
            UserName = userName;
            Password = password;
        }

        public string UserName { get; }
        public string Password { get; }
    }

    /// <summary>The support case details the customer gives before an upload.</summary>
    public class CustomerData
    {
        public string FirstName { get; set; } = "";
        public string LastName { get; set; } = "";
        public string PhoneNumber { get; set; } = "";
        public string EmailID { get; set; } = "";
        public string CaseID { get; set; } = "";
    }
}
