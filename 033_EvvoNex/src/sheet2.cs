/*
 * Exposes the Excel worksheet "Sheet2" to VSTO code as a host item whose fields are NamedRange
 * controls, each tied to the workbook defined name with the same text. The VSTO base class drives
 * the lifecycle through the overrides here. Initialize publishes the instance through
 * Globals.Sheet2, restores cached data, creates the named ranges and runs them through
 * BeginInit/EndInit. FinishInitialization then wires the Startup and Shutdown handlers and raises
 * Startup, and InitializeDataBindings puts a second begin/end bracket around BindToData. The named
 * range fields stay null until InitializeControls runs, and OnShutdown disposes them in reverse
 * declaration order before calling the base class.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Tools.Excel;
using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;

namespace EvvoNex
{
	/// <summary>
	/// The class is sealed and derives from the VSTO Worksheet host item, so the base class decides
	/// when Initialize, FinishInitialization, InitializeDataBindings and OnShutdown run. The
	/// PermissionSet attribute demands full trust of callers. The StartupObject attribute carries a
	/// number that is left exactly as written here.
	/// </summary>
	[global::Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObjectAttribute(2), global::System.Security.Permissions.PermissionSetAttribute(global::System.Security.Permissions.SecurityAction.Demand, Name="FullTrust")]
	public sealed class Sheet2 : Microsoft.Office.Tools.Excel.Worksheet
	{
		#region Private Members
		
		/// <summary>
		/// Holds Type.Missing, the value Excel interop calls take for omitted optional arguments.
		/// Only a caller that needs a placeholder argument for a COM method would read it.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
		private object missing = System.Type.Missing;

		#endregion
		#region Ctor
		
		/// <summary>
		/// Passes "Sheet2" as both base constructor arguments; these strings identify the host item
		/// to the VSTO base, so renaming the class alone does not change which sheet it stands for.
		/// The body is empty: none of the named range fields is created here, and they remain null
		/// until Initialize calls InitializeControls.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public Sheet2() : 
				base("Sheet2", "Sheet2")
		{
		}

		#endregion
		#region Workbook-Cached Rows and Columns

		#endregion
		#region Controls

		
		#region Base Members

		#endregion
		#region Named Ranges
		
		/// <summary>
		/// The named range fields below are internal, so any code in this assembly can reach them
		/// once initialization has run. Each is assigned only in InitializeControls, where it is
		/// bound to the workbook defined name whose text matches the field name. Reading one of
		/// them before that point yields null.
		/// </summary>
		internal global::Microsoft.Office.Tools.Excel.NamedRange Accountant_Firm_Name;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Accountant_Federal_EIN;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Accountant_Initials;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Accountant_Address1;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Accountant_Address2;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Accountant_City;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Accountant_Zip;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Accountant_State;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Accountant_Phone;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Accountant_Fax;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Accountant_Email;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Accountant_Website;
		
		/// <summary>
		/// Declared after the contact fields, yet it is created, begun and disposed in the same
		/// position it holds here. The mirrored order of EndInit and Dispose is keyed to this
		/// declaration order rather than to any grouping by name.
		/// </summary>
		internal global::Microsoft.Office.Tools.Excel.NamedRange Accountant_Name;
		
		/// <summary>
		/// The client block covers the company name, four address lines, city, state, zip, country
		/// and contact fields. Each is bound by a literal string in InitializeControls, so renaming
		/// a defined name in the workbook needs the matching string there changed too.
		/// </summary>
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Company_Name;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Address1;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Address2;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Address3;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Address4;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_City;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_State;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Zip;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Country;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Phone;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Fax;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Email;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Website;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Company_Type;
		
		/// <summary>
		/// The Client_Legal_ block repeats the client address shape, with company name, four
		/// address lines, city, state, zip and country, as ranges separate from the plain Client_
		/// ones. Writing to one block has no effect on the other through this class.
		/// </summary>
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Legal_Company_Name;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Legal_Address1;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Legal_Address2;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Legal_Address3;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Legal_Address4;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Legal_City;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Legal_State;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Legal_Zip;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Legal_Country;
		
		/// <summary>
		/// Client_Federal_EIN is the last of the first client block. Its place here sets the point
		/// in the lifecycle lists where Basis and the statement date ranges start.
		/// </summary>
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Federal_EIN;
		
		/// <summary>
		/// Basis is the unsuffixed range, while Basis_3 through Basis_17 further down are separate
		/// fields with their own defined names. Writing one of them leaves the others unchanged
		/// through this class.
		/// </summary>
		internal global::Microsoft.Office.Tools.Excel.NamedRange Basis;
		
		/// <summary>
		/// Statement_Date, Statement_To_Date and Statement_From_Date are three separate ranges.
		/// Nothing in this class links their values or checks that the from date precedes the to
		/// date.
		/// </summary>
		internal global::Microsoft.Office.Tools.Excel.NamedRange Statement_Date;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Statement_To_Date;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Statement_From_Date;
		
		/// <summary>
		/// Formatted_Statement_Date is the unsuffixed member of the Formatted_Statement_Date
		/// family. The numbered variants declared below each bind their own defined name rather
		/// than pointing at this range.
		/// </summary>
		internal global::Microsoft.Office.Tools.Excel.NamedRange Formatted_Statement_Date;
		
		/// <summary>
		/// Client_SSN sits between the statement date fields in declaration order. Because
		/// EndInitialization and OnShutdown mirror that order, it is also handled between them
		/// there.
		/// </summary>
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_SSN;
		
		/// <summary>
		/// Formatted_Statement_Date_3, with an underscore, and Formatted_Statement_Date3, without
		/// one, are distinct fields bound to distinct defined-name strings. Merging them would drop
		/// one binding from the workbook.
		/// </summary>
		internal global::Microsoft.Office.Tools.Excel.NamedRange Formatted_Statement_Date_3;
		
		/// <summary>
		/// Formatted_Statement_Date3 is matched by the literal "Formatted_Statement_Date3" in
		/// InitializeControls. Dropping it from one lifecycle list but not from the others would
		/// leave a range begun without being ended, or created without being disposed.
		/// </summary>
		internal global::Microsoft.Office.Tools.Excel.NamedRange Formatted_Statement_Date3;
		
		/// <summary>
		/// The numbered variants run continuously from Formatted_Statement_Date_4 to
		/// Formatted_Statement_Date_26. A new variant added here also needs a constructor call,
		/// BeginInit and EndInit calls, and a Dispose call in every lifecycle method below.
		/// </summary>
		internal global::Microsoft.Office.Tools.Excel.NamedRange Formatted_Statement_Date_4;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Formatted_Statement_Date_5;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Formatted_Statement_Date_6;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Formatted_Statement_Date_7;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Formatted_Statement_Date_8;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Formatted_Statement_Date_9;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Formatted_Statement_Date_10;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Formatted_Statement_Date_11;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Formatted_Statement_Date_12;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Formatted_Statement_Date_13;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Formatted_Statement_Date_14;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Formatted_Statement_Date_15;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Formatted_Statement_Date_16;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Formatted_Statement_Date_17;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Formatted_Statement_Date_18;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Formatted_Statement_Date_19;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Formatted_Statement_Date_20;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Formatted_Statement_Date_21;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Formatted_Statement_Date_22;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Formatted_Statement_Date_23;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Formatted_Statement_Date_24;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Formatted_Statement_Date_25;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Formatted_Statement_Date_26;
		
		/// <summary>
		/// Basis_3 through Basis_17 form a contiguous numbered series alongside the unsuffixed
		/// Basis field. Each is its own range with its own defined-name string.
		/// </summary>
		internal global::Microsoft.Office.Tools.Excel.NamedRange Basis_3;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Basis_4;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Basis_5;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Basis_6;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Basis_7;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Basis_8;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Basis_9;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Basis_10;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Basis_11;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Basis_12;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Basis_13;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Basis_14;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Basis_15;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Basis_16;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Basis_17;
		
		/// <summary>
		/// A second accountant block adds Province, Business_Number, Postal_Code,
		/// Employers_PAYE_Reference, County and Postcode. These are separate ranges from
		/// Accountant_State and Accountant_Zip, and no value is copied between them by this class.
		/// </summary>
		internal global::Microsoft.Office.Tools.Excel.NamedRange Accountant_Province;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Accountant_Business_Number;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Accountant_Postal_Code;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Accountant_Employers_PAYE_Reference;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Accountant_County;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Accountant_Postcode;
		
		/// <summary>
		/// Client_Legal_Province and Client_Legal_Postal_Code extend the Client_Legal_ address
		/// block. Client_Legal_County and Client_Legal_Postcode follow a few fields later.
		/// </summary>
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Legal_Province;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Legal_Postal_Code;
		
		/// <summary>
		/// Client_Province, Client_Postal_Code, Client_Business_Number and Client_SIN extend the
		/// plain client block. They are declared late, so they are among the first ranges disposed
		/// at shutdown.
		/// </summary>
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Province;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Postal_Code;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Business_Number;
		
		/// <summary>
		/// Client_SIN is a separate range from Client_SSN declared earlier. Each is matched by its
		/// own literal string in InitializeControls.
		/// </summary>
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_SIN;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Legal_County;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Legal_Postcode;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_County;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Postcode;
		
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_Employers_PAYE_Reference;
		
		/// <summary>
		/// Client_NI_No is the last field declared, so it is the last range created and begun and
		/// the first one ended in EndInitialization and disposed in OnShutdown.
		/// </summary>
		internal global::Microsoft.Office.Tools.Excel.NamedRange Client_NI_No;

		#endregion
		#endregion
		#region Worksheet Events

		/// <summary>
		/// Handles the Startup event once InternalStartup has attached it. FinishInitialization
		/// attaches the handler before calling OnStartup, so when this runs, Initialize has already
		/// created the named ranges and it may use them. The body is empty.
		/// </summary>
		private void Sheet2_Startup(object sender, System.EventArgs e)
		{
		}
		
		/// <summary>
		/// Handles the Shutdown event after InternalStartup attaches it. The body is empty, so any
		/// cleanup added here runs alongside, not instead of, the range disposal that OnShutdown
		/// performs.
		/// </summary>
		private void Sheet2_Shutdown(object sender, System.EventArgs e)
		{
		}

		#region VSTO Designer generated code

		
		/// <summary>
		/// Attaches the two lifecycle handlers. It runs from FinishInitialization, and it must run
		/// before OnStartup there, or Sheet2_Startup would miss the Startup event.
		/// </summary>
		private void InternalStartup()
		{
			// Subscribes with +=, so a second call to InternalStartup would attach the handler
			// twice and it would then run twice per Startup.
			this.Startup += new System.EventHandler(this.Sheet2_Startup);
			// Attaches Sheet2_Shutdown in the same way. Like the line above, it is wired once per
			// FinishInitialization call.
			this.Shutdown += new System.EventHandler(this.Sheet2_Shutdown);
		}

		#endregion
		#endregion
		#region Worksheet Cached Data Methods

		/// <summary>
		/// Prepares the instance in a fixed order. Base setup runs first, then global registration,
		/// cached data restore, named range creation, the component begin/end pass, and data setup.
		/// Later steps need earlier ones: InitializeComponents casts the named range fields, so
		/// running it before InitializeControls would throw a NullReferenceException on the first
		/// null field.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0"), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override void Initialize()
		{
			// Runs first, ahead of the code below that reads base members such as DataHost,
			// ItemProvider and HostContext.
			base.Initialize();
			// Publishes this instance through Globals.Sheet2 before any named range exists. From
			// here until InitializeControls returns, code that reaches the sheet through Globals
			// sees an object whose range fields are still null.
			global::EvvoNex.Globals.Sheet2 = this;
			// Turns on visual styles for Windows Forms controls in the process. It runs before any
			// control-creating step below so that later-created controls pick up the themed look.
			global::System.Windows.Forms.Application.EnableVisualStyles();
			// Restores cached values before the named ranges are created. The cached-data step
			// does not depend on the range fields.
			this.InitializeCachedData();
			// Creates the NamedRange objects and assigns the fields. All later steps that
			// dereference those fields depend on this line.
			this.InitializeControls();
			// Runs the ISupportInitialize begin/end pass over the freshly created ranges and the
			// sheet itself.
			this.InitializeComponents();
			// Runs InitializeData last. It has no statements, so at present it adds no work after
			// the components are initialized.
			this.InitializeData();
		}
		
		/// <summary>
		/// Completes startup once Initialize has finished. It wires the event handlers and then
		/// raises Startup, so user startup code sees fully created named ranges.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override void FinishInitialization()
		{
			// Attaches the handlers first. Swapping this with the next line would raise Startup
			// while no handler is attached yet.
			this.InternalStartup();
			// Raises Startup through the base class. Sheet2_Startup, attached just above, receives
			// it.
			this.OnStartup();
		}

		/// <summary>
		/// Brackets BindToData between BeginInitialization and EndInitialization, so any bindings
		/// it sets up are applied while the sheet and its ranges are in initialization mode.
		/// Because BeginInitialization dereferences every range field, this must not run before
		/// Initialize has called InitializeControls.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0"), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override void InitializeDataBindings()
		{
			// Opens initialization on the sheet and then on each range, in declaration order.
			this.BeginInitialization();
			// BindToData has no statements, so with it empty the whole method only opens and
			// closes initialization.
			this.BindToData();
			// Closes initialization in the reverse of the order BeginInitialization opened it.
			this.EndInitialization();
		}

		/// <summary>
		/// Refills cached members from the document's data cache when there is one. There are three
		/// outcomes: no DataHost, so nothing happens; a DataHost whose cache is not initialized, so
		/// nothing happens; or an initialized cache, which is copied into this object.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0"), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		private void InitializeCachedData()
		{
			// Without a data host there is no cache to read. Returning here keeps the next line
			// from dereferencing a null DataHost.
			if (this.DataHost == null)
			{
				return;
			}
			// Only an initialized cache is filled from. An uninitialized one is left alone and the
			// method falls through with no action.
			if (this.DataHost.IsCacheInitialized)
			{
				// Hands this instance to the data host so that it can write cached values back
				// into this object's cached members.
				this.DataHost.FillCachedData(this);
			}
		}

		/// <summary>
		/// Final data setup step of Initialize. Its body is empty, so Initialize finishes right
		/// after InitializeComponents.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private void InitializeData()
		{
		}

		/// <summary>
		/// Called between BeginInitialization and EndInitialization by InitializeDataBindings. It
		/// is empty, so no data binding is set up on any range.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private void BindToData()
		{
		}
		
		#region Begin/End Initialization

		/// <summary>
		/// Registers the member named by MemberName with the data host for caching in the document.
		/// It dereferences DataHost with no null check, so calling it when InitializeCachedData
		/// would have returned early throws a NullReferenceException.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0"), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		private void StartCaching(string MemberName)
		{
			// Passes this instance together with the name, so the host identifies the member by
			// owner and name. A wrong name string refers to a different member or to none.
			this.DataHost.StartCaching(this, MemberName);
		}
		
		/// <summary>
		/// Reverses StartCaching for the named member through the same data host. It has the same
		/// non-null DataHost precondition.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0"), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		private void StopCaching(string MemberName)
		{
			// Uses the same owner-and-name pair as StartCaching, so the name must match the one
			// that was registered.
			this.DataHost.StopCaching(this, MemberName);
		}
		
		/// <summary>
		/// Asks the data host whether the named member is currently cached, returning its answer
		/// directly. It has the same non-null DataHost precondition as the other helpers.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0"), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		private bool IsCached(string MemberName)
		{
			// Returns the host's answer unchanged. This method adds no caching logic of its own.
			return this.DataHost.IsCached(this, MemberName);
		}
		
		/// <summary>
		/// Opens ISupportInitialize mode on the sheet and then on each named range, in declaration
		/// order. EndInitialization closes them in exact reverse, so the sheet is the outermost
		/// scope, opened first and closed last. A range added to one list must be added to the
		/// other.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0"), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		private void BeginInitialization()
		{
			// Opens initialization on the sheet before any range, so the sheet's scope encloses
			// all of theirs.
			this.BeginInit();
			// Range BeginInit calls start here and follow the field declaration order down to
			// Client_NI_No. Any field still null at this point throws here.
			this.Accountant_Firm_Name.BeginInit();
			this.Accountant_Federal_EIN.BeginInit();
			this.Accountant_Initials.BeginInit();
			this.Accountant_Address1.BeginInit();
			this.Accountant_Address2.BeginInit();
			this.Accountant_City.BeginInit();
			this.Accountant_Zip.BeginInit();
			this.Accountant_State.BeginInit();
			this.Accountant_Phone.BeginInit();
			this.Accountant_Fax.BeginInit();
			this.Accountant_Email.BeginInit();
			this.Accountant_Website.BeginInit();
			this.Accountant_Name.BeginInit();
			this.Client_Company_Name.BeginInit();
			this.Client_Address1.BeginInit();
			this.Client_Address2.BeginInit();
			this.Client_Address3.BeginInit();
			this.Client_Address4.BeginInit();
			this.Client_City.BeginInit();
			this.Client_State.BeginInit();
			this.Client_Zip.BeginInit();
			this.Client_Country.BeginInit();
			this.Client_Phone.BeginInit();
			this.Client_Fax.BeginInit();
			this.Client_Email.BeginInit();
			this.Client_Website.BeginInit();
			this.Client_Company_Type.BeginInit();
			this.Client_Legal_Company_Name.BeginInit();
			this.Client_Legal_Address1.BeginInit();
			this.Client_Legal_Address2.BeginInit();
			this.Client_Legal_Address3.BeginInit();
			this.Client_Legal_Address4.BeginInit();
			this.Client_Legal_City.BeginInit();
			this.Client_Legal_State.BeginInit();
			this.Client_Legal_Zip.BeginInit();
			this.Client_Legal_Country.BeginInit();
			this.Client_Federal_EIN.BeginInit();
			this.Basis.BeginInit();
			this.Statement_Date.BeginInit();
			this.Statement_To_Date.BeginInit();
			this.Statement_From_Date.BeginInit();
			this.Formatted_Statement_Date.BeginInit();
			this.Client_SSN.BeginInit();
			this.Formatted_Statement_Date_3.BeginInit();
			this.Formatted_Statement_Date3.BeginInit();
			this.Formatted_Statement_Date_4.BeginInit();
			this.Formatted_Statement_Date_5.BeginInit();
			this.Formatted_Statement_Date_6.BeginInit();
			this.Formatted_Statement_Date_7.BeginInit();
			this.Formatted_Statement_Date_8.BeginInit();
			this.Formatted_Statement_Date_9.BeginInit();
			this.Formatted_Statement_Date_10.BeginInit();
			this.Formatted_Statement_Date_11.BeginInit();
			this.Formatted_Statement_Date_12.BeginInit();
			this.Formatted_Statement_Date_13.BeginInit();
			this.Formatted_Statement_Date_14.BeginInit();
			this.Formatted_Statement_Date_15.BeginInit();
			this.Formatted_Statement_Date_16.BeginInit();
			this.Formatted_Statement_Date_17.BeginInit();
			this.Formatted_Statement_Date_18.BeginInit();
			this.Formatted_Statement_Date_19.BeginInit();
			this.Formatted_Statement_Date_20.BeginInit();
			this.Formatted_Statement_Date_21.BeginInit();
			this.Formatted_Statement_Date_22.BeginInit();
			this.Formatted_Statement_Date_23.BeginInit();
			this.Formatted_Statement_Date_24.BeginInit();
			this.Formatted_Statement_Date_25.BeginInit();
			this.Formatted_Statement_Date_26.BeginInit();
			this.Basis_3.BeginInit();
			this.Basis_4.BeginInit();
			this.Basis_5.BeginInit();
			this.Basis_6.BeginInit();
			this.Basis_7.BeginInit();
			this.Basis_8.BeginInit();
			this.Basis_9.BeginInit();
			this.Basis_10.BeginInit();
			this.Basis_11.BeginInit();
			this.Basis_12.BeginInit();
			this.Basis_13.BeginInit();
			this.Basis_14.BeginInit();
			this.Basis_15.BeginInit();
			this.Basis_16.BeginInit();
			this.Basis_17.BeginInit();
			this.Accountant_Province.BeginInit();
			this.Accountant_Business_Number.BeginInit();
			this.Accountant_Postal_Code.BeginInit();
			this.Accountant_Employers_PAYE_Reference.BeginInit();
			this.Accountant_County.BeginInit();
			this.Accountant_Postcode.BeginInit();
			this.Client_Legal_Province.BeginInit();
			this.Client_Legal_Postal_Code.BeginInit();
			this.Client_Province.BeginInit();
			this.Client_Postal_Code.BeginInit();
			this.Client_Business_Number.BeginInit();
			this.Client_SIN.BeginInit();
			this.Client_Legal_County.BeginInit();
			this.Client_Legal_Postcode.BeginInit();
			this.Client_County.BeginInit();
			this.Client_Postcode.BeginInit();
			this.Client_Employers_PAYE_Reference.BeginInit();
			// Client_NI_No is opened last, matching its place as the final declared field.
			// EndInitialization closes it first.
			this.Client_NI_No.BeginInit();
		}

		/// <summary>
		/// Closes the initialization scopes opened by BeginInitialization, in reverse order: the
		/// last range opened is the first closed, and the sheet is closed last. Keeping the two
		/// lists mirrored is what keeps each scope properly nested.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0"), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private void EndInitialization()
		{
			// Client_NI_No is closed first because it was opened last.
			this.Client_NI_No.EndInit();
			this.Client_Employers_PAYE_Reference.EndInit();
			this.Client_Postcode.EndInit();
			this.Client_County.EndInit();
			this.Client_Legal_Postcode.EndInit();
			this.Client_Legal_County.EndInit();
			this.Client_SIN.EndInit();
			this.Client_Business_Number.EndInit();
			this.Client_Postal_Code.EndInit();
			this.Client_Province.EndInit();
			this.Client_Legal_Postal_Code.EndInit();
			this.Client_Legal_Province.EndInit();
			this.Accountant_Postcode.EndInit();
			this.Accountant_County.EndInit();
			this.Accountant_Employers_PAYE_Reference.EndInit();
			this.Accountant_Postal_Code.EndInit();
			this.Accountant_Business_Number.EndInit();
			this.Accountant_Province.EndInit();
			this.Basis_17.EndInit();
			this.Basis_16.EndInit();
			this.Basis_15.EndInit();
			this.Basis_14.EndInit();
			this.Basis_13.EndInit();
			this.Basis_12.EndInit();
			this.Basis_11.EndInit();
			this.Basis_10.EndInit();
			this.Basis_9.EndInit();
			this.Basis_8.EndInit();
			this.Basis_7.EndInit();
			this.Basis_6.EndInit();
			this.Basis_5.EndInit();
			this.Basis_4.EndInit();
			this.Basis_3.EndInit();
			this.Formatted_Statement_Date_26.EndInit();
			this.Formatted_Statement_Date_25.EndInit();
			this.Formatted_Statement_Date_24.EndInit();
			this.Formatted_Statement_Date_23.EndInit();
			this.Formatted_Statement_Date_22.EndInit();
			this.Formatted_Statement_Date_21.EndInit();
			this.Formatted_Statement_Date_20.EndInit();
			this.Formatted_Statement_Date_19.EndInit();
			this.Formatted_Statement_Date_18.EndInit();
			this.Formatted_Statement_Date_17.EndInit();
			this.Formatted_Statement_Date_16.EndInit();
			this.Formatted_Statement_Date_15.EndInit();
			this.Formatted_Statement_Date_14.EndInit();
			this.Formatted_Statement_Date_13.EndInit();
			this.Formatted_Statement_Date_12.EndInit();
			this.Formatted_Statement_Date_11.EndInit();
			this.Formatted_Statement_Date_10.EndInit();
			this.Formatted_Statement_Date_9.EndInit();
			this.Formatted_Statement_Date_8.EndInit();
			this.Formatted_Statement_Date_7.EndInit();
			this.Formatted_Statement_Date_6.EndInit();
			this.Formatted_Statement_Date_5.EndInit();
			this.Formatted_Statement_Date_4.EndInit();
			this.Formatted_Statement_Date3.EndInit();
			this.Formatted_Statement_Date_3.EndInit();
			this.Client_SSN.EndInit();
			this.Formatted_Statement_Date.EndInit();
			this.Statement_From_Date.EndInit();
			this.Statement_To_Date.EndInit();
			this.Statement_Date.EndInit();
			this.Basis.EndInit();
			this.Client_Federal_EIN.EndInit();
			this.Client_Legal_Country.EndInit();
			this.Client_Legal_Zip.EndInit();
			this.Client_Legal_State.EndInit();
			this.Client_Legal_City.EndInit();
			this.Client_Legal_Address4.EndInit();
			this.Client_Legal_Address3.EndInit();
			this.Client_Legal_Address2.EndInit();
			this.Client_Legal_Address1.EndInit();
			this.Client_Legal_Company_Name.EndInit();
			this.Client_Company_Type.EndInit();
			this.Client_Website.EndInit();
			this.Client_Email.EndInit();
			this.Client_Fax.EndInit();
			this.Client_Phone.EndInit();
			this.Client_Country.EndInit();
			this.Client_Zip.EndInit();
			this.Client_State.EndInit();
			this.Client_City.EndInit();
			this.Client_Address4.EndInit();
			this.Client_Address3.EndInit();
			this.Client_Address2.EndInit();
			this.Client_Address1.EndInit();
			this.Client_Company_Name.EndInit();
			this.Accountant_Name.EndInit();
			this.Accountant_Website.EndInit();
			this.Accountant_Email.EndInit();
			this.Accountant_Fax.EndInit();
			this.Accountant_Phone.EndInit();
			this.Accountant_State.EndInit();
			this.Accountant_Zip.EndInit();
			this.Accountant_City.EndInit();
			this.Accountant_Address2.EndInit();
			this.Accountant_Address1.EndInit();
			this.Accountant_Initials.EndInit();
			this.Accountant_Federal_EIN.EndInit();
			// Accountant_Firm_Name was the first range opened, so it is the last range closed,
			// just before the sheet.
			this.Accountant_Firm_Name.EndInit();
			// Closes the sheet's own scope last, after every range inside it has finished
			// initializing.
			this.EndInit();
		}
		
		#endregion

		/// <summary>
		/// Creates one NamedRange per field from the base class's ItemProvider and HostContext,
		/// passing this sheet as the container. The string given twice in each call is the defined
		/// name in the workbook, and it matches the field name. Because the string is a literal,
		/// renaming a field does not change which defined name it binds to.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0"), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private void InitializeControls()
		{
			// Creation follows declaration order, starting with Accountant_Firm_Name. A later line
			// that reuses the same field name would replace the earlier object without disposing
			// it.
			this.Accountant_Firm_Name = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Accountant_Firm_Name", this, "Accountant_Firm_Name");
			this.Accountant_Federal_EIN = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Accountant_Federal_EIN", this, "Accountant_Federal_EIN");
			this.Accountant_Initials = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Accountant_Initials", this, "Accountant_Initials");
			this.Accountant_Address1 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Accountant_Address1", this, "Accountant_Address1");
			this.Accountant_Address2 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Accountant_Address2", this, "Accountant_Address2");
			this.Accountant_City = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Accountant_City", this, "Accountant_City");
			this.Accountant_Zip = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Accountant_Zip", this, "Accountant_Zip");
			this.Accountant_State = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Accountant_State", this, "Accountant_State");
			this.Accountant_Phone = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Accountant_Phone", this, "Accountant_Phone");
			this.Accountant_Fax = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Accountant_Fax", this, "Accountant_Fax");
			this.Accountant_Email = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Accountant_Email", this, "Accountant_Email");
			this.Accountant_Website = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Accountant_Website", this, "Accountant_Website");
			this.Accountant_Name = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Accountant_Name", this, "Accountant_Name");
			this.Client_Company_Name = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Company_Name", this, "Client_Company_Name");
			this.Client_Address1 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Address1", this, "Client_Address1");
			this.Client_Address2 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Address2", this, "Client_Address2");
			this.Client_Address3 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Address3", this, "Client_Address3");
			this.Client_Address4 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Address4", this, "Client_Address4");
			this.Client_City = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_City", this, "Client_City");
			this.Client_State = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_State", this, "Client_State");
			this.Client_Zip = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Zip", this, "Client_Zip");
			this.Client_Country = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Country", this, "Client_Country");
			this.Client_Phone = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Phone", this, "Client_Phone");
			this.Client_Fax = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Fax", this, "Client_Fax");
			this.Client_Email = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Email", this, "Client_Email");
			this.Client_Website = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Website", this, "Client_Website");
			this.Client_Company_Type = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Company_Type", this, "Client_Company_Type");
			this.Client_Legal_Company_Name = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Legal_Company_Name", this, "Client_Legal_Company_Name");
			this.Client_Legal_Address1 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Legal_Address1", this, "Client_Legal_Address1");
			this.Client_Legal_Address2 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Legal_Address2", this, "Client_Legal_Address2");
			this.Client_Legal_Address3 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Legal_Address3", this, "Client_Legal_Address3");
			this.Client_Legal_Address4 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Legal_Address4", this, "Client_Legal_Address4");
			this.Client_Legal_City = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Legal_City", this, "Client_Legal_City");
			this.Client_Legal_State = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Legal_State", this, "Client_Legal_State");
			this.Client_Legal_Zip = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Legal_Zip", this, "Client_Legal_Zip");
			this.Client_Legal_Country = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Legal_Country", this, "Client_Legal_Country");
			this.Client_Federal_EIN = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Federal_EIN", this, "Client_Federal_EIN");
			this.Basis = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Basis", this, "Basis");
			this.Statement_Date = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Statement_Date", this, "Statement_Date");
			this.Statement_To_Date = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Statement_To_Date", this, "Statement_To_Date");
			this.Statement_From_Date = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Statement_From_Date", this, "Statement_From_Date");
			this.Formatted_Statement_Date = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Formatted_Statement_Date", this, "Formatted_Statement_Date");
			this.Client_SSN = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_SSN", this, "Client_SSN");
			// Binds the underscore variant "Formatted_Statement_Date_3". The next line binds the
			// separate name "Formatted_Statement_Date3".
			this.Formatted_Statement_Date_3 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Formatted_Statement_Date_3", this, "Formatted_Statement_Date_3");
			// Binds "Formatted_Statement_Date3", the defined name that differs from the line above
			// only by the missing underscore.
			this.Formatted_Statement_Date3 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Formatted_Statement_Date3", this, "Formatted_Statement_Date3");
			this.Formatted_Statement_Date_4 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Formatted_Statement_Date_4", this, "Formatted_Statement_Date_4");
			this.Formatted_Statement_Date_5 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Formatted_Statement_Date_5", this, "Formatted_Statement_Date_5");
			this.Formatted_Statement_Date_6 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Formatted_Statement_Date_6", this, "Formatted_Statement_Date_6");
			this.Formatted_Statement_Date_7 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Formatted_Statement_Date_7", this, "Formatted_Statement_Date_7");
			this.Formatted_Statement_Date_8 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Formatted_Statement_Date_8", this, "Formatted_Statement_Date_8");
			this.Formatted_Statement_Date_9 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Formatted_Statement_Date_9", this, "Formatted_Statement_Date_9");
			this.Formatted_Statement_Date_10 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Formatted_Statement_Date_10", this, "Formatted_Statement_Date_10");
			this.Formatted_Statement_Date_11 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Formatted_Statement_Date_11", this, "Formatted_Statement_Date_11");
			this.Formatted_Statement_Date_12 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Formatted_Statement_Date_12", this, "Formatted_Statement_Date_12");
			this.Formatted_Statement_Date_13 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Formatted_Statement_Date_13", this, "Formatted_Statement_Date_13");
			this.Formatted_Statement_Date_14 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Formatted_Statement_Date_14", this, "Formatted_Statement_Date_14");
			this.Formatted_Statement_Date_15 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Formatted_Statement_Date_15", this, "Formatted_Statement_Date_15");
			this.Formatted_Statement_Date_16 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Formatted_Statement_Date_16", this, "Formatted_Statement_Date_16");
			this.Formatted_Statement_Date_17 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Formatted_Statement_Date_17", this, "Formatted_Statement_Date_17");
			this.Formatted_Statement_Date_18 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Formatted_Statement_Date_18", this, "Formatted_Statement_Date_18");
			this.Formatted_Statement_Date_19 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Formatted_Statement_Date_19", this, "Formatted_Statement_Date_19");
			this.Formatted_Statement_Date_20 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Formatted_Statement_Date_20", this, "Formatted_Statement_Date_20");
			this.Formatted_Statement_Date_21 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Formatted_Statement_Date_21", this, "Formatted_Statement_Date_21");
			this.Formatted_Statement_Date_22 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Formatted_Statement_Date_22", this, "Formatted_Statement_Date_22");
			this.Formatted_Statement_Date_23 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Formatted_Statement_Date_23", this, "Formatted_Statement_Date_23");
			this.Formatted_Statement_Date_24 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Formatted_Statement_Date_24", this, "Formatted_Statement_Date_24");
			this.Formatted_Statement_Date_25 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Formatted_Statement_Date_25", this, "Formatted_Statement_Date_25");
			this.Formatted_Statement_Date_26 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Formatted_Statement_Date_26", this, "Formatted_Statement_Date_26");
			this.Basis_3 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Basis_3", this, "Basis_3");
			this.Basis_4 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Basis_4", this, "Basis_4");
			this.Basis_5 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Basis_5", this, "Basis_5");
			this.Basis_6 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Basis_6", this, "Basis_6");
			this.Basis_7 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Basis_7", this, "Basis_7");
			this.Basis_8 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Basis_8", this, "Basis_8");
			this.Basis_9 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Basis_9", this, "Basis_9");
			this.Basis_10 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Basis_10", this, "Basis_10");
			this.Basis_11 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Basis_11", this, "Basis_11");
			this.Basis_12 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Basis_12", this, "Basis_12");
			this.Basis_13 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Basis_13", this, "Basis_13");
			this.Basis_14 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Basis_14", this, "Basis_14");
			this.Basis_15 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Basis_15", this, "Basis_15");
			this.Basis_16 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Basis_16", this, "Basis_16");
			this.Basis_17 = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Basis_17", this, "Basis_17");
			this.Accountant_Province = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Accountant_Province", this, "Accountant_Province");
			this.Accountant_Business_Number = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Accountant_Business_Number", this, "Accountant_Business_Number");
			this.Accountant_Postal_Code = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Accountant_Postal_Code", this, "Accountant_Postal_Code");
			this.Accountant_Employers_PAYE_Reference = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Accountant_Employers_PAYE_Reference", this, "Accountant_Employers_PAYE_Reference");
			this.Accountant_County = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Accountant_County", this, "Accountant_County");
			this.Accountant_Postcode = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Accountant_Postcode", this, "Accountant_Postcode");
			this.Client_Legal_Province = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Legal_Province", this, "Client_Legal_Province");
			this.Client_Legal_Postal_Code = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Legal_Postal_Code", this, "Client_Legal_Postal_Code");
			this.Client_Province = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Province", this, "Client_Province");
			this.Client_Postal_Code = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Postal_Code", this, "Client_Postal_Code");
			this.Client_Business_Number = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Business_Number", this, "Client_Business_Number");
			this.Client_SIN = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_SIN", this, "Client_SIN");
			this.Client_Legal_County = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Legal_County", this, "Client_Legal_County");
			this.Client_Legal_Postcode = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Legal_Postcode", this, "Client_Legal_Postcode");
			this.Client_County = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_County", this, "Client_County");
			this.Client_Postcode = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Postcode", this, "Client_Postcode");
			this.Client_Employers_PAYE_Reference = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_Employers_PAYE_Reference", this, "Client_Employers_PAYE_Reference");
			// The last range is created here. After this line, every field used by the lifecycle
			// methods is assigned.
			this.Client_NI_No = new Microsoft.Office.Tools.Excel.NamedRange(this.ItemProvider, this.HostContext, "Client_NI_No", this, "Client_NI_No");
		}
		
		/// <summary>
		/// Runs a one-shot ISupportInitialize pass during Initialize. It begins each range in
		/// declaration order and then the sheet. It then ends each range in that same forward order
		/// and ends the sheet last. Unlike BeginInitialization and EndInitialization, the sheet's
		/// BeginInit comes after the ranges' here, and the ranges are ended in forward, not
		/// reverse, order. The explicit casts reach the members through the ISupportInitialize
		/// interface, and they need the fields to be assigned already.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private void InitializeComponents()
		{
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Firm_Name)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Federal_EIN)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Initials)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Address1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Address2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_City)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Zip)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_State)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Phone)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Fax)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Email)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Website)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Name)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Company_Name)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Address1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Address2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Address3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Address4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_City)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_State)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Zip)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Country)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Phone)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Fax)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Email)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Website)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Company_Type)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Legal_Company_Name)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Legal_Address1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Legal_Address2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Legal_Address3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Legal_Address4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Legal_City)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Legal_State)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Legal_Zip)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Legal_Country)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Federal_EIN)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Statement_Date)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Statement_To_Date)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Statement_From_Date)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_SSN)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_6)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_7)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_8)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_9)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_10)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_11)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_12)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_13)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_14)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_15)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_16)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_17)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_18)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_19)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_20)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_21)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_22)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_23)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_24)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_25)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_26)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_6)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_7)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_8)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_9)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_10)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_11)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_12)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_13)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_14)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_15)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_16)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_17)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Province)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Business_Number)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Postal_Code)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Employers_PAYE_Reference)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_County)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Postcode)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Legal_Province)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Legal_Postal_Code)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Province)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Postal_Code)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Business_Number)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_SIN)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Legal_County)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Legal_Postcode)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_County)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Postcode)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Employers_PAYE_Reference)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_NI_No)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Firm_Name)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Federal_EIN)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Initials)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Address1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Address2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_City)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Zip)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_State)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Phone)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Fax)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Email)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Website)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Name)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Company_Name)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Address1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Address2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Address3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Address4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_City)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_State)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Zip)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Country)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Phone)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Fax)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Email)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Website)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Company_Type)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Legal_Company_Name)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Legal_Address1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Legal_Address2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Legal_Address3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Legal_Address4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Legal_City)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Legal_State)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Legal_Zip)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Legal_Country)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Federal_EIN)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Statement_Date)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Statement_To_Date)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Statement_From_Date)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_SSN)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_6)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_7)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_8)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_9)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_10)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_11)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_12)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_13)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_14)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_15)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_16)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_17)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_18)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_19)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_20)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_21)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_22)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_23)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_24)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_25)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Formatted_Statement_Date_26)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_6)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_7)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_8)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_9)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_10)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_11)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_12)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_13)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_14)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_15)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_16)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Basis_17)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Province)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Business_Number)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Postal_Code)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Employers_PAYE_Reference)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_County)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Accountant_Postcode)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Legal_Province)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Legal_Postal_Code)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Province)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Postal_Code)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Business_Number)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_SIN)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Legal_County)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Legal_Postcode)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_County)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Postcode)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_Employers_PAYE_Reference)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Client_NI_No)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		}

		#region Helpers
		
		/// <summary>
		/// Asks the data host whether the named cached member still has to be filled, returning its
		/// answer directly. Like the other caching helpers, it dereferences DataHost without a null
		/// check.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		private bool NeedsFill(string MemberName)
		{
			// Passes this instance with the member name, so the answer refers to the named member
			// of this object.
			return this.DataHost.NeedsFill(this, MemberName);
		}

		#endregion
		#endregion
		/// <summary>
		/// Disposes each named range, starting with the last declared field and ending with the
		/// first, and then calls the base shutdown. The cast reaches Dispose through the
		/// RemoteComponent type, and it needs the fields to be non-null, so this assumes Initialize
		/// completed.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override void OnShutdown()
		{
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_NI_No)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Employers_PAYE_Reference)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Postcode)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_County)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Legal_Postcode)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Legal_County)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_SIN)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Business_Number)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Postal_Code)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Province)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Legal_Postal_Code)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Legal_Province)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Accountant_Postcode)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Accountant_County)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Accountant_Employers_PAYE_Reference)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Accountant_Postal_Code)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Accountant_Business_Number)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Accountant_Province)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Basis_17)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Basis_16)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Basis_15)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Basis_14)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Basis_13)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Basis_12)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Basis_11)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Basis_10)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Basis_9)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Basis_8)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Basis_7)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Basis_6)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Basis_5)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Basis_4)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Basis_3)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Formatted_Statement_Date_26)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Formatted_Statement_Date_25)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Formatted_Statement_Date_24)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Formatted_Statement_Date_23)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Formatted_Statement_Date_22)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Formatted_Statement_Date_21)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Formatted_Statement_Date_20)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Formatted_Statement_Date_19)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Formatted_Statement_Date_18)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Formatted_Statement_Date_17)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Formatted_Statement_Date_16)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Formatted_Statement_Date_15)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Formatted_Statement_Date_14)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Formatted_Statement_Date_13)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Formatted_Statement_Date_12)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Formatted_Statement_Date_11)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Formatted_Statement_Date_10)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Formatted_Statement_Date_9)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Formatted_Statement_Date_8)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Formatted_Statement_Date_7)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Formatted_Statement_Date_6)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Formatted_Statement_Date_5)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Formatted_Statement_Date_4)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Formatted_Statement_Date3)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Formatted_Statement_Date_3)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_SSN)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Formatted_Statement_Date)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Statement_From_Date)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Statement_To_Date)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Statement_Date)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Basis)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Federal_EIN)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Legal_Country)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Legal_Zip)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Legal_State)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Legal_City)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Legal_Address4)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Legal_Address3)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Legal_Address2)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Legal_Address1)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Legal_Company_Name)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Company_Type)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Website)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Email)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Fax)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Phone)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Country)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Zip)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_State)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_City)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Address4)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Address3)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Address2)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Address1)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Client_Company_Name)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Accountant_Name)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Accountant_Website)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Accountant_Email)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Accountant_Fax)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Accountant_Phone)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Accountant_State)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Accountant_Zip)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Accountant_City)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Accountant_Address2)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Accountant_Address1)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Accountant_Initials)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Accountant_Federal_EIN)).Dispose();
			((Microsoft.VisualStudio.Tools.Office.RemoteComponent)(this.Accountant_Firm_Name)).Dispose();
			// Calls the base shutdown last, after all ranges have been disposed, so base cleanup
			// no longer has live range objects to contend with.
			base.OnShutdown();
		}
	}
}
