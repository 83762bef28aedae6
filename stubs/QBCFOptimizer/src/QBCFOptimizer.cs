// Stands in for the company file optimizer (QBCFOptimizer) (namespace QBCFOptimizer): a plain stand-in for the
// product's screen/service assembly that the features bridge (040) drives. No window opens: the launch is recorded in
// ScreenCalls.log and answers as a window closed without a choice (cancelled, no switch to advanced condense).
namespace QBCFOptimizer
{
    public static class LaunchQBCFOptimizerWindow
    {
        /// <summary>Offers to optimize a company file of curCFSize bytes (about expCFSizeReduction less); true when the user went ahead.</summary>
        public static bool LaunchQBCFOptimizerWnd(long curCFSize, long expCFSizeReduction, ref bool bSwitchToAdvCondense, ref bool bCondenseCancelled)
        {
            ScreenCalls.Record("LaunchQBCFOptimizerWindow.LaunchQBCFOptimizerWnd", curCFSize, expCFSizeReduction);
            bSwitchToAdvCondense = false;
            bCondenseCancelled = true;
            return false;
        }
    }
}
