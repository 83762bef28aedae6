/*
 * Shows the rule list view in a WPF child window of a native parent and returns that window's
 * handle.
 */
using System;
using System.Windows;
using Intuit.QBWindows;
using OLB_AliasesMgmt.WPF.View;

// LaunchWPFAliasMgmt, moved here from Module1.cs whole: it opens 036's RuleListView.
internal unsafe partial class Module1
{
    internal static unsafe HWND__* LaunchWPFAliasMgmt(HWND__* parent, int x, int y, int width, int height)
    {
        QB2WPFBridge qB2WPFBridge = new QB2WPFBridge((IntPtr)((void*)parent), x, y, width, height);
        RuleListView ruleListView = new RuleListView((IntPtr)((void*)parent));
        qB2WPFBridge.Show((UIElement)ruleListView);
        // GetHostWnd gives zero until Show has made the window, so this call must come after Show.
        return (HWND__*)qB2WPFBridge.GetHostWnd().ToPointer();
    }
}
