namespace FenriVexFileManager.UIComponents
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using FenriVexFileManager.Properties;
    using QfmController.ControllerInterface;
    using QfmModel;

    /// <summary>
    /// A user control that displays information about the client, given a company file
    /// </summary>
    public partial class ClientInformationPanel : UserControl
    {
        /// <summary>
        /// A dash character, used to split dates into their parts
        /// </summary>
        private const char _dash = '-';

        /// <summary>
        /// A string containing the word Form, used for cleaning up the tax form text
        /// </summary>
        private const string _formString = "Form";

        /// <summary>
        /// The company files data to show in the information panel
        /// </summary>
        private ClientFileCollection _companyFiles;

        /// <summary>
        /// Initializes a new instance of the ClientInformationPanel class.
        /// </summary>
        public ClientInformationPanel()
        {
            this.InitializeComponent();
            this._companyFiles = new ClientFileCollection();
        }

        /// <summary>
        /// Gets or sets the collection of company file data to display in the information panel.
        /// </summary>
        public ClientFileCollection CompanyFiles
        {
            get
            {
                return this._companyFiles;
            }

            set
            {
                // Null becomes an empty collection, so Count and foreach never see null.
                this._companyFiles = value ?? new ClientFileCollection();
            }
        }

        /// <summary>
        /// User control Load method, to initialize the panel when the user control is loaded
        /// </summary>
        /// <param name="sender">the sending object</param>
        /// <param name="e">the event arguments</param>
        private void ClientInformationPanel_Load(object sender, EventArgs e)
        {
            // Ignore this event call if the designer is active
            if (this.DesignMode)
            {
                return;
            }

            // Shows whatever CompanyFiles held before loading. An empty collection shows the
            // placeholder.
            this.SetFileList(this._companyFiles);
        }

        /// <summary>
        /// A method to set the company file data and display the information for the first company file in the list
        /// </summary>
        /// <param name="companyFiles">the collection of company file data</param>
        public void SetFileList(ClientFileCollection companyFiles)
        {
            List<string> fileList = new List<string>();

            this._companyFiles = companyFiles ?? new ClientFileCollection();

            if (this._companyFiles.Count > 0)
            {
                foreach (ClientFile companyFile in companyFiles)
                {
                    if (!fileList.Contains(companyFile.Name))
                    {
                        fileList.Add(companyFile.Name);
                    }
                    else
                    {
                        // A repeated name gets the first free numeric suffix. For example, Acme,
                        // Acme, Acme becomes Acme, Acme_1, Acme_2.
                        int suffix = 1;
                        while (fileList.Contains(string.Format("{0}_{1}", companyFile.Name, suffix)))
                        {
                            suffix++;
                        }

                        fileList.Add(string.Format("{0}_{1}", companyFile.Name, suffix));
                    }
                }
            }
            else
            {
                // With no files, a placeholder item keeps index 0 valid. Setting SelectedIndex on
                // an empty list would throw.
                fileList.Add(MessageResource.NoCompanyFilesText);
            }

            this.CompanyFileComboBox.Items.Clear();
            this.CompanyFileComboBox.Items.AddRange(fileList.ToArray());
            // Items.Clear resets the selection to -1, so setting 0 raises SelectedIndexChanged,
            // and that handler also runs DisplayFileInfo.
            this.CompanyFileComboBox.SelectedIndex = 0;
            this.DisplayFileInfo();
        }

        /// <summary>
        /// Method to show or hide the notes panel based on the user's preference
        /// </summary>
        public void UpdateFilePanelVisibility()
        {
            this.NotesPanel.Visible = Settings.Default.ShowNotes;

            this.AdjustPanelSizes();
        }

        #region GUI Logic

        /// <summary>
        /// Method to adjust the size of the panels based on which panels are visible
        /// </summary>
        private void AdjustPanelSizes()
        {
            // Sizes are recomputed only when this runs, and in this class that happens only from
            // UpdateFilePanelVisibility.
            if (this.NotesPanel.Visible)
            {
                this.CompanyInfoPanel.Size = new Size(this.CompanyInfoPanel.Width, this.Height - this.NotesPanel.Height - 16);
            }
            else
            {
                this.CompanyInfoPanel.Size = new Size(this.CompanyInfoPanel.Width, this.Height - 8);
            }
        }

        /// <summary>
        /// Clear the data in the file information grid
        /// </summary>
        private void ClearFileInfo()
        {
            StringPairBindingList gridData = new StringPairBindingList();
            gridData.Add(new StringPair(Resources.ClosingDate, string.Empty));
            // Rows depend on culture: en-GB drops the tax form and tax year rows, and only en-US
            // gets the 1099, sales tax and payroll rows. This layout must stay in step with the
            // rows built in DisplayFileInfo.
            if (!System.Globalization.CultureInfo.CurrentCulture.Equals(System.Globalization.CultureInfo.GetCultureInfo("en-GB")))
            {
                gridData.Add(new StringPair(Resources.TaxForm, string.Empty));
                gridData.Add(new StringPair(Resources.TaxYearStarts, string.Empty));
            }

            gridData.Add(new StringPair(Resources.ReportBasis, string.Empty));
            gridData.Add(new StringPair(Resources.FiscalYearStarts, string.Empty));

            if (System.Globalization.CultureInfo.CurrentCulture.Equals(System.Globalization.CultureInfo.GetCultureInfo("en-US")))
            {
                gridData.Add(new StringPair(Resources.Misc1099Forms, string.Empty));
                gridData.Add(new StringPair(Resources.SalesTaxCollected, string.Empty));
                gridData.Add(new StringPair(Resources.IntuitPayrollService, string.Empty));
            }

            // Only the designer columns, bound to FirstValue and SecondValue, are used.
            this.ClientInfoGridView.AutoGenerateColumns = false;
            this.ClientInfoGridView.DataSource = gridData;
            this.ClientInfoGridView.Refresh();
        }

        /// <summary>
        /// Display the information about the currently selected file.
        /// </summary>
        private void DisplayFileInfo()
        {
            string selectedFile = this.CompanyFileComboBox.SelectedItem as string;

            // Clearing first leaves a blank grid when no file is at the selected index, as with
            // the placeholder. PopulateMessage then keeps its previous visibility.
            this.ClearFileInfo();

            foreach (ClientFile companyFile in this._companyFiles)
            {
                if (this._companyFiles.IndexOf(companyFile) == this.CompanyFileComboBox.SelectedIndex)
                {
                    string closingDate = companyFile.ClosingDate;
                    string taxForm = companyFile.TaxForm;
                    // An empty value stays blank. Otherwise a case-insensitive match on InfoTrue
                    // shows Yes and anything else shows No.
                    string misc1099 = string.IsNullOrEmpty(companyFile.Misc1099) ?
                                      string.Empty :
                                      string.Equals(companyFile.Misc1099, Resources.InfoTrue, StringComparison.CurrentCultureIgnoreCase) ?
                                          Resources.InfoYes :
                                          Resources.InfoNo;
                    // SalesTaxCollected fills the InfoYesPays format. An empty value leaves the
                    // row blank.
                    string salesTaxPmt = string.IsNullOrEmpty(companyFile.SalesTaxCollected) ? 
                                         string.Empty :
                                         string.Format(Resources.InfoYesPays, companyFile.SalesTaxCollected);

                    //// Strip the yyyy-mm-dd format from the closing date and 
                    //// reformat it to mm-dd-yyyy to match FenriVex
                    if (!string.IsNullOrEmpty(closingDate))
                    {
                        string[] closingDateSubStrings = closingDate.Split(_dash);
                        if (closingDateSubStrings.Length == 3)
                        {
                            // For example, "2015-12-31" splits into 2015, 12 and 31 and is passed
                            // as month 12, day 31, year 2015. A value that doesn't have exactly
                            // three parts stays as it is.
                            closingDate = string.Format(Resources.InfoDateFormat, closingDateSubStrings[1], closingDateSubStrings[2], closingDateSubStrings[0]);
                        }
                    }

                    //// Remove the leading "Form" text from the tax form
                    if (!string.IsNullOrEmpty(taxForm) && taxForm.StartsWith(_formString))
                    {
                        // 4 is the length of "Form", so "Form 1120S" becomes " 1120S" with its
                        // leading space kept.
                        taxForm = taxForm.Substring(4);
                    }

                    // Yes when PayrollService contains any listed service name as a case-sensitive
                    // substring.
                    string payrollInfo = companyFile.PayrollService.Contains(Resources.InfoQBBasicPayroll) || 
                                         companyFile.PayrollService.Contains(Resources.InfoQBDeluxePayroll) ||
                                         companyFile.PayrollService.Contains(Resources.InfoQBDirectDeposit) || 
                                         companyFile.PayrollService.Contains(Resources.InfoQBDiskPayroll) ||
                                         companyFile.PayrollService.Contains(Resources.InfoQBFederal) || 
                                         companyFile.PayrollService.Contains(Resources.InfoQBFederalState) ||
                                         companyFile.PayrollService.Contains(Resources.InfoQBPayroll) ||
                                         companyFile.PayrollService.Contains(Resources.InfoQBPremierPayroll) ?
                                              Resources.InfoYes :
                                              Resources.InfoNo;

                    // When every source field is empty, payrollInfo would still read No. Blanking
                    // it lets every row come out empty, so PopulateMessage shows below.
                    if (string.IsNullOrEmpty(companyFile.ClosingDate) && string.IsNullOrEmpty(companyFile.TaxForm) && 
                       string.IsNullOrEmpty(companyFile.TaxYearStarts) && string.IsNullOrEmpty(companyFile.ReportBasis) && string.IsNullOrEmpty(companyFile.FiscalYearStarts) &&
                       string.IsNullOrEmpty(companyFile.Misc1099) && string.IsNullOrEmpty(companyFile.SalesTaxCollected) && string.IsNullOrEmpty(companyFile.PayrollService))
                    {
                        salesTaxPmt = payrollInfo = string.Empty;
                    }

                    StringPairBindingList gridData = new StringPairBindingList();
                    gridData.Add(new StringPair(Resources.ClosingDate, closingDate));
                    if (!System.Globalization.CultureInfo.CurrentCulture.Equals(System.Globalization.CultureInfo.GetCultureInfo("en-GB")))
                    {
                        gridData.Add(new StringPair(Resources.TaxForm, taxForm));
                        gridData.Add(new StringPair(Resources.TaxYearStarts, companyFile.TaxYearStarts));
                    }

                    gridData.Add(new StringPair(Resources.ReportBasis, companyFile.ReportBasis));
                    gridData.Add(new StringPair(Resources.FiscalYearStarts, companyFile.FiscalYearStarts));
                    
                    if (System.Globalization.CultureInfo.CurrentCulture.Equals(System.Globalization.CultureInfo.GetCultureInfo("en-US")))
                    {
                        gridData.Add(new StringPair(Resources.Misc1099Forms, misc1099));
                        gridData.Add(new StringPair(Resources.SalesTaxCollected, salesTaxPmt));
                        gridData.Add(new StringPair(Resources.IntuitPayrollService, payrollInfo));
                    }

                    this.ClientInfoGridView.AutoGenerateColumns = false;
                    this.ClientInfoGridView.DataSource = gridData;
                    this.ClientInfoGridView.Refresh();

                    // Only rows present in the grid are checked, so fields hidden by culture never
                    // count as data.
                    bool dataEmpty = true;
                    foreach (StringPair sp in gridData)
                    {
                        if (!string.IsNullOrEmpty(sp.SecondValue))
                        {
                            dataEmpty = false;
                            break;
                        }
                    }

                    this.PopulateMessage.Visible = dataEmpty;

                    // Only the file at the selected index is shown.
                    break;
                }
            }
        }

        /// <summary>
        /// Changed event for the panel combo box
        /// </summary>
        /// <param name="sender">the sending object</param>
        /// <param name="e">the event arguments</param>
        private void CompanyFileComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.DisplayFileInfo();
        }
        #endregion GUI Logic
    }
}
