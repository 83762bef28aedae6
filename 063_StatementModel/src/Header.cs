using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using StatementModel.Properties;
using StatementModel.Events;
using StatementModel.Interfaces;

namespace StatementModel
{
    /// <summary>
    /// Holds the left, center and right header sections as raw text. Column references inside them
    /// take the form "{Col_&lt;letters&gt;_...", and the letters are rewritten whenever the
    /// attached statement adds or removes a column.
    /// </summary>
    [Serializable]
    public class Header : IHeaderFooter
    {
        #region Members
        private string _left;
        private string _center;
        private string _right;
        #endregion

        #region Properties
        public string Left
        {
            get { return _left; }
            set { _left = value; }
        }

        public string Center
        {
            get { return _center; }
            set { _center = value; }
        }

        public string Right
        {
            get { return _right; }
            set { _right = value; }
        }
        /// <summary>
        /// An empty section yields an empty string with no format code, so no bare left-section
        /// marker is emitted.
        /// </summary>
        public string FormattedLeftText
        {
            get 
            {
                if (!String.IsNullOrEmpty(_left))
                {
                    return HeaderFooterResource.FormatCodeHeaderLeft +
                        HeaderFooterResource.FormatCodeDelimiter + Left;
                }
                else
                {
                    return "";
                }
            }
        }
        public string FormattedCenterText
        {
            get { return FormatCenterText(); }
        }
        public string FormattedRightText
        {
            get
            {
                if (!String.IsNullOrEmpty(_right))
                {
                    return HeaderFooterResource.FormatCodeHeaderRight +
                        HeaderFooterResource.FormatCodeDelimiter + Right;
                }
                else
                {
                    return "";
                }
            }
        }
        #endregion
        #region Methods
        public Header()
        {
            _left = "";
            _center = "";
            _right = "";
        }
        /// <summary>
        /// Without this subscription the column letters in the header go stale once columns shift.
        /// Calling it twice would subscribe twice, and each added column would then shift
        /// references twice.
        /// </summary>
        public void AttachChangeEvents(Statement _statement)
        {
            _statement.ColumnAdded += new EventHandler<ColumnEventArgs>(Statement_ColumnAdded);
            _statement.ColumnRemoved += new EventHandler<ColumnEventArgs>(Statement_ColumnRemoved);
        }

        /// <summary>
        /// Shifts every reference at or to the right of the inserted column one column right. For
        /// example, with a column inserted at index 1, "{Col_B_...}" becomes "{Col_C_...}" while
        /// "{Col_A_...}" is unchanged. The closing "_" must follow the letters; if no "_" follows,
        /// the computed length is zero or negative and the reference is left alone.
        /// </summary>
        public static string Section_ColumnAdded(string sectionString, ColumnEventArgs e)
        {
            int pos = 0;
            while ((pos = sectionString.IndexOf("{Col_", pos)) != -1)
            {
                pos += "{Col_".Length;
                int indexColumnEnd = sectionString.IndexOf("_", pos) - 1;
                int columnTextLength = indexColumnEnd - pos + 1;
                if (columnTextLength > 0)
                {
                    string columnLetters = sectionString.Substring(pos, columnTextLength);
                    //Figure out the logical column index of the column referred to in this string
                    int columnIndex = Statement.GetColumnIndexFromText(columnLetters);
                    //Note: Column indexes are zero-based. We are converting here so that we can pass
                    //a value to GetCellAddress, which is also zero-based.
                    //
                    //Adjust index if the added/removed column resides to the left of this column in the statement.
                    if (columnIndex >= e.ColumnIndex)
                    {
                        // After the rewrite, pos still points at the letters, and the next IndexOf
                        // search moves past them because "{Col_" cannot occur inside letters. A
                        // longer replacement such as "Z" becoming "AA" is therefore not scanned
                        // again.
                        columnIndex++;
                        //Obtain the new column address, and strip off the row designation at the end
                        string formattedAddress = StatementBase.GetCellAddress(0, columnIndex);
                        // GetCellAddress is called with row 0, and the last character of its
                        // result is taken to be the one-digit row designation, so only the letters
                        // remain.
                        string newColumnLetters = formattedAddress.Substring(0, formattedAddress.Length - 1);
                        //Replace the existing column for this reference.
                        sectionString = sectionString.Remove(pos, columnTextLength);
                        sectionString = sectionString.Insert(pos, newColumnLetters);
                    }
                }
            }
            return sectionString;
        }

