// Stand-in for Office's shared library (Microsoft.Office.Core): the Office 2003 CommandBars the add-in builds its
// toolbar and menu from, and the ribbon enum the ribbon designer sets. Called members only; a control keeps its
// caption, state and Click handlers, and Execute() raises Click as a user's press would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Core
{
    public enum MsoBarPosition { msoBarLeft, msoBarTop, msoBarRight, msoBarBottom, msoBarFloating, msoBarPopup }
    public enum MsoControlType { msoControlButton = 1, msoControlPopup = 10 }
    public enum MsoButtonStyle { msoButtonAutomatic = 0, msoButtonIcon = 1, msoButtonCaption = 2, msoButtonIconAndCaption = 3 }
    public enum RibbonControlSize { RibbonControlSizeRegular, RibbonControlSizeLarge }

    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

    public class CommandBarControls : List<CommandBarControl>
    {
        public CommandBarControl Add(object Type, object Id = null, object Parameter = null, object Before = null, object Temporary = null)
        {
            CommandBarControl control = (MsoControlType)Type == MsoControlType.msoControlPopup ? (CommandBarControl)new CommandBarPopup() : new CommandBarButton();
            int before = Before is int ? (int)Before - 1 : Count;
            Insert(Math.Max(0, Math.Min(before, Count)), control);
            return control;
        }
        public new int Count { get { return base.Count; } }
    }

    public class CommandBarControl
    {
        public string Caption { get; set; }
        public string TooltipText { get; set; }
        public string Tag { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public bool BeginGroup { get; set; }
        public void Delete(object Temporary = null) { }
        /// <summary>What Office does when the user picks the control (a button raises Click).</summary>
        public virtual void Execute() { }
    }

    public class CommandBarButton : CommandBarControl
    {
        public MsoButtonStyle Style { get; set; }
        public object Picture { get; set; }
        public object Mask { get; set; }
        public int FaceId { get; set; }
        public event _CommandBarButtonEvents_ClickEventHandler Click;
        /// <summary>What Office does when the user presses the button.</summary>
        public override void Execute()
        {
            bool cancel = false;
            if (Enabled && Click != null) Click(this, ref cancel);
        }
    }

    public class CommandBarPopup : CommandBarControl
    {
        public CommandBarControls Controls { get; } = new CommandBarControls();
    }

    public class CommandBar
    {
        public string Name { get; set; }
        public bool Visible { get; set; }
        public bool Enabled { get; set; } = true;
        public MsoBarPosition Position { get; set; }
        public CommandBarControls Controls { get; } = new CommandBarControls();
        public void Delete() { }
    }

    public class CommandBars : List<CommandBar>
    {
        public CommandBars() { Add(new CommandBar { Name = "Worksheet Menu Bar", Visible = true }); }
        public CommandBar ActiveMenuBar { get { return this[0]; } }
        public CommandBar this[string name] { get { return this.FirstOrDefault(b => b.Name == name); } }
        public CommandBar Add(object Name, object Position, object MenuBar, object Temporary)
        {
            var bar = new CommandBar { Name = (string)Name, Position = (MsoBarPosition)Position };
            Add(bar);
            return bar;
        }
    }
}
