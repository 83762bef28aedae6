/*
 * Exposes a COM class whose dispatch interface offers a version number, a version label, and two
 * calls that take an Excel worksheet and a date range. The second call also takes an accounting
 * basis, a transaction subset and a detail level from the nested enums. The private helpers shown
 * work on 1-based VB strings: ParseNextToken walks a NUL-separated string one field per call, and
 * GetA1StyleFromRC turns a row and column number into an A1 cell reference.
 */
using Microsoft.Office.Interop.Excel;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ExcelPayrollDataSourceManaged
{
    [Guid("48067E8F-D2AC-48AF-B245-ABBBA028C9F4")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComClass("48067E8F-D2AC-48AF-B245-ABBBA028C9F4", "ae276020-39c8-428a-9c94-8d0bf51366b0", "9c792ab5-46d1-4721-8f18-eb3cf47ea59c")]
    public partial class PayrollData : PayrollData._PayrollData
    {
        /// <summary>
        /// DispId values fix the dispatch numbers that late-bound COM callers use, so changing them
        /// changes which member an existing caller invokes.
        /// </summary>
        [Guid("ae276020-39c8-428a-9c94-8d0bf51366b0")]
        [ComVisible(true)]
        public interface _PayrollData
        {
            [DispId(1)]
            int getAppVerNumber();
            [DispId(2)]
            string getVersionString(ref int appNum);
            [DispId(3)]
            void GetPayrollData(ref Worksheet ws, ref DateTime lowDate, ref DateTime highDate);
            [DispId(4)]
            void GetQBData(ref Worksheet ws, ref DateTime lowDate, ref DateTime highDate, ref optBasis accountingBasis, ref transactionSubset transSubset, ref transactionDetailLevel detailLevel);
        }

        /// <summary>
        /// Each enum here starts at 1 and counts up, so optCash is 2 and allCashReceiptsDetail is
        /// 5; the numbers cross COM, so inserting a member shifts the ones after it.
        /// </summary>
        public enum optBasis
        {
            optAccrual = 1,
            optCash,
        }

        public enum transactionDetailLevel
        {
            allDetails = 1,
            summaryOnly,
            detailOnly,
        }

        public enum transactionSubset
        {
            allAccounting = 1,
            allSalesDetail,
            allPurchasesDetail,
            allCashDisbursementsDetail,
            allCashReceiptsDetail,
        }

        /// <summary>
        /// These must match the GUIDs in the ComClass attribute above.
        /// </summary>
        public const string ClassId = "48067E8F-D2AC-48AF-B245-ABBBA028C9F4";
        public const string InterfaceId = "ae276020-39c8-428a-9c94-8d0bf51366b0";
        public const string EventsId = "9c792ab5-46d1-4721-8f18-eb3cf47ea59c";
        private AXLBridge.Handler _evXLBridge;

        private Microsoft.Office.Interop.Excel.Application excel;
        private string STRDEBUG;
        private const short SW_MINIMIZE = 6;
        /// <summary>
        /// VBByRefStr passes each string as a writable ANSI buffer and copies the changed text
        /// back, so outputs arrive through the ref arguments.
        /// </summary>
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

            // Only the setter locks on this instance; the getter takes no lock.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _evXLBridge = value;
            }
        }

        /// <summary>
        /// Returns the position just after the NUL that ends the field starting at ulTabPos, or 0
        /// when the field ran to the end. For "ab\0c", starting from 1 the token is "ab" and 4 is
        /// returned; starting from 4 the token is "c" and 0 is returned. A string ending in NUL
        /// yields one last empty token.
        /// </summary>
        private int ParseNextToken(int ulTabPos, ref string szInputString, ref string szOutputToken)
        {
            int Result;
            int i;
            for (i = ulTabPos; i <= Strings.Len(szInputString) & Operators.CompareString(Strings.Mid(szInputString, i, 1), '\0'.ToString(), false) != 0; i = checked(i + 1))
            {
            }

            szOutputToken = Strings.Mid(szInputString, ulTabPos, checked(i - ulTabPos));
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

        /// <summary>
        /// Any number outside 8 to 12 comes back as its decimal text, so 14 gives "14".
        /// </summary>
        public string getVersionString(ref int appNum)
        {
            string Result;
            if (appNum == 8)
            {
                Result = "97";
            }
            else if (appNum == 9)
            {
                Result = "2000";
            }
            else if (appNum == 10)
            {
                Result = "2002";
            }
            else if (appNum == 11)
            {
                Result = "2003";
            }
            else if (appNum == 12)
            {
                Result = "2007";
            }
            else
            {
                Result = Conversions.ToString(appNum);
            }

            return Result;
        }

        /// <summary>
        /// Str puts a leading space before a non-negative number, which Trim removes, so row 5,
        /// column 3 gives "C5". The two-letter branch covers columns 27 to 702, AA to ZZ.
        /// </summary>
        private string GetA1StyleFromRC(ref int row, ref int col)
        {
            string Result;
            int x;
            if (col <= 26)
            {
                Result = Conversions.ToString(Strings.Chr(checked(65 + col - 1))) + Strings.Trim(Conversion.Str(row));
            }
            else
            {
                // An exact multiple of 26 still belongs to the previous first letter: col 53 gives
                // 2.04, index 1, "B"; col 52 gives exactly 2, so Fix(1)-1 = 0, "A".
                float aCOL = (float)(col / 26d);
                if (Conversion.Fix(aCOL) == aCOL)
                {
                    aCOL = Conversion.Fix(aCOL - 1f) - 1f;
                }
                else
                {
                    aCOL = Conversion.Fix(aCOL) - 1f;
                }

                string firstSetChar = Conversions.ToString(Strings.Chr(checked((int)Math.Round((double)(65f + aCOL)))));
                // This leaves x in 1..26 as the second letter: col 52 stops at 26, giving "AZ";
                // col 53 stops at 1, giving "BA".
                for (x = col; x > 26; x = checked(x - 26))
                {
                }

                string secondSetChar = Conversions.ToString(Strings.Chr(checked(65 + (x - 1))));
                Result = firstSetChar + secondSetChar + Strings.Trim(Conversion.Str(row));
            }

            return Result;
        }
    }
}
