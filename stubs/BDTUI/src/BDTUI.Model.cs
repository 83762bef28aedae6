// Stands in for the batch delete/void transactions screen (BDTUI) (namespace BDTUI.Model): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. Declarations only so far; the members 040 calls come next.
using System;
using System.Windows;
using System.Windows.Controls;

namespace BDTUI.Model
{
    public class QBBDTDataRepository
    {
    }

    public class QBBDTViewState
    {
    }
}
