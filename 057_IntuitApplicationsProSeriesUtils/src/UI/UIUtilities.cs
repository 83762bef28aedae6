/*
 * Static WPF helpers: DPI scaling of lengths, opening a URL with a fallback and an error dialog,
 * an id-derived string led by an MD5 prefix, and the FormattedText attached property. Setting
 * FormattedText on a TextBlock runs a small markup parser. Traverse uses SplitIntoSections to cut
 * text into plain runs and whole tagged elements, GetTokenInfo locates each tag and its matching
 * close, and Traverse then recurses into the tag content. Hyperlink clicks go back through
 * LaunchUrl.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;

namespace Intuit.Applications.ProSeries.Utils.UI
{
    /// <summary>
    /// helper class for UI methods
    /// </summary>
    public static class UIUtilities
    {
        public static int ScaleLengthPerDPI(int x)
        {
            int len;

            using (var g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
            {
                // The product is taken before dividing by the 96 DPI baseline, and integer
                // division truncates: at 144 DPI a length of 100 gives 14400 / 96 = 150, while 1
                // at 120 DPI stays 1.
                len = ((int) g.DpiX) * x / 96;
            }

            return len;
        }
        /// <summary>
        /// Opens a browser window with the specified URL.  First uses
        /// Process.Start which gets an assiociation for the url handler.
        /// (e.g. IE is chrome, so Process.Start may return chrome)
        /// If this fails, then the IE is explicity launched
        /// </summary>
        /// <param name="url">Url to launch</param>
        /// <param name="messageOnFailureToLaunch">Message to display if process fails to launch -- defaults to 'Unable to launch your Internet browser'</param>
        public static void LaunchUrl(string url, string messageOnFailureToLaunch = null)
        {
            try
            {
                // A bare URL is opened through the shell's registered handler.
                Process.Start(url);
            }
                // first try via association of URL in registry
            catch (Exception ex)
            {
                // then try explicit IE launch...
                try
                {
                    // Only reached when the shell launch throws.
                    Process.Start("IExplore.exe", url);
                }
                catch (Exception ex2)
                {
                    if (string.IsNullOrEmpty(messageOnFailureToLaunch))
                    {
                        messageOnFailureToLaunch = "Unable to launch your Internet browser";
                    }

                    // Neither launch exception is rethrown; the failure is reported through an
                    // ErrorMessageDialog built here instead.
                    new ErrorMessageDialog(messageOnFailureToLaunch, "For more information or help, please go to www.product-support.example/support.");
                }
            }
        }

        /// <summary>
        /// Defaults to ""; each change of value runs FormattedTextChanged, which rebuilds a
        /// TextBlock's inlines from the markup.
        /// </summary>
        public static readonly DependencyProperty FormattedTextProperty = DependencyProperty.RegisterAttached(
            "FormattedText",
            typeof(string),
            typeof(UIUtilities),
            new UIPropertyMetadata("", FormattedTextChanged));

        public static string GetFormattedText(DependencyObject obj)
        {
            return (string)obj.GetValue(FormattedTextProperty);
        }

        public static void SetFormattedText(DependencyObject obj, string value)
        {
            obj.SetValue(FormattedTextProperty, value);
        }

        /// <summary>
        /// Method to get a safe value from the token MD5 Hash
        /// </summary>
        /// <returns></returns>
        public static string GetMD5Hash(string id)
        {
            string result = "";

            // Null, empty and one- or two-character ids skip this block and yield "".
            if (!string.IsNullOrEmpty(id) && id.Length > 2)
            {
                using (MD5 md5Hash = MD5.Create())
                {
                    // BitConverter gives dash-separated uppercase hex pairs; with the dashes
                    // removed that is 32 characters, of which only 4 are kept.
                    result = BitConverter.ToString(md5Hash.ComputeHash(System.Text.Encoding.UTF8.GetBytes(id))).Replace("-", "");
                }

                result = result.Substring(0, 4);
                // Math.Round rounds halves to even by default, so a 5-character id splits at 2 and
                // a 7-character id splits at 4.
                int length = (int)Math.Round(id.Length / 2d);
                string part1 = id.Substring(0, length);
                string part2 = id.Substring(length);
                // The halves are swapped: "abcde" yields the 4 hash characters, then "cde", then
                // "ab", all lowercased at the end.
                result += part2;
                result += part1;
            }

            return result.ToLower();
        }
        /// <summary>
        /// Converts an string into a Inline 
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static Inline Traverse(string value)
        {
            // Break on tokens
            string[] sections = SplitIntoSections(value);

            // One section is either a whole tagged element or plain text; several sections, or
            // none from null or empty input, become a Span.
            if (sections.Length.Equals(1))
            {
                // Get token info
                var section = sections[0];
                string token;
                int start;
                int end;

                if (GetTokenInfo(section, out token, out start, out end))
                {
                    // Get text between token. If no text exists
                    // textValue will be null
                    int length = token.Length;
                    // textValue is null only for a self-closing tag such as <LineBreak/>.
                    // Otherwise the closing tag is one character longer than the opening one, so
                    // "<Bold>you</Bold>" (16 chars, tag 6) gives Substring(6, 16 - 1 - 12) =
                    // "you".
                    string textValue = length.Equals(end - start) ?
                                           null : section.Substring(token.Length, section.Length - 1 - token.Length * 2);

                    switch (token)
                    {
                        case "<Bold>":
                            {
                                return new Bold(Traverse(textValue));
                            }
                        case "<Italic>":
                            {
                                return new Italic(Traverse(textValue));
                            }
                        case "<Underline>":
                            {
                                return new Underline(Traverse(textValue));
                            }
                        case "<LineBreak/>":
                        case "\n":
                            {
                                return new LineBreak();
                            }
                        case "<Hyperlink>":
                            {
                                // The first space-separated word is the address; the remaining
                                // words, rejoined with the spaces between them, become the display
                                // text and tooltip. With a single word the display text stays null
                                // and renders as an empty Span.
                                string[] parts = textValue.Split(' ');
                                string address = parts[0];
                                string displayValue = null;
                                for (int i = 1; i < parts.Length; i++)
                                {
                                    displayValue += parts[i];
                                    if (i + 1 < parts.Length)
                                    {
                                        displayValue += " ";
                                    }
                                }
                                // System.Uri throws UriFormatException when the address is not an
                                // absolute URI.
                                var returnValue = new Hyperlink(Traverse(displayValue)) { NavigateUri = new System.Uri(address), ToolTip = displayValue, TargetName = "_blank" };
                                returnValue.RequestNavigate += HandleNavigation;
                                return returnValue;
                            }
                        default:
                            {
                                // A balanced element with an unknown tag is shown as literal text,
                                // tags included.
                                return new Run(section);
                            }
                    }
                }

                // Text without a complete element, such as a stray '<' or an unclosed tag, is
                // shown as it stands.
                return new Run(section);
            }
            else
            {
                // Recursively build out Span using exploded text value
                var span = new Span();

                foreach (var section in sections)
                {
                    span.Inlines.Add(Traverse(section));
                }

                return span;
            }
        }

        /// <summary>
        /// Method to launch the link
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void HandleNavigation(object sender, RequestNavigateEventArgs e)
        {
            // The click opens through LaunchUrl, and marking the event handled ends its routing.
            LaunchUrl(e.Uri.AbsoluteUri);
            e.Handled = true;
        }
        /// <summary>
        /// Gets Token Info
        /// </summary>
        /// <param name="value"></param>
        /// <param name="token"></param>
        /// <param name="startIndex"></param>
        /// <param name="endIndex"></param>
        /// <returns></returns>
        private static bool GetTokenInfo(string value, out string token, out int startIndex, out int endIndex)
        {
            token = null;
            endIndex = -1;

            // Determine Token ID
            startIndex = value.IndexOf("<");

            // Only the first '<' and the next '>' after it are used, so the token is the first
            // complete tag, with any text inside the brackets included.
            int tagEndIndex = startIndex < 0 ? -1 : value.IndexOf(">", startIndex);
            if (startIndex < 0)
            {
                return false;
            }

            if (tagEndIndex < 0)
            {
                return false;
            }

            token = value.Substring(startIndex, tagEndIndex - startIndex + 1);
            // A self-closing tag is a whole element on its own, ending right after the tag.
            if (token.EndsWith("/>"))
            {
                endIndex = startIndex + token.Length;
                return true;
            }

            // The closing tag inserts '/' after '<', so <Bold> pairs with </Bold>.
            string endToken = token.Insert(1, "/");

            int depth = 0;
            int startSearch = 0;
            int indexToken;
            int indexClosingToken;

            // Find matching closing token
            do
            {
                indexToken = value.IndexOf(token, startSearch);
                indexClosingToken = value.IndexOf(endToken, startSearch);

                // Depth counts nested tags of the same name: an opening tag found before the next
                // closing tag goes one level deeper. For "<Bold>a<Bold>b</Bold></Bold>" depth runs
                // 1, 2, 1, 0 and the element ends at 28.
                if (indexToken >= 0 && indexToken < indexClosingToken)
                {
                    depth++;
                    startSearch = indexToken + token.Length;
                }
                else if (indexClosingToken >= 0 && depth > 0)
                {
                    depth--;
                    startSearch = indexClosingToken + endToken.Length;
                }
                else
                {
                    // No closing tag is left for an open one, so the text counts as untagged.
                    return false;
                }
            } while (depth > 0);
            endIndex = startSearch;

            return true;
        }
        /// <summary>
        /// Method to break into sections
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string[] SplitIntoSections(string value)
        {
            List<string> list = new List<string>();


            // Each pass peels off the plain text before the first element, then the element
            // itself, and continues on the rest. Text with no complete element ends the loop as a
            // final section, so "Hi <Bold>you</Bold>!" gives "Hi ", "<Bold>you</Bold>" and "!".
            while (!string.IsNullOrEmpty(value))
            {
                string token;
                int start;
                int end;

                if (GetTokenInfo(value, out token, out start, out end))
                {
                    if (start > 0)
                    {
                        list.Add(value.Substring(0, start));
                    }

                    list.Add(value.Substring(start, end - start));
                    value = value.Substring(end);
                }
                else
                {
                    list.Add(value);
                    value = null;
                }
            }


            return list.ToArray();
        }
        /// <summary>
        /// Applies to the Property
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void FormattedTextChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var newValue = e.NewValue as string;

            // Only TextBlocks render the markup; on other elements the value is stored and nothing
            // else happens.
            if (sender is TextBlock textBlock)
            {
                // Inlines replace whatever the TextBlock already holds.
                textBlock.Inlines.Clear();
                textBlock.Inlines.Add(Traverse(newValue));
            }
        }
    }
}
