// Cell styles of the statements, as the add-in loads and applies them: a stylesheet is a named set of styles kept in an
// XML file; a style copies to and from an Excel named style.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using Excel = Microsoft.Office.Interop.Excel;

namespace Fsd.Common
{
    /// <summary>
    /// The font part of a style, defaulting to 10-point Arial, no underline and black; it is
    /// serialized with its style into the stylesheet XML.
    /// </summary>
    public class StyleFont
    {
        public string Name { get; set; } = "Arial";
        public double Size { get; set; } = 10;
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public int Underline { get; set; } = (int)Excel.XlUnderlineStyle.xlUnderlineStyleNone;
        /// <summary>
        /// Color is not written to XML. ColorArgb carries it instead as a single ARGB integer, and
        /// setting that property on load rebuilds Color.
        /// </summary>
        [XmlIgnore]
        public Color Color { get; set; } = Color.Black;
        public int ColorArgb { get { return Color.ToArgb(); } set { Color = Color.FromArgb(value); } }

        public StyleFont Copy()
        {
            // A member-wise copy gives a separate font, because every property is a string or a
            // value type.
            return (StyleFont)MemberwiseClone();
        }
    }

    public class Style
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor; whatever the stylesheet file holds
        /// overwrites the defaults it sets.
        /// </summary>
        public Style()
        {
            Font = new StyleFont();
            HorizontalAlignment = Excel.XlHAlign.xlHAlignGeneral;
            NumberFormat = "General";
        }

        public Style(string name) : this()
        {
            Name = name;
        }

        /// <summary>
        /// Copies every property and gives the copy its own font, so Variant can change the copy's
        /// underline without touching the reference style.
        /// </summary>
        public Style(Style other)
        {
            Name = other.Name;
            Font = other.Font.Copy();
            HorizontalAlignment = other.HorizontalAlignment;
            IndentLevel = other.IndentLevel;
            NumberFormat = other.NumberFormat;
        }

        /// <summary>
        /// Excel hands these values back as objects, hence the Convert calls. Excel colors are OLE
        /// values in BGR order, so FromOle turns 255 into red; ToExcel reverses this with ToOle.
        /// </summary>
        public Style(Excel.Style excelStyle) : this(excelStyle.Name)
        {
            Font.Name = Convert.ToString(excelStyle.Font.Name);
            Font.Size = Convert.ToDouble(excelStyle.Font.Size);
            Font.Bold = Convert.ToBoolean(excelStyle.Font.Bold);
            Font.Italic = Convert.ToBoolean(excelStyle.Font.Italic);
            Font.Underline = Convert.ToInt32(excelStyle.Font.Underline);
            Font.Color = ColorTranslator.FromOle(Convert.ToInt32(excelStyle.Font.Color));
            // Excel's alignment constant is read as a number and cast back to the enum.
            HorizontalAlignment = (Excel.XlHAlign)Convert.ToInt32(excelStyle.HorizontalAlignment);
            IndentLevel = Convert.ToInt32(excelStyle.IndentLevel);
            NumberFormat = excelStyle.NumberFormat;
        }

        public string Name { get; set; }
        public StyleFont Font { get; set; }
        public Excel.XlHAlign HorizontalAlignment { get; set; }
        public int IndentLevel { get; set; }
        public string NumberFormat { get; set; }

