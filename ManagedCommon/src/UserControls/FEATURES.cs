// The features expander control factory the features bridge (040, Module1.10) calls and ManagedCommon lacks: the
// side bar's expander, whose header the host updates (the missing reminders' value).
using System.Windows.Controls;

namespace ManagedCommon.UserControls
{
    public static class FEATURES
    {
        private static Expander expander;

        /// <summary>A new expander headed with the host's text; it becomes the one UpdateExpanderHeader changes.</summary>
        public static object CreateExpanderControl(string data)
        {
            expander = new Expander { Header = data };
            return expander;
        }

        public static void UpdateExpanderHeader(string data)
        {
            if (expander != null)
            {
                expander.Header = data;
            }
        }
    }
}
