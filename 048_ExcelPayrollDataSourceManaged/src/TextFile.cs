/*
 * Exposes a COM class whose one dispatch method, GetTextFile, takes a date range and a list of
 * string arguments that include a delimiter. The code shown turns a NUL-separated record into one
 * delimited text line. ParseAndStoreTheLine calls ParseNextToken from position 1, and each call
 * returns one field, quoted where needed, along with the next position. Calls continue until the
 * position returned is 0, and the joined line is then written to an open VB file number.
 * logThisAction appends timestamped lines to a fixed log file.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ExcelPayrollDataSourceManaged
{
    [Guid("F099B495-C902-416F-9E4D-C496359C8C1F")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComClass("F099B495-C902-416F-9E4D-C496359C8C1F", "a36aabae-a1ba-439f-887b-a260d7995ddb", "cdecf90c-e54f-4c0e-ab5e-aa4e2985c034")]
    public partial class TextFile : TextFile._TextFile
    {
        [Guid("a36aabae-a1ba-439f-887b-a260d7995ddb")]
        [ComVisible(true)]
        public interface _TextFile
        {
            [DispId(1)]
            void GetTextFile(ref DateTime lowDate, ref DateTime highDate, ref string optputFileName, ref string delimiter, ref string qbQueryType, ref string qbQuerySubtotalType, ref string fieldList, ref string sumFieldList, ref string qbTransactionSubset, ref string qbPostingStatus, ref string qbTransactionDetailLevel, ref string qbNameFilter, ref string qbNameTypeFilter, ref string qbNameTypeFilterLevel, ref string qbSummarySort, ref string qbDOWStart, ref string qbAccountFilter, ref string qbSourceAccountFilter, ref string qbModDateFrom, ref string qbModDateTo);
        }

        public const string ClassId = "F099B495-C902-416F-9E4D-C496359C8C1F";
        public const string InterfaceId = "a36aabae-a1ba-439f-887b-a260d7995ddb";
        public const string EventsId = "cdecf90c-e54f-4c0e-ab5e-aa4e2985c034";
        private AXLBridge.Handler _evXLBridge;

        private string STRDEBUG;
        private const short SW_MINIMIZE = 6;

        [DllImport("shell32.dll", EntryPoint = "ShellExecuteA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int ShellExecute(int hwnd, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpOperation, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpFile, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpParameters, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpDirectory, int nShowCmd);
        [DllImport("user32", EntryPoint = "GetDesktopWindow", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int GetDesktopWindow();
        [DllImport("kernel32.dll", EntryPoint = "GetTempFileNameA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int GetTempFileName([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszPath, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpPrefixString, int wUnique, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpTempFileName);
        [DllImport("kernel32", EntryPoint = "GetTempPathA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int GetTempPath(int nBufferLength, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpBuffer);

        private AXLBridge.Handler evXLBridge
        {
            get
            {
                return _evXLBridge;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _evXLBridge = value;
            }
        }

        /// <summary>
        /// Scans fields as PayrollData.ParseNextToken does, then applies CSV-style quoting. A token
        /// holding a stray quote, the delimiter, CR, LF, or a leading or trailing space is wrapped
        /// in double quotes, and in the quote cases its inner quotes are doubled.
        /// </summary>
        private int ParseNextToken(int ulTabPos, ref string szInputString, ref string szOutputToken, ref string delimiter)
        {
            int Result;
            int i;
            for (i = ulTabPos; i <= Strings.Len(szInputString) & Operators.CompareString(Strings.Mid(szInputString, i, 1), '\0'.ToString(), false) != 0; i = checked(i + 1))
            {
            }

            szOutputToken = Strings.Mid(szInputString, ulTabPos, checked(i - ulTabPos));
            // A token written as ="..." loses the =" and the closing quote first, so ="00123"
            // becomes 00123.
            if (Operators.CompareString(Strings.Left(szOutputToken, 2), "=\"", false) == 0 & Operators.CompareString(Strings.Right(szOutputToken, 1), "\"", false) == 0)
            {
                szOutputToken = Strings.Mid(szOutputToken, 3, checked(Strings.Len(szOutputToken) - 3));
            }

            // j is the position of the first quote; a token with quotes only at both ends, like
            // "ab", matches no branch and is kept as already quoted.
            int j = Strings.InStr(szOutputToken, "\"", Constants.vbBinaryCompare);
            if (j != 0)
            {
                // "abc becomes """abc" and a lone " becomes """".
                if (j == 1 & (Operators.CompareString(Strings.Right(szOutputToken, 1), "\"", false) != 0 | Strings.Len(szOutputToken) == 1))
                {
                    szOutputToken = Strings.Replace(szOutputToken, "\"", "\"\"", 1, -1, Constants.vbBinaryCompare);
                    szOutputToken = "\"" + szOutputToken + "\"";
                }
                else if (j == Strings.Len(szOutputToken) & Operators.CompareString(Strings.Left(szOutputToken, 1), "\"", false) != 0)
                {
                    szOutputToken = Strings.Replace(szOutputToken, "\"", "\"\"", 1, -1, Constants.vbBinaryCompare);
                    szOutputToken = "\"" + szOutputToken + "\"";
                }
                else if (j > 1 & j < Strings.Len(szOutputToken))
                {
                    szOutputToken = Strings.Replace(szOutputToken, "\"", "\"\"", 1, -1, Constants.vbBinaryCompare);
                    szOutputToken = "\"" + szOutputToken + "\"";
                }
                else if (j == 1 & Operators.CompareString(Strings.Right(szOutputToken, 1), "\"", false) == 0 && Strings.InStr(Strings.Mid(szOutputToken, 2, checked(Strings.Len(szOutputToken) - 2)), "\"", Constants.vbBinaryCompare) > 0)
                {
                    szOutputToken = Strings.Replace(Strings.Mid(szOutputToken, 2, checked(Strings.Len(szOutputToken) - 2)), "\"", "\"\"", 1, -1, Constants.vbBinaryCompare);
                    szOutputToken = "\"" + szOutputToken + "\"";
                }
            }

            // With a comma delimiter, a,b becomes "a,b"; tokens wrapped by the steps above are not
            // wrapped twice.
            if (Strings.InStr(szOutputToken, delimiter, Constants.vbBinaryCompare) > 0 && !(Operators.CompareString(Strings.Left(szOutputToken, 1), "\"", false) == 0 & Operators.CompareString(Strings.Right(szOutputToken, 1), "\"", false) == 0))
            {
                szOutputToken = "\"" + szOutputToken + "\"";
            }

            // | binds tighter than &&, so this reads (CR or LF present) && not already wrapped.
            if (Strings.InStr(szOutputToken, '\r'.ToString(), Constants.vbBinaryCompare) > 0 | Strings.InStr(szOutputToken, '\n'.ToString(), Constants.vbBinaryCompare) > 0 && !(Operators.CompareString(Strings.Left(szOutputToken, 1), "\"", false) == 0 & Operators.CompareString(Strings.Right(szOutputToken, 1), "\"", false) == 0))
            {
                szOutputToken = "\"" + szOutputToken + "\"";
            }

            // A wrapped token starts with a quote, so only unwrapped tokens with edge spaces are
            // caught here.
            if (Operators.CompareString(Strings.Left(szOutputToken, 1), " ", false) == 0 | Operators.CompareString(Strings.Right(szOutputToken, 1), " ", false) == 0)
            {
                szOutputToken = "\"" + szOutputToken + "\"";
            }

            if (i <= Strings.Len(szInputString))
            {
                Result = checked(i + 1);
            }
            else
            {
                Result = 0;
            }

            return Result;
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        public static void logThisAction(ref string logThis)
        {
            int fileNumber;
            string logFile = null;
            if (File.Exists("C:\\ExcelPayrollData.log"))
            {
                // Operators.CompareString treats null as equal to "", so this always sets logFile
                // to the fixed path.
                if (Operators.CompareString(logFile, "", false) == 0)
                {
                    logFile = "C:\\ExcelPayrollData.log";
                }

                // FreeFile picks an unused VB file number, which FileClose releases after the
                // single write.
                fileNumber = FileSystem.FreeFile();
                FileSystem.FileOpen(fileNumber, logFile, OpenMode.Append, OpenAccess.Default, OpenShare.Default, -1);
                FileSystem.PrintLine(fileNumber, Strings.Format(DateAndTime.Now, "yyyy-MM-dd hh:mm:ss") + ", " + logThis);
                FileSystem.FileClose(new int[] { fileNumber });
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        private void ParseAndStoreTheLine(ref string szInputString, ref int fileNumber, ref string delimiter)
        {
            int tokenPos;
            string newTokenString = null;
            string outputString = null;
            tokenPos = 1;
            do
            {
                tokenPos = ParseNextToken(tokenPos, ref szInputString, ref newTokenString, ref delimiter);
                // Every token, the first included, is preceded by the delimiter, so the built
                // string starts with one extra delimiter.
                outputString = outputString + delimiter + newTokenString;
            }
            while (tokenPos != 0);
            // Dropping the first character removes that leading delimiter when the delimiter is
            // one character long.
            FileSystem.PrintLine(fileNumber, Strings.Mid(outputString, 2));
        }
    }
}
