// Stands in for the upgrade launcher (QBUpgrader) (namespace QBUpgrader): a plain stand-in for the product's
// screen/service assembly that the features bridge (040) drives. No upgrade runs here: the launch from a menu is
// recorded in ScreenCalls.log.
namespace QBUpgrader
{
    public class ManagedClass
    {
        /// <summary>Starts the upgrader for the menu item chosen.</summary>
        public static void InvokeLauncher(string menu)
        {
            ScreenCalls.Record("ManagedClass.InvokeLauncher", menu);
        }
    }
}
