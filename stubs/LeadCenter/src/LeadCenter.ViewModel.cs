// Stands in for the Lead Center screens (LeadCenter) (namespace LeadCenter.ViewModel): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. Declarations only so far; the members 040 calls come next.
using System;
using System.Windows;
using System.Windows.Controls;

namespace LeadCenter.ViewModel
{
    public class LeadItem
    {
    }

    public class LeadCenterViewModel
    {
    }

    public class Salesforce
    {
    }
}
