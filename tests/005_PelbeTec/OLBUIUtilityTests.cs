/*
 * Checks three OLBUIUtility helpers with plain inputs: escaping text for DataTable filter
 * expressions and a marker-keeping XML encoding, building grid columns from an XML layout, and
 * parsing date strings under the thread culture. Each test builds its own table, grid or culture,
 * and the date test restores the original culture in finally.
 */
using System;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using PelbeTec;
using Xunit;

namespace Tests.PelbeTecTests
{
    public class OLBUIUtilityTests
    {
        [Fact]
        public void EscapedTextMatchesLiterallyInAFilterAndXmlEncodingKeepsMarkers()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("LongName");
            dt.Rows.Add("50% off [sale]*");
            dt.Rows.Add("50 percent off");
            dt.Rows.Add("O'Brien's");
            // The escaped text is followed by a real * wildcard, so only the first row may match;
            // %, [ and ] inside the text have to be taken literally.
            Assert.Single(dt.Select("LongName LIKE '" + OLBUIUtility.EscapeSpecialCharacters("50% off [sale]") + "*'"));
            // The apostrophes must be escaped, or the quoted literal would end early and the
            // filter would not parse.
            Assert.Single(dt.Select("LongName = '" + OLBUIUtility.EscapeSpecialCharacters("O'Brien's") + "'"));

            Assert.Equal("A&amp;B:::F&lt;x&gt;:::DC3", OLBUIUtility.SpecialXMLencode("A&B\f<x>\u0013\0"));
            // Null input gives an empty string rather than an exception.
            Assert.Equal(string.Empty, OLBUIUtility.SpecialXMLencode(null));
        }

        [Fact]
        public void OLBCenterGridIsBuiltFromTheXmlMetadata()
        {
            // The elements sit in a default namespace while the path given has no prefix; the test
            // expects the method to find them anyway.
            string xml = "<OLBWorkflowData xmlns=\"http://tempuri.org/OLBWorkflowData.xsd\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">" +
                         "<Meta><Layout><ToBeSent order='0'>Send</ToBeSent><Image>Status</Image><Memo visible='false'>Memo</Memo>" +
                         "<Amount order='2'> Amount </Amount></Layout></Meta></OLBWorkflowData>";
            DataGridView grid = new DataGridView();
            grid.Columns.Add("Old", "Old");
            // Per the assertions, existing columns are removed, ToBeSent becomes a check box
            // column, and Image yields a hidden Image column plus an ImageIcon image column.
            // visible='false' hides a column, and the header is the element text with its spaces
            // trimmed.
            OLBUIUtility.ConfigureOLBCenterTable(xml, "/OLBWorkflowData/Meta/Layout", ref grid);

            Assert.False(grid.Columns.Contains("Old"));
            Assert.IsType<DataGridViewCheckBoxColumn>(grid.Columns["ToBeSent"]);
            Assert.IsType<DataGridViewImageColumn>(grid.Columns["ImageIcon"]);
            Assert.False(grid.Columns["Image"].Visible);
            Assert.False(grid.Columns["Memo"].Visible);
            Assert.Equal("Amount", grid.Columns["Amount"].HeaderText);
            Assert.Equal("Amount", grid.Columns["Amount"].DataPropertyName);
        }

        [Fact]
        public void GetDateTimeReadsQBDatesUnderTheLocaleFormat()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");   // M/d/yyyy
                Assert.Equal(new DateTime(2024, 12, 31), OLBUIUtility.GetDateTime("12/31/2024"));
                Assert.Equal(new DateTime(2024, 3, 5), OLBUIUtility.GetDateTime("03/05/24"));   // two-digit year, same length

                CultureInfo british = new CultureInfo("en-GB");
                british.DateTimeFormat.ShortDatePattern = "dd/MM/yyyy";
                Thread.CurrentThread.CurrentCulture = british;
                // The same date string is read day-first once ShortDatePattern is dd/MM/yyyy.
                Assert.Equal(new DateTime(2024, 12, 31), OLBUIUtility.GetDateTime("31/12/2024"));

                // a date the format cannot read gives the current time
                Assert.True((DateTime.Now - OLBUIUtility.GetDateTime("12/31/2024")).TotalMinutes < 1);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
