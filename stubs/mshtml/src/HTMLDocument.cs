// Stands in for the Internet Explorer DOM interop (mshtml) as 050's sign-in window and 053's sign-in widget read it:
// the focused element of a page, all its elements, an element's tag, type, position and size, and focusing it.
// No browser engine here, so nothing creates these.
using System.Collections;
using System.Collections.Generic;

namespace mshtml
{
    public interface IHTMLElement
    {
        string tagName { get; }
        int sourceIndex { get; }
        string innerText { get; set; }
    }

    public interface IHTMLElement2
    {
        int clientHeight { get; }
        int clientWidth { get; }
        void focus();
    }

    public interface IHTMLElementCollection : IEnumerable
    {
    }

    public class HTMLDocumentClass
    {
        public IHTMLElement activeElement { get; set; }
        public IHTMLElementCollection all { get; set; }
    }

    public class HTMLInputElementClass : IHTMLElement, IHTMLElement2
    {
        public string tagName { get; set; }
        public string type { get; set; }
        public int sourceIndex { get; set; }
        public int clientHeight { get; set; }
        public int clientWidth { get; set; }
        public string value { get; set; }
        public string innerText { get; set; }

        public void focus()
        {
        }

        public string IHTMLInputTextElement_get_type()
        {
            return type;
        }
    }
}
