/*
 * Holds the insights main user control as static state, null until some caller assigns it.
 */
using HomePageInsights.View;
using HomePageInsights.Utilities;
using HomePageInsights.Model;
using System.Windows;
using System.Windows.Controls;

public static class InsightsFTUUserCtrls
{
    public static InsightsMainUserControl mainViewCtrl = null;

}
