// Stands in for the Doc Center screens (DocCenterUI) (namespace DocCenterUI.ViewModel): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. Declarations only so far; the members 040 calls come next.
using System;
using System.Windows;
using System.Windows.Controls;

namespace DocCenterUI.ViewModel
{
    public class DocCenterCommonState
    {
    }

    public class DocItem
    {
    }

    public class DocRecommendation
    {
    }

    public class AttachDialogViewModel
    {
    }

    public class DocCenterViewModel
    {
    }

    public class MiniDocCenterViewModel
    {
    }
}
