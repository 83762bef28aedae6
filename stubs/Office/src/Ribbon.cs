// Stand-in for the VSTO ribbon designer's classes (Microsoft.Office.Tools.Ribbon, VSTO 3.0): called members only.
// Controls keep their name, label, image and state; a button's PerformClick raises Click as Office would.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;

namespace Microsoft.Office.Tools.Ribbon
{
    public enum RibbonControlIdType { Custom, Office }
    public enum RibbonBoxStyle { Horizontal, Vertical }

    public class RibbonControlEventArgs : EventArgs
    {
        public RibbonControlEventArgs(RibbonComponent control) { Control = control; }
        public RibbonComponent Control { get; }
    }

    public class RibbonUIEventArgs : EventArgs { }

    public class RibbonControlId { public RibbonControlIdType ControlIdType { get; set; } public string OfficeId { get; set; } }

    public class RibbonComponent : Component
    {
        public string Name { get; set; }
        public string Label { get; set; }
        public object Tag { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public string ScreenTip { get; set; }
        public string SuperTip { get; set; }
        public string KeyTip { get; set; }
        /// <summary>
        /// The three layout calls have empty bodies in this stub, so designer code that brackets
        /// its setup with them changes nothing, whereas the ribbon designer's classes use them to
        /// hold back and then redo the layout.
        /// </summary>
        public void SuspendLayout() { }
        public void ResumeLayout(bool performLayout) { }
        public void PerformLayout() { }
    }

    public class RibbonControl : RibbonComponent { }

    public class RibbonButton : RibbonControl
    {
        public Image Image { get; set; }
        public bool ShowImage { get; set; }
        public bool ShowLabel { get; set; } = true;
        public Microsoft.Office.Core.RibbonControlSize ControlSize { get; set; }
        public event EventHandler<RibbonControlEventArgs> Click;
        public void PerformClick() { if (Enabled && Click != null) Click(this, new RibbonControlEventArgs(this)); }
    }

    public class RibbonSplitButton : RibbonButton
    {
        public Collection<RibbonControl> Items { get; } = new Collection<RibbonControl>();
    }

    public class RibbonSeparator : RibbonControl { }

    public class RibbonBox : RibbonControl
    {
        public RibbonBoxStyle BoxStyle { get; set; }
        public Collection<RibbonControl> Items { get; } = new Collection<RibbonControl>();
    }

    public class RibbonGroup : RibbonComponent
    {
        public Collection<RibbonControl> Items { get; } = new Collection<RibbonControl>();
    }

    public class RibbonTab : RibbonComponent
    {
        public RibbonControlId ControlId { get; } = new RibbonControlId();
        public Collection<RibbonGroup> Groups { get; } = new Collection<RibbonGroup>();
    }

    public class OfficeRibbon : RibbonComponent
    {
        public string RibbonType { get; set; }
        public Collection<RibbonTab> Tabs { get; } = new Collection<RibbonTab>();
        public event EventHandler<RibbonUIEventArgs> Load;
        /// <summary>What Office does when it shows the ribbon.</summary>
        public void OnLoad() { if (Load != null) Load(this, new RibbonUIEventArgs()); }
    }
}
