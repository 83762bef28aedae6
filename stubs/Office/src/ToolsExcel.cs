// Stand-in for the VSTO Excel host items (Microsoft.Office.Tools.Excel, VSTO 3.0) and the runtime pieces they rest on
// (RemoteComponent, IHostItemProvider, the cached-data host): called members only. A host item wraps the Excel
// stand-in's workbook or sheet it is handed by its provider; the workbook host item keeps its [Cached] members in the
// document (XML-serialized into the workbook's cached data on save, read back when it starts).
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using XL = Microsoft.Office.Interop.Excel;

namespace Microsoft.VisualStudio.Tools.Office
{
    public class RemoteComponent : Component, ISupportInitialize
    {
        public virtual void BeginInit() { }
        public virtual void EndInit() { }
    }
}

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StartupObjectAttribute : Attribute
    {
        public StartupObjectAttribute(int index) { Index = index; }
        public int Index { get; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class CachedAttribute : Attribute { }

    /// <summary>What the runtime hands a host item: the Office object behind it, found by its cookie.</summary>
    public interface IHostItemProvider
    {
        object GetHostObject(Type primaryType, string primaryCookie);
    }

    /// <summary>The document's data cache: [Cached] members of a host item, by host item and member name.</summary>
    public interface ICachedDataProvider
    {
        bool IsCacheInitialized { get; }
        void FillCachedData(object hostItem);
        void StartCaching(object hostItem, string memberName);
        void StopCaching(object hostItem, string memberName);
        bool IsCached(object hostItem, string memberName);
        bool NeedsFill(object hostItem, string memberName);
    }

    /// <summary>The cache of one Excel stand-in workbook (its CachedData, keyed "host item/member").</summary>
    public class WorkbookDataHost : ICachedDataProvider
    {
        private readonly XL.Workbook _book;
        public WorkbookDataHost(XL.Workbook book) { _book = book; }
        public bool IsCacheInitialized { get { return _book.CachedData.Count > 0; } }
        private static string Key(object hostItem, string member) { return hostItem.GetType().FullName + "/" + member; }
        private static MemberInfo[] CachedMembers(object hostItem)
        {
            return hostItem.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(m => (m is FieldInfo || m is PropertyInfo) && m.IsDefined(typeof(CachedAttribute), true)).ToArray();
        }
        private static Type TypeOf(MemberInfo m) { return m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType; }
        public void FillCachedData(object hostItem)
        {
            foreach (MemberInfo m in CachedMembers(hostItem))
            {
                string xml;
                if (!_book.CachedData.TryGetValue(Key(hostItem, m.Name), out xml)) continue;
                object value = new XmlSerializer(TypeOf(m)).Deserialize(new StringReader(xml));
                if (m is FieldInfo) ((FieldInfo)m).SetValue(hostItem, value); else ((PropertyInfo)m).SetValue(hostItem, value, null);
            }
        }
        /// <summary>Writes the [Cached] members into the document (the runtime does this before each save).</summary>
        public void SaveCachedData(object hostItem)
        {
            foreach (MemberInfo m in CachedMembers(hostItem))
            {
                object value = m is FieldInfo ? ((FieldInfo)m).GetValue(hostItem) : ((PropertyInfo)m).GetValue(hostItem, null);
                if (value == null) { _book.CachedData.Remove(Key(hostItem, m.Name)); continue; }
                var writer = new StringWriter();
                new XmlSerializer(TypeOf(m)).Serialize(writer, value);
                _book.CachedData[Key(hostItem, m.Name)] = writer.ToString();
            }
        }
        public void StartCaching(object hostItem, string memberName) { }
        public void StopCaching(object hostItem, string memberName) { _book.CachedData.Remove(Key(hostItem, memberName)); }
        public bool IsCached(object hostItem, string memberName) { return _book.CachedData.ContainsKey(Key(hostItem, memberName)); }
        public bool NeedsFill(object hostItem, string memberName) { return IsCached(hostItem, memberName); }
    }

    /// <summary>The runtime's view of the document being started: which Office objects the host items wrap.</summary>
    public static class HostContext
    {
        public static IHostItemProvider ItemProvider { get; set; }
        public static ICachedDataProvider DataHost { get; set; }
    }
}

namespace Microsoft.Office.Tools.Excel
{
    using Microsoft.VisualStudio.Tools.Applications.Runtime;

    /// <summary>The host item base both workbook and sheets share: the startup steps the runtime runs.</summary>
    public abstract class HostItem : Microsoft.VisualStudio.Tools.Office.RemoteComponent
    {
        protected HostItem(string primaryCookie, string identifier)
        {
            PrimaryCookie = primaryCookie;
            Identifier = identifier;
            ItemProvider = Microsoft.VisualStudio.Tools.Applications.Runtime.HostContext.ItemProvider;
            DataHost = Microsoft.VisualStudio.Tools.Applications.Runtime.HostContext.DataHost;
        }
        public string PrimaryCookie { get; }
        public string Identifier { get; }
        protected IHostItemProvider ItemProvider { get; }
        /// <summary>
        /// Always null in this stub, whereas the VSTO runtime hands host items a service provider
        /// through this property.
        /// </summary>
        protected IServiceProvider HostContext { get { return null; } }
        protected ICachedDataProvider DataHost { get; }
        public event EventHandler Startup;
        public event EventHandler Shutdown;
        protected virtual void Initialize() { }
        protected virtual void FinishInitialization() { }
        protected virtual void InitializeDataBindings() { }
        protected virtual void OnStartup() { if (Startup != null) Startup(this, EventArgs.Empty); }
        protected virtual void OnShutdown() { if (Shutdown != null) Shutdown(this, EventArgs.Empty); }
        /// <summary>What the runtime does first for every host item of an opening document (Globals are set here).</summary>
        public void RunInitialize()
        {
            Initialize();
            InitializeDataBindings();
        }

        /// <summary>What the runtime does next, once every host item is initialized: Startup is raised.</summary>
        public void RunStartup()
        {
            FinishInitialization();
        }
        /// <summary>What the runtime does when the document closes.</summary>
        public void RunShutdown() { OnShutdown(); }
    }

    public class ActionsPane
    {
        public bool Visible { get; set; }
        /// <summary>
        /// A plain list here, so adding a control only records it, and Visible is only stored; in
        /// VSTO the actions pane is a Windows Forms control whose Controls collection hosts the
        /// added controls in Excel's task pane.
        /// </summary>
        public System.Collections.Generic.List<Control> Controls { get; } = new System.Collections.Generic.List<Control>();
        public void Clear() { Controls.Clear(); }
    }

    public class Workbook : HostItem
    {
        private XL.Workbook _inner;
        public Workbook(string primaryCookie, string identifier) : base(primaryCookie, identifier) { }
        public XL.Workbook InnerObject
        {
            get
            {
                if (_inner == null && ItemProvider != null) _inner = (XL.Workbook)ItemProvider.GetHostObject(typeof(XL.Workbook), PrimaryCookie);
                return _inner;
            }
        }
        /// <summary>The runtime writes the [Cached] members into the document before each save.</summary>
        protected override void Initialize()
        {
            base.Initialize();
            var cache = DataHost as WorkbookDataHost;
            if (cache != null && InnerObject != null)
            {
                InnerObject.BeforeSave += (bool saveAsUI, ref bool cancel) => cache.SaveCachedData(this);
            }
        }
        public XL.Application Application { get { return InnerObject.Application; } }
        public ActionsPane ActionsPane { get; } = new ActionsPane();
        public XL.Sheets Sheets { get { return InnerObject.Sheets; } }
        public XL.Sheets Worksheets { get { return InnerObject.Worksheets; } }
        public XL.Styles Styles { get { return InnerObject.Styles; } }
        public XL.Names Names { get { return InnerObject.Names; } }
        public object ActiveSheet { get { return InnerObject.ActiveSheet; } }
        public string FullName { get { return InnerObject.FullName; } }
        public string Name { get { return InnerObject.Name; } }
        public string Path { get { return InnerObject.Path; } }
        public bool Saved { get { return InnerObject.Saved; } set { InnerObject.Saved = value; } }
        public void Save() { InnerObject.Save(); }
        public void Activate() { InnerObject.Activate(); }
        public void SaveAs(object Filename, object FileFormat = null, object Password = null, object WriteResPassword = null, object ReadOnlyRecommended = null, object CreateBackup = null, XL.XlSaveAsAccessMode AccessMode = XL.XlSaveAsAccessMode.xlNoChange, object ConflictResolution = null, object AddToMru = null, object TextCodepage = null, object TextVisualLayout = null, object Local = null)
        {
            InnerObject.SaveAs(Filename, FileFormat, Password, WriteResPassword, ReadOnlyRecommended, CreateBackup, AccessMode);
        }
        public void SaveCopyAs(object Filename) { InnerObject.SaveCopyAs(Filename); }
        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null) { InnerObject.Close(SaveChanges, Filename, RouteWorkbook); }
        public event XL.WorkbookEvents_WindowActivateEventHandler WindowActivate { add { InnerObject.WindowActivate += value; } remove { InnerObject.WindowActivate -= value; } }
        public event XL.WorkbookEvents_ActivateEventHandler ActivateEvent { add { InnerObject.ActivateEvent += value; } remove { InnerObject.ActivateEvent -= value; } }
        public event XL.WorkbookEvents_DeactivateEventHandler Deactivate { add { InnerObject.Deactivate += value; } remove { InnerObject.Deactivate -= value; } }
        public event XL.WorkbookEvents_BeforeSaveEventHandler BeforeSave { add { InnerObject.BeforeSave += value; } remove { InnerObject.BeforeSave -= value; } }
        public event XL.WorkbookEvents_SheetActivateEventHandler SheetActivate { add { InnerObject.SheetActivate += value; } remove { InnerObject.SheetActivate -= value; } }
        public event XL.WorkbookEvents_SheetDeactivateEventHandler SheetDeactivate { add { InnerObject.SheetDeactivate += value; } remove { InnerObject.SheetDeactivate -= value; } }
    }

    public class Worksheet : HostItem
    {
        private XL.Worksheet _inner;
        public Worksheet(string primaryCookie, string identifier) : base(primaryCookie, identifier) { }
        public XL.Worksheet InnerObject
        {
            get
            {
                if (_inner == null && ItemProvider != null) _inner = (XL.Worksheet)ItemProvider.GetHostObject(typeof(XL.Worksheet), PrimaryCookie);
                return _inner;
            }
        }
        public string Name { get { return InnerObject.Name; } set { InnerObject.Name = value; } }
        public string CodeName { get { return InnerObject.CodeName; } }
        public XL.XlSheetVisibility Visible { get { return InnerObject.Visible; } set { InnerObject.Visible = value; } }
        public XL.Range Cells { get { return InnerObject.Cells; } }
        public XL.Range get_Range(object cell1, object cell2 = null) { return InnerObject.get_Range(cell1, cell2); }
        public XL.PageSetup PageSetup { get { return InnerObject.PageSetup; } }
        public void Select(object replace = null) { InnerObject.Select(replace); }
        public void Activate() { InnerObject.Activate(); }
        public void Protect(object Password = null) { InnerObject.Protect(Password); }
        public void Unprotect(object Password = null) { InnerObject.Unprotect(Password); }
    }

    /// <summary>A host control over a workbook name: Value2 reads and writes the cell the name refers to.</summary>
    public class NamedRange : Microsoft.VisualStudio.Tools.Office.RemoteComponent
    {
        private readonly Worksheet _container;
        /// <summary>
        /// hostItemProvider, serviceProvider and primaryCookie are ignored in this stub, unlike
        /// VSTO, which uses them to reach the range; here the range is looked up again on each
        /// access by name in the container sheet's workbook, and the lookup throws
        /// InvalidOperationException once that name is gone.
        /// </summary>
        public NamedRange(IHostItemProvider hostItemProvider, IServiceProvider serviceProvider, string primaryCookie, object container, string identifier)
        {
            _container = (Worksheet)container;
            Name = identifier;
        }
        public string Name { get; }
        public XL.Range InnerObject
        {
            get
            {
                XL.Name name = _container.InnerObject.Parent.Names.Item(Name);
                if (name == null) throw new InvalidOperationException("The workbook has no name " + Name);
                return name.RefersToRange;
            }
        }
        public object Value2 { get { return InnerObject.Value2; } set { InnerObject.Value2 = value; } }
        public object Formula { get { return InnerObject.Formula; } set { InnerObject.Formula = value; } }
        public object NumberFormat { get { return InnerObject.NumberFormat; } set { InnerObject.NumberFormat = value; } }
    }
}

namespace Microsoft.Office.Tools.Excel.Extensions
{
    /// <summary>The VSTO host-item lookups over an Excel object (none is called by the add-in beyond the namespace).</summary>
    public static class WorkbookExtensions
    {
    }
}
