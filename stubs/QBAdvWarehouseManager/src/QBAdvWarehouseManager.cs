// Stands in for the advanced warehouse manager screens (QBAdvWarehouseManager) (namespace QBAdvWarehouseManager): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. Declarations only so far; the members 040 calls come next.
using System;
using System.Windows;
using System.Windows.Controls;

namespace QBAdvWarehouseManager
{
    public class AdvWarehouseManager
    {
    }
}
