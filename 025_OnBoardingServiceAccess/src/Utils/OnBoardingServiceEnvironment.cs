namespace OnBoardingServiceAccess.Utils
{
    /// <summary>
    /// Defines all data that needs to change to talk to a different cloud
    /// environment
    /// </summary>
    public class OnBoardingServiceEnvironment
    {
        /// <summary>
        /// OnBoarding service base default
        /// </summary>
        public const string OnBoardingServiceBaseDefault = "https://onboarding.payments.example";

        /// <summary>
        /// PAAF service base default
        /// </summary>
        public const string PAAFServiceBaseDefault = "https://autologin.payments.example";

        /// <summary>
        /// Gets or sets the name of the current environment
        /// </summary>
        public string Name
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the OnBoarding service base for invoking onboarding related services
        /// </summary>
        /// <value>The OnBoarding service base uri.</value>
        /// 
        public string OnBoardingServiceBase
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the PAAF service base for invoking paaf related services
        /// </summary>
        /// <value>The PAAF service base uri.</value>
        public string PAAFServiceBase
        {
            get;
            set;
        }

        /// <summary>
        /// Set only through the constructor. Built-in environments are never written to the
        /// settings XML and never replaced when it is loaded.
        /// </summary>
        public bool IsBuiltIn
        {
            get;
            private set;
        }

        public bool IsProduction
        {
            get
            {
                // Needs an exact, case-sensitive match on both bases, whatever the Name is; a
                // trailing slash on either base makes this false.
                if (string.Compare(this.OnBoardingServiceBase, OnBoardingServiceBaseDefault) == 0 &&
                    string.Compare(this.PAAFServiceBase, PAAFServiceBaseDefault) == 0)
                {
                    return true;
                }

                return false;
            }
        }

        public OnBoardingServiceEnvironment(string name)
        {
            this.Name = name;
            // Bases start at the production defaults, so a settings entry that omits one falls
            // back to production for that service.
            this.OnBoardingServiceBase = OnBoardingServiceBaseDefault;
            this.PAAFServiceBase = PAAFServiceBaseDefault;
            this.IsBuiltIn = false;
        }

        public OnBoardingServiceEnvironment(string name, bool isBuiltIn)
        {
            this.Name = name;
            this.OnBoardingServiceBase = OnBoardingServiceBaseDefault;
            this.PAAFServiceBase = PAAFServiceBaseDefault;
            this.IsBuiltIn = isBuiltIn;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
