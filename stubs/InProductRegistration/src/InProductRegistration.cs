// Stands in for the in-product registration screens (InProductRegistration) (namespace InProductRegistration): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. Declarations only so far; the members 040 calls come next.
using System;
using System.Windows;
using System.Windows.Controls;

namespace InProductRegistration
{
    public static class RegistrationMgr
    {
    }
}
