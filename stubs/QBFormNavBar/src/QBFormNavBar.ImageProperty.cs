// Stands in for the form navigation bar (QBFormNavBar) (namespace QBFormNavBar.ImageProperty): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. The navigation bar's images follow the host's multi-monitor mode, kept here.
using System;
using System.Windows;
using System.Windows.Controls;

namespace QBFormNavBar.ImageProperty
{
    public static class ImagePropertyOnSuperMaxMode
    {
        /// <summary>Set by the host when its windows span several monitors.</summary>
        public static bool IsMultiMonitorModeEnabled { get; set; }
    }
}
