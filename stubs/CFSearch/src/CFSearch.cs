// Stands in for the company file search service (CFSearch) (namespace CFSearch): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. Declarations only so far; the members 040 calls come next.
using System;
using System.Windows;
using System.Windows.Controls;

namespace CFSearch
{
    public class FindCompanyFile : Window
    {
    }
}
