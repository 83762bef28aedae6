// Helper's file jobs the features bridge (040: Module1.5, Module1.9) calls: zip archives (SharpZipLib, a password
// when given) and the text search in PDF forms. The PDF text is read here from the content streams' text strings
// (Flate or unfiltered; literal and hex strings), as forms written with standard fonts hold it: PdfPig would need
// System.Memory 4.6, which 051 pins lower.
using System;
using System.IO;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using System.IO.Compression;
using System.Text.RegularExpressions;

namespace ManagedCommon.Utils
{
    public static partial class Helper
    {
        /// <summary>Extracts the archive into the folder (emptied first when cleanOldFolder is not 0); 0 when done, throws on failure.</summary>
        public static int ExtractZipFile(string archiveFilenameIn, string outFolder, int cleanOldFolder)
        {
            if (cleanOldFolder != 0 && Directory.Exists(outFolder))
            {
                Directory.Delete(outFolder, true);
            }
            Directory.CreateDirectory(outFolder);
            new FastZip().ExtractZip(archiveFilenameIn, outFolder, null);
            return 0;
        }

        /// <summary>Zips the folder (with its subfolders) into the file, encrypted with the password when one is given.</summary>
        public static bool CreateZip(string zipFileFullPath, string toZipSourceFolderPath, string password)
        {
            if (!Directory.Exists(toZipSourceFolderPath))
            {
                return false;
            }
            var zip = new FastZip();
            if (!string.IsNullOrEmpty(password))
            {
                zip.Password = password;
            }
            zip.CreateZip(zipFileFullPath, toZipSourceFolderPath, true, null);
            return File.Exists(zipFileFullPath);
        }

        /// <summary>1 when the PDF's text holds both strings (an empty one is not looked for), 0 when not, -1 when the file cannot be read.</summary>
        public static int IsStringPresentInPDF(string pdfFilePath, string str1, string str2)
        {
            string text = ReadPdfText(pdfFilePath);
            if (text == null)
            {
                return -1;
            }
            bool found = (string.IsNullOrEmpty(str1) || text.Contains(str1)) && (string.IsNullOrEmpty(str2) || text.Contains(str2));
            return found ? 1 : 0;
        }

        /// <summary>
        /// 1 when the T4 slip (PDF) shows the employee's SIN (its digits, however the form spaces or boxes them), 0 when not,
        /// -1 when the file cannot be read.
        /// </summary>
        public static int IsSINStringPresentInPDFForT4(string pdfFilePath, string employeeSIN)
        {
            string text = ReadPdfText(pdfFilePath);
            if (text == null)
            {
                return -1;
            }
            string sin = new string((employeeSIN ?? string.Empty).Where(char.IsDigit).ToArray());
            string digits = new string(text.Where(char.IsDigit).ToArray());
            return sin.Length > 0 && digits.Contains(sin) ? 1 : 0;
        }

        private static string ReadPdfText(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            byte[] pdf = File.ReadAllBytes(path);
            string raw = Encoding.GetEncoding("ISO-8859-1").GetString(pdf);
            if (!raw.StartsWith("%PDF", StringComparison.Ordinal))
            {
                return null;
            }
            var text = new StringBuilder();
            foreach (Match stream in Regex.Matches(raw, @"\bobj\b((?:(?!endobj).)*?)>>\s*stream\r?\n", RegexOptions.Singleline))
            {
                int start = stream.Index + stream.Length;
                int end = raw.IndexOf("endstream", start, StringComparison.Ordinal);
                if (end < 0)
                {
                    break;
                }
                string content = stream.Groups[1].Value.Contains("/FlateDecode") ? Inflate(pdf, start, end - start) : raw.Substring(start, end - start);
                if (content != null && content.Contains("BT"))
                {
                    AppendTextStrings(content, text);
                }
            }
            return text.ToString();
        }

        private static string Inflate(byte[] pdf, int start, int length)
        {
            try
            {
                // Skips the two-byte zlib header before the deflate data.
                using (var input = new MemoryStream(pdf, start + 2, length - 2))
                using (var deflate = new DeflateStream(input, CompressionMode.Decompress))
                using (var output = new MemoryStream())
                {
                    deflate.CopyTo(output);
                    return Encoding.GetEncoding("ISO-8859-1").GetString(output.ToArray());
                }
            }
            catch (InvalidDataException)
            {
                return null;
            }
        }

        /// <summary>The strings shown by Tj, TJ, ' and " in the content, one text object per line.</summary>
        private static void AppendTextStrings(string content, StringBuilder text)
        {
            for (int i = 0; i < content.Length; i++)
            {
                char c = content[i];
                if (c == '(')
                {
                    int depth = 1;
                    for (i++; i < content.Length && depth > 0; i++)
                    {
                        c = content[i];
                        if (c == '\\' && i + 1 < content.Length)
                        {
                            char e = content[++i];
                            if (e >= '0' && e <= '7')
                            {
                                int n = 0, digits = 0;
                                for (; digits < 3 && i < content.Length && content[i] >= '0' && content[i] <= '7'; digits++, i++)
                                {
                                    n = n * 8 + (content[i] - '0');
                                }
                                i--;
                                text.Append((char)n);
                            }
                            else
                            {
                                text.Append(e == 'n' ? '\n' : e == 'r' ? '\r' : e == 't' ? '\t' : e);
                            }
                            continue;
                        }
                        depth += c == '(' ? 1 : c == ')' ? -1 : 0;
                        if (depth > 0)
                        {
                            text.Append(c);
                        }
                    }
                    i--;
                }
                else if (c == '<' && i + 1 < content.Length && content[i + 1] != '<')
                {
                    int end = content.IndexOf('>', i);
                    if (end < 0)
                    {
                        return;
                    }
                    string hex = Regex.Replace(content.Substring(i + 1, end - i - 1), @"\s", "");
                    for (int h = 0; h + 1 < hex.Length; h += 2)
                    {
                        text.Append((char)Convert.ToInt32(hex.Substring(h, 2), 16));
                    }
                    i = end;
                }
                else if (c == 'E' && i + 1 < content.Length && content[i + 1] == 'T')
                {
                    text.Append('\n');
                }
                else if (c == '%')
                {
                    // A comment runs to the end of the line.
                    while (i < content.Length && content[i] != '\n' && content[i] != '\r')
                    {
                        i++;
                    }
                }
            }
        }
    }
}
