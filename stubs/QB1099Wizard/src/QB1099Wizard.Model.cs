// Stands in for the 1099 wizard (QB1099Wizard) (namespace QB1099Wizard.Model): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. Declarations only so far; the members 040 calls come next.
using System;
using System.Windows;
using System.Windows.Controls;

namespace QB1099Wizard.Model
{
    public class QBAccountEntity
    {
    }

    public class QBVendorEntity
    {
    }

    public class QBThresholdEntity
    {
    }

    public class QBSelect1099VendorEntity
    {
    }

    public class QB1099DataRepository
    {
    }
}
