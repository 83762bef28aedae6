// Stands in for the setup and subscription screens (SetUp) (namespace SetUp.ViewModel): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. Declarations only so far; the members 040 calls come next.
using System;
using System.Windows;
using System.Windows.Controls;

namespace SetUp.ViewModel
{
    public class QuickSetupViewModel
    {
    }

    public class CRMAddOnIntegrationHelper
    {
    }

    public class ECommerceAddOnIntegrationHelper
    {
    }

    public class SubscriptionFeaturesManager
    {
    }

    public class SetUpTasksWPFViewModel
    {
    }
}
