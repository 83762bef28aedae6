using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace ExcelPayrollDataSourceManaged
{
    /// <summary>
    /// The request the three classes make of the host: the query options go to the registry key the host side reads,
    /// the AXLBridge asks the host to write the data of the date range to a temp file, and the file's lines come back
    /// decoded (each a 4-byte length and the line XORed with the export key, fields NUL-separated).
    /// </summary>
    internal static class QBRequest
    {
        public const string QueryKey = "Software\\FenriVex\\ExcelPayrollData\\Query";

        /// <summary>The options a request can give: TextFile's (GetTextFile's order) and GetQBData's accounting basis.</summary>
        private static readonly string[] OptionNames = TextFile.QueryNames.Concat(new[] { "Basis" }).ToArray();

        public static void SaveQuery(string[] names, string[] values)
        {
            string keyName = QueryKey;
            int type = RegAccess.REG_SZ;
            // As CreateNewKey, with an empty class string: Mono's marshaller can't take the null it passes.
            int hKey = 0, disposition = 0;
            string lpClass = "";
            RegAccess.RegCreateKeyEx(RegAccess.HKEY_CURRENT_USER, ref keyName, 0, ref lpClass, 0, RegAccess.KEY_ALL_ACCESS, 0, ref hKey, ref disposition);
            RegAccess.RegCloseKey(hKey);
            // Every option is written, empty where the request gives none, so that none is left from an earlier request.
            foreach (string optionName in OptionNames)
            {
                string name = optionName;
                int i = Array.IndexOf(names, name);
                object value = i < 0 ? "" : values[i] ?? "";
                RegAccess.SetKeyValue(ref keyName, ref name, ref value, ref type);
            }
        }

        public static List<string> GetData(AXLBridge.Handler bridge, DateTime lowDate, DateTime highDate)
        {
            string fileName = Path.GetTempPath() + "QPW" + Guid.NewGuid().ToString() + ".tmp";
            bridge.RequestData(fileName, lowDate, highDate);
            List<string> lines = new List<string>();
            if (!File.Exists(fileName))
            {
                return lines;
            }
            string key = "KEY_PLACEHOLDER";
            int fileNum = FileSystem.FreeFile();
            FileSystem.FileOpen(fileNum, fileName, OpenMode.Binary);
            try
            {
                while (FileSystem.Loc(fileNum) < FileSystem.LOF(fileNum))
                {
                    int length = 0;
                    FileSystem.FileGet(fileNum, ref length, -1L);
                    char[] line = new char[length];
                    for (int position = 1; position <= length; position++)
                    {
                        byte encoded = 0;
                        FileSystem.FileGet(fileNum, ref encoded, -1L);
                        line[position - 1] = Strings.Chr(encoded ^ Strings.Asc(Strings.Mid(key, position % Strings.Len(key) + 1, 1)));
                    }
                    lines.Add(new string(line));
                }
            }
            finally
            {
                FileSystem.FileClose(fileNum);
                File.Delete(fileName);
            }
            return lines;
        }
    }
}
