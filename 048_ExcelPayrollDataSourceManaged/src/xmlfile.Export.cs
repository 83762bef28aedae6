using System;
using System.Collections.Generic;
using System.Security;
using System.Text;
using System.Xml;
using Microsoft.VisualBasic;

namespace ExcelPayrollDataSourceManaged
{
	internal sealed partial class RegAccess
	{
		/// <summary>
		/// Reads value szValueName of the open key lhKey into vValue (a string for REG_SZ, an int for REG_DWORD);
		/// returns the status, -1 for another value type. vValue is left as it is when the value can't be read.
		/// Same as 056's RegAccess.QueryValueEx (QBXLAdinManaged), the add-in's copy of this module.
		/// </summary>
		public static int QueryValueEx(int lhKey, string szValueName, ref object vValue)
		{
			int cch = 0;
			int lType = 0;
			int lrc = RegQueryValueExNULL(lhKey, ref szValueName, 0, ref lType, 0, ref cch);
			if (lrc != ERROR_NONE)
			{
				return lrc;
			}
			switch (lType)
			{
				case REG_SZ:
					string sValue = new string('\0', cch);
					lrc = RegQueryValueExString(lhKey, ref szValueName, 0, ref lType, ref sValue, ref cch);
					if (lrc == ERROR_NONE)
					{
						vValue = cch > 0 ? sValue.Substring(0, cch - 1) : "";
					}
					break;
				case REG_DWORD:
					int lValue = 0;
					lrc = RegQueryValueExLong(lhKey, ref szValueName, 0, ref lType, ref lValue, ref cch);
					if (lrc == ERROR_NONE)
					{
						vValue = lValue;
					}
					break;
				default:
					lrc = -1;
					break;
			}
			return lrc;
		}
	}

	public partial class XMLFile
	{
		/// <summary>The NUL-separated tax law IDs as a TaxLaws element, one TaxLaw each.</summary>
		public string getXMLForTaxLaws(ref string taxLawS)
		{
			StringBuilder xml = new StringBuilder("<TaxLaws>");
			string token = null;
			int tokenPos = 1;
			while (tokenPos != 0 && Strings.Len(taxLawS) > 0)
			{
				tokenPos = ParseNextToken(tokenPos, ref taxLawS, ref token);
				string name = "TaxLaw";
				xml.Append(getXMLFromXLTable(ref name, ref token));
			}
			return xml.Append("</TaxLaws>").ToString();
		}

		/// <summary>One table cell as an element named after its column: "Pay Period" and 5 give &lt;Pay_x0020_Period&gt;5&lt;/Pay_x0020_Period&gt;.</summary>
		public string getXMLFromXLTable(ref string fieldName, ref string sztoken)
		{
			string name = XmlConvert.EncodeLocalName(Strings.Trim(fieldName));
			return "<" + name + ">" + SecurityElement.Escape(sztoken) + "</" + name + ">";
		}

		/// <summary>
		/// The host's data for the range and query options as XML in optputFileName: a QBData element with one Row per
		/// data line, each cell named after the header line's column.
		/// </summary>
		public void GetXMLFile(ref DateTime lowDate, ref DateTime highDate, ref string optputFileName, ref string qbQueryType, ref string qbQuerySubtotalType, ref string fieldList, ref string sumFieldList, ref string qbTransactionSubset, ref string qbPostingStatus, ref string qbTransactionDetailLevel, ref string qbNameFilter, ref string qbNameTypeFilter, ref string qbNameTypeFilterLevel, ref string qbSummarySort, ref string qbDOWStart, ref string qbAccountFilter, ref string qbSourceAccountFilter, ref string qbModDateFrom, ref string qbModDateTo)
		{
			QBRequest.SaveQuery(TextFile.QueryNames, new[] { qbQueryType, qbQuerySubtotalType, fieldList, sumFieldList, qbTransactionSubset, qbPostingStatus, qbTransactionDetailLevel, qbNameFilter, qbNameTypeFilter, qbNameTypeFilterLevel, qbSummarySort, qbDOWStart, qbAccountFilter, qbSourceAccountFilter, qbModDateFrom, qbModDateTo });
			evXLBridge = new AXLBridge.Handler();
			List<string> lines = QBRequest.GetData(evXLBridge, lowDate, highDate);
			List<string> columns = new List<string>();
			int fileNumber = FileSystem.FreeFile();
			FileSystem.FileOpen(fileNumber, optputFileName, OpenMode.Output, OpenAccess.Default, OpenShare.Default, -1);
			try
			{
				FileSystem.PrintLine(fileNumber, "<QBData queryType=\"" + SecurityElement.Escape(qbQueryType) + "\">");
				for (int row = 0; row < lines.Count; row++)
				{
					string line = lines[row];
					string token = null;
					int tokenPos = 1;
					StringBuilder xml = new StringBuilder("<Row>");
					for (int col = 0; tokenPos != 0; col++)
					{
						tokenPos = ParseNextToken(tokenPos, ref line, ref token);
						if (row == 0)
						{
							columns.Add(token);
							continue;
						}
						string name = col < columns.Count ? columns[col] : "Column" + (col + 1);
						xml.Append(getXMLFromXLTable(ref name, ref token));
					}
					if (row > 0)
					{
						FileSystem.PrintLine(fileNumber, xml.Append("</Row>").ToString());
					}
				}
				FileSystem.PrintLine(fileNumber, "</QBData>");
			}
			finally
			{
				FileSystem.FileClose(fileNumber);
			}
		}
	}
}
