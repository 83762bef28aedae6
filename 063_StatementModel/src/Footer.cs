/*
 * Holds the left, center and right footer texts and turns each into a formatted string by putting
 * resource format codes in front of it. The left and right texts get one section code each, while
 * the center text is split at newlines and each line gets its own line code, with lines past the
 * third reusing the third code. Once AttachChangeEvents has run, column additions and removals on
 * the statement rewrite all three texts through Header's static section handlers.
 */
using System;
using System.Text;
using StatementModel.Events;
using StatementModel.Interfaces;
using StatementModel.Properties;

namespace StatementModel
{
    [Serializable]
    public class Footer : IHeaderFooter
    {
        private string _left;
        private string _center;
        private string _right;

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


        public string FormattedLeftText
        {
            get
            {
                // Null or empty text yields an empty string, so an unused section emits no format
                // code at all.
                return !string.IsNullOrEmpty(_left)
                    ? HeaderFooterResource.FormatCodeFooterLeft + HeaderFooterResource.FormatCodeDelimiter + _left
                    : string.Empty;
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
                return !string.IsNullOrEmpty(_right)
                    ? HeaderFooterResource.FormatCodeFooterRight + HeaderFooterResource.FormatCodeDelimiter + _right
                    : string.Empty;
            }
        }


        

        public Footer()
        {
            _left = string.Empty;
            _center = string.Empty;
            _right = string.Empty;
        }


        /// <summary>
        /// Needed for the texts to follow column changes; a footer that is never attached keeps its
        /// texts exactly as written. A null statement throws.
        /// </summary>
        public void AttachChangeEvents(Statement _statement)
        {
            _statement.ColumnAdded += Statement_ColumnAdded;
            _statement.ColumnRemoved += Statement_ColumnRemoved;
        }


        private static void AppendFormatDelimiterIfNeeded(StringBuilder sectionText)
        {
            // Adds a delimiter between consecutive pieces but never before the first one.
            if (sectionText.Length > 0)
            {
                sectionText.Append(HeaderFooterResource.FormatCodeDelimiter);
            }
        }


        private string FormatCenterText()
        {
            string[] footerLines =
                new[]
                {
                    HeaderFooterResource.FormatCodeFooterLine1, HeaderFooterResource.FormatCodeFooterLine2,
                    HeaderFooterResource.FormatCodeFooterLine3
                };

            StringBuilder sectionText = new StringBuilder();

            if (!string.IsNullOrEmpty(_center))
            {
                // Each newline-separated piece becomes one footer line. For "A\nB" the result is
                // line-1 code, delimiter, "A", "\n", delimiter, line-2 code, delimiter, "B".
                string[] lines = _center.Split('\n');

                for (int i = 0; i < lines.Length; i++)
                {
                    bool lastLine = (i == lines.Length - 1);

                    // An empty last piece, which comes from text ending in a newline, gets no line
                    // code, so "A\n" gives line-1 code, delimiter, "A", "\n". Empty pieces earlier
                    // in the text still get their codes.
                    if (!(string.IsNullOrEmpty(lines[i]) && lastLine))
                    {
                        AppendFormatDelimiterIfNeeded(sectionText);
                        // Lines beyond the third all reuse the third code; the fifth line (i = 4)
                        // gets index 2.
                        int footerLineIndex = (i < footerLines.Length ? i : footerLines.Length - 1);
                        sectionText.Append(footerLines[footerLineIndex]);
                        sectionText.Append(HeaderFooterResource.FormatCodeDelimiter);
                    }

                    sectionText.Append(lines[i]);

                    if (!lastLine)
                    {
                        sectionText.Append("\n");
                    }
                }
            }

            return sectionText.ToString();
        }


        private void Statement_ColumnAdded(object sender, ColumnEventArgs e)
        {
            // Each section's text is passed through Header's shared handler and replaced by what
            // it returns.
            _left = Header.Section_ColumnAdded(_left, e);
            _center = Header.Section_ColumnAdded(_center, e);
            _right = Header.Section_ColumnAdded(_right, e);
        }


        private void Statement_ColumnRemoved(object sender, ColumnEventArgs e)
        {
            _left = Header.Section_ColumnRemoved(_left, e);
            _center = Header.Section_ColumnRemoved(_center, e);
            _right = Header.Section_ColumnRemoved(_right, e);
        }
    }
}
