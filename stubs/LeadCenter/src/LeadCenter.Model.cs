// Stands in for the Lead Center screens (LeadCenter) (namespace LeadCenter.Model): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. Declarations only so far; the members 040 calls come next.
using System;
using System.Windows;
using System.Windows.Controls;

namespace LeadCenter.Model
{
    public class ConvertedLeadModel
    {
    }

    public class LeadRepository
    {
    }

    public static class LeadCenterFactory
    {
    }
}