        /// <summary>
        /// Mirrors Section_ColumnAdded. A reference to the removed column itself is overwritten
        /// with "ZZ" so the text still holds a reference, and references to its right shift one
        /// column left.
        /// </summary>
        public static string Section_ColumnRemoved(string sectionString, ColumnEventArgs e)
        {
            int pos = 0;
            while ((pos = sectionString.IndexOf("{Col_", pos)) != -1)
            {
                pos += "{Col_".Length;
                int indexColumnEnd = sectionString.IndexOf("_", pos) - 1;
                int columnTextLength = indexColumnEnd - pos + 1;
                if (columnTextLength > 0)
                {
                    string columnLetters = sectionString.Substring(pos, columnTextLength);
                    //Figure out the logical column index of the column referred to in this string
                    int columnIndex = Statement.GetColumnIndexFromText(columnLetters);
                    //Note: Column indexes are zero-based. We are converting here so that we can pass
                    //a value to GetCellAddress, which is also zero-based.
                    //
                    //Adjust index if the column we removed to the left of this column.
                    if (columnIndex == e.ColumnIndex)
                    {
                        //This column was removed. But, the formula still references it,
                        //so we need to mark this somehow!
                        sectionString = sectionString.Remove(pos, columnTextLength);
                        // "ZZ" stands in for the deleted column. Later shifts of columns at or
                        // before ZZ's index would move this marker as well.
                        sectionString = sectionString.Insert(pos, "ZZ");
                    }
                    else if (columnIndex > e.ColumnIndex)
                    {
                        columnIndex--;
                        //Obtain the new column address, and strip off the row designation at the end
                        string formattedAddress = StatementBase.GetCellAddress(0, columnIndex);
                        string newColumnLetters = formattedAddress.Substring(0, formattedAddress.Length - 1);
                        //Replace the existing column for this reference.
                        sectionString = sectionString.Remove(pos, columnTextLength);
                        sectionString = sectionString.Insert(pos, newColumnLetters);
                    }
                }
            }
            return sectionString;
        }

        static private void AppendFormatDelimiterIfNeeded(StringBuilder sectionText)
        {
            if (sectionText.Length > 0) 
            {
                sectionText.Append(HeaderFooterResource.FormatCodeDelimiter);
            }
        }

         /// <summary>
         /// Prefixes each line of the center text with its own header-line format code. Lines past
         /// the fourth all reuse the fourth code. A trailing "\n" leaves an empty last line, which
         /// gets no format code.
         /// </summary>
         private string FormatCenterText()
        {
            //The lines of text we want to include in the header.
            string[] lineFormats = new string[]{
                HeaderFooterResource.FormatCodeHeaderLine1,
                HeaderFooterResource.FormatCodeHeaderLine2,
                HeaderFooterResource.FormatCodeHeaderLine3,
                HeaderFooterResource.FormatCodeHeaderLine4
            };

            StringBuilder sectionText = new StringBuilder(); 
            //Split input string into separate lines
            if (!String.IsNullOrEmpty(_center))
            {
                string[] lines = _center.Split('\n');
                for (int line = 0; line < lines.Length; line++)
                {
                    bool lastLine = line == lines.Length - 1;
                    if (lastLine == true && String.IsNullOrEmpty(lines[line]))
                    {
                        //Do not include extra newline on the end.
                    }
                    else
                    {
                        // A delimiter is added only between pieces, so the first piece does not
                        // start with one.
                        AppendFormatDelimiterIfNeeded(sectionText);
                        //We can only handle so many lines: if this string references more than that, ignore it.
                        int lineFormatIndex = (line < lineFormats.Length) ? line: lineFormats.Length - 1;
                        sectionText.Append(lineFormats[lineFormatIndex]);
                        sectionText.Append(HeaderFooterResource.FormatCodeDelimiter);
                    }
                    // The line text is appended even for the empty last line. That adds nothing,
                    // but it keeps the "\n" handling uniform.
                    sectionText.Append(lines[line]);
                    if (!lastLine)
                    {
                        sectionText.Append("\n");
                    }
                }
            }
            return sectionText.ToString();
        }
        #endregion
        #region Event Handlers
        /// <summary>
        /// All three sections are rewritten on every event, including empty ones, for which the
        /// rewrite returns them unchanged.
        /// </summary>
        void Statement_ColumnAdded(object sender, ColumnEventArgs e)
        {
            _left = Section_ColumnAdded(_left, e);
            _center = Section_ColumnAdded(_center, e);
            _right = Section_ColumnAdded(_right, e);
        }

        void Statement_ColumnRemoved(object sender, ColumnEventArgs e)
        {
            _left = Section_ColumnRemoved(_left, e);
            _center = Section_ColumnRemoved(_center, e);
            _right = Section_ColumnRemoved(_right, e);
        }
        #endregion
    }
}
