// Stands in for the setup and subscription screens (SetUp) (namespace SetUp.Utils): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. Declarations only so far; the members 040 calls come next.
using System;
using System.Windows;
using System.Windows.Controls;

namespace SetUp.Utils
{
    public static class ESIUtility
    {
    }

    public static class PredictTokenExpiry
    {
    }
}
