// Stands in for the setup and subscription screens (SetUp) (namespace SetUp.Windows): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. Declarations only so far; the members 040 calls come next.
using System;
using System.Windows;
using System.Windows.Controls;

namespace SetUp.Windows
{
    public class SubscriptionFeaturesSetup : UserControl
    {
    }

    public class ESIMainUserControl : Window
    {
    }
}
