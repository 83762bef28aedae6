// Stands in for the Intuit user service integrator COM library (IUSIntegrator) (namespace IUSIntegrator): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. Declarations only so far; the members 040 calls come next.
using System;
using System.Windows;
using System.Windows.Controls;

namespace IUSIntegrator
{
    public class IUSIntegratorClass
    {
    }
}