        public void ToExcel(Excel.Style excelStyle)
        {
            excelStyle.Font.Name = Font.Name;
            excelStyle.Font.Size = Font.Size;
            excelStyle.Font.Bold = Font.Bold;
            excelStyle.Font.Italic = Font.Italic;
            excelStyle.Font.Underline = Font.Underline;
            // The color goes back as an OLE value, for example red as 255, passed as a double.
            excelStyle.Font.Color = (double)ColorTranslator.ToOle(Font.Color);
            excelStyle.HorizontalAlignment = HorizontalAlignment;
            excelStyle.IndentLevel = IndentLevel;
            excelStyle.NumberFormat = NumberFormat;
        }
    }

    /// <summary>
    /// A named set of styles saved as one XML file; Name and Path record where it was last loaded
    /// from or saved to.
    /// </summary>
    public class Stylesheet
    {
        private const string Dollar = "$";

        public Stylesheet()
        {
            Styles = new Collection<Style>();
        }

        public string Name { get; set; }
        public string Path { get; set; }
        [XmlIgnore]
        public string FullPath
        {
            // Empty unless both the folder and the file name are known.
            get { return string.IsNullOrEmpty(Path) || string.IsNullOrEmpty(Name) ? string.Empty : System.IO.Path.Combine(Path, Name); }
        }
        public Collection<Style> Styles { get; set; }

        /// <summary>The stylesheet in the file; null when it is missing or unreadable.</summary>
        public static Stylesheet Load(string fileName)
        {
            // A null, empty or missing file gives null without any attempt to read.
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                return null;
            }
            try
            {
                using (var reader = File.OpenRead(fileName))
                {
                    var sheet = (Stylesheet)new XmlSerializer(typeof(Stylesheet)).Deserialize(reader);
                    // Name and Path are set from the file actually read, replacing any values
                    // stored in it.
                    sheet.Name = System.IO.Path.GetFileName(fileName);
                    sheet.Path = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(fileName));
                    return sheet;
                }
            }
            catch (InvalidOperationException ex)
            {
                FsdLogger.LogErrorMessage("Stylesheet " + fileName + " not read: " + ex.Message);
                return null;
            }
        }

        public void Save(string fileName)
        {
            // The folder is made first, and File.Create then replaces any existing file. Name and
            // Path change only after the write has succeeded.
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(fileName)));
            using (var writer = File.Create(fileName))
            {
                new XmlSerializer(typeof(Stylesheet)).Serialize(writer, this);
            }
            Name = System.IO.Path.GetFileName(fileName);
            Path = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(fileName));
        }

        // The total and subtotal variants: a copy of the reference style under the new name, with or without the
        // currency sign in its number format and with single, double or no underline.
        private static Style Variant(Style reference, string name, bool dollar, Excel.XlUnderlineStyle underline)
        {
            var style = new Style(reference) { Name = name };
            // Every $ is removed first so the sign is never doubled, and with dollar it is put
            // back only where the format has "_(* ". For example, "_($* #,##0_)" becomes "_(*
            // #,##0_)", and with dollar it becomes "_($* #,##0_)" again. A format without that
            // pattern stays without a sign.
            string format = style.NumberFormat.Replace(Dollar, string.Empty);
            style.NumberFormat = dollar ? format.Replace("_(* ", "_($* ") : format;
            style.Font.Underline = (int)underline;
            return style;
        }

        /// <summary>
        /// The six public helpers cover each pairing of currency sign (with or without) and
        /// underline (none, single or double), all through Variant.
        /// </summary>
        public static Style CreateDollarWithoutUnderline(Style reference, string name) { return Variant(reference, name, true, Excel.XlUnderlineStyle.xlUnderlineStyleNone); }
        public static Style CreateDollarWithUnderline(Style reference, string name) { return Variant(reference, name, true, Excel.XlUnderlineStyle.xlUnderlineStyleSingle); }
        public static Style CreateDollarWithDoubleUnderline(Style reference, string name) { return Variant(reference, name, true, Excel.XlUnderlineStyle.xlUnderlineStyleDouble); }
        public static Style CreateUnderlineWithoutDollar(Style reference, string name) { return Variant(reference, name, false, Excel.XlUnderlineStyle.xlUnderlineStyleSingle); }
        public static Style CreateDoubleUnderlineWithoutDollar(Style reference, string name) { return Variant(reference, name, false, Excel.XlUnderlineStyle.xlUnderlineStyleDouble); }
        public static Style CreateNoDollarOrUnderline(Style reference, string name) { return Variant(reference, name, false, Excel.XlUnderlineStyle.xlUnderlineStyleNone); }
    }
}
