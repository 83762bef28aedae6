/*
 * Holds process-wide static state for subscription features setup: the setup user control and its
 * host window handle, which starts as IntPtr.Zero.
 */
using System;
using System.Windows;
using SetUp.Windows;
using QBMoneyBar.Commands;
using QBMoneyBar.ViewModel;


public static class ConfigureFeaturesGlobals
{
    public static SubscriptionFeaturesSetup m_subscriptionFeaturesSetupUserControl = null;
    public static IntPtr m_featuresSetupHostWindow = new System.IntPtr();
}
