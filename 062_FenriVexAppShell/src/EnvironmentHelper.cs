using System.Dynamic;

namespace FenriVex.AppShell
{
    // Resolve runtime props that can vary during runtime. Should be called immediately before launching
    internal class EnvironmentHelper
    {
        private IAppShellHost _appshellHost;

        public EnvironmentHelper(IAppShellHost appShellHost)
        {
            _appshellHost = appShellHost;
        }

        /// <summary>
        /// Currently this returns its input unchanged.
        /// </summary>
        public ExpandoObject ResolveEnvironmentProps(ExpandoObject runtimeProps)
        {
            return runtimeProps;
        }
    }
}
