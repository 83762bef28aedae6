// Stands in for the host program's add-in objects (its type library FenriVex: Application, AddInGoodies and the
// menus add-ins add). The company comes from the XML data file named by the environment variable
// FENRIVEX_COMPANY_DATA (format: stubs/README.md); the menu entries added and removed are kept in MenuItems.
using System;
using System.Collections.Generic;
using System.Linq;
using FenriVex;

namespace FenriVexHost
{
    public class HostApplication : Application
    {
        private readonly HostGoodies goodies;

        public HostApplication(string dataFile)
        {
            goodies = new HostGoodies(dataFile);
        }

        /// <summary>The host over the data file named by FENRIVEX_COMPANY_DATA.</summary>
        public static HostApplication FromEnvironment()
        {
            string file = Environment.GetEnvironmentVariable("FENRIVEX_COMPANY_DATA");
            if (string.IsNullOrEmpty(file))
            {
                throw new InvalidOperationException("FENRIVEX_COMPANY_DATA names no company data file");
            }
            return new HostApplication(file);
        }

        public AddInGoodies AddInGoodies => goodies;
        public HostGoodies Goodies => goodies;
        public string ProductSKUName => goodies.Data == null ? "" : goodies.Data.Sku;
    }

    public class MenuEntry
    {
        public int Ref;
        public string Section, Label, Placement, Constrictor;
        public ICommandCallback Handler;
        public override string ToString() => Section + " > " + Label + " (" + Placement + ", " + Constrictor + ")";
    }

    public class HostGoodies : AddInGoodies
    {
        private readonly string dataFile;
        private readonly List<HostCompanyFile> attached = new List<HostCompanyFile>();
        private int nextRef = 1;

        public readonly List<MenuEntry> MenuItems = new List<MenuEntry>();
        internal CompanyData Data;

        public HostGoodies(string dataFile)
        {
            this.dataFile = dataFile;
        }

        /// <summary>The host opens the company of the data file.</summary>
        public void OpenCompany()
        {
            Data = CompanyData.Load(dataFile);
        }

        /// <summary>The host closes the company: attached add-ins hear CompanyFileClosing first.</summary>
        public void CloseCompany()
        {
            foreach (HostCompanyFile company in attached.ToArray())
            {
                company.RaiseClosing();
            }
            Data = null;
        }

        /// <summary>
        /// Company objects handed out, not detached, that listen for CompanyFileClosing: the add-ins that hold on
        /// to the company. (A company object only looked at and dropped holds nothing.)
        /// </summary>
        public int Connections => attached.Count(c => c.HasClosingListener);

        public object AttachToCurrentCompany()
        {
            if (Data == null)
            {
                return null;
            }
            HostCompanyFile company = new HostCompanyFile(Data, c => attached.Remove(c));
            attached.Add(company);
            return company;
        }

        public int AddMenuItem(string menuSection, string menuLabel, string menuPlacement, string menuConstrictor, ICommandCallback handler)
        {
            MenuEntry entry = new MenuEntry { Ref = nextRef++, Section = menuSection, Label = menuLabel, Placement = menuPlacement, Constrictor = menuConstrictor, Handler = handler };
            MenuItems.Add(entry);
            return entry.Ref;
        }

        public void RemoveMenuItem(int menuItemRef)
        {
            MenuItems.RemoveAll(m => m.Ref == menuItemRef);
        }
    }
}
