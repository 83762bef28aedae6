/*
 * Holds the application's single Spring.NET context and the object names callers use to look up
 * controllers in it.
 */
using Spring.Context;
using Spring.Context.Support;

namespace FenriVexFileManager
{
    public static class QfmContext
    {
        #region Member Variables.

        public const string AddClientControllerName = "AddClientController";
        public const string GroupControllerName = "GroupController";
        public const string ControllerName = "MainController";
        public const string LoginControllerName = "LoginController";
        public const string PasswordControllerName = "PasswordController";
        public const string UpgradeControllerName = "UpgradeController";

        private static IApplicationContext _applicationContext;

        #endregion Member Variables.

        #region Properties

        /// <summary>
        /// Gets the ApplicationContext.
        /// </summary>
        [System.CLSCompliant(false)]
        public static IApplicationContext ApplicationContext
        {
            get { return _applicationContext; }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Runs once, on first use of ApplicationContext; reading the const names does not trigger
        /// it. If GetContext fails, every later access throws TypeInitializationException.
        /// </summary>
        static QfmContext()
        {
            _applicationContext = ContextRegistry.GetContext();
        }

        #endregion Constructor
    }
}
