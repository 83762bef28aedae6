// Stands in for the Internet Explorer DOM interop (mshtml) as 050's sign-in window reads it: the focused element
// of a page and an input element's tag and type. No browser engine here, so nothing creates these.
namespace mshtml
{
    public class HTMLDocumentClass
    {
        public object activeElement { get; set; }
    }

    public class HTMLInputElementClass
    {
        public string tagName { get; set; }
        public string type { get; set; }

        public string IHTMLInputTextElement_get_type()
        {
            return type;
        }
    }
}
