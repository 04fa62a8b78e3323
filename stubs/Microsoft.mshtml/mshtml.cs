// Stand-in for Microsoft.mshtml, Internet Explorer's HTML document object model, which cannot be had on this machine.
// Only the HTML renderer's window (HTMLUserControl) uses it, on the document of a WPF WebBrowser, and WPF does not run
// here: so this assembly only declares, as interfaces like the real ones, the members that code calls, so that it compiles.
// Nothing implements them.
using System.Collections;

namespace mshtml
{
    public interface IHTMLDOMNode
    {
        IHTMLDOMNode appendChild(IHTMLDOMNode newChild);
    }

    public interface IHTMLElement
    {
        string innerHTML { get; set; }
        string innerText { get; set; }
        IHTMLElement parentElement { get; }
    }

    public interface IHTMLElementCollection : IEnumerable
    {
    }

    public interface DispHTMLDocument
    {
        IHTMLElement body { get; }
        IHTMLElement documentElement { get; }
        IHTMLElement createElement(string eTag);
    }

    public interface HTMLDocument : DispHTMLDocument
    {
    }

    public interface DispHTMLBody : IHTMLElement
    {
        IHTMLElementCollection getElementsByTagName(string v);
    }

    public interface HTMLBody : DispHTMLBody
    {
    }

    public interface DispHTMLTable : IHTMLElement
    {
        IHTMLDOMNode appendChild(IHTMLDOMNode newChild);
    }

    public interface HTMLTable : DispHTMLTable
    {
    }

    public interface DispHTMLTableSection : IHTMLElement
    {
        IHTMLDOMNode appendChild(IHTMLDOMNode newChild);
    }

    public interface HTMLTableSection : DispHTMLTableSection
    {
    }

    public interface DispHTMLTableRow : IHTMLElement
    {
        IHTMLElementCollection cells { get; }
        IHTMLDOMNode appendChild(IHTMLDOMNode newChild);
        IHTMLElementCollection getElementsByTagName(string v);
    }

    public interface HTMLTableRow : DispHTMLTableRow
    {
    }

    public interface DispHTMLTableCell : IHTMLElement
    {
        IHTMLDOMNode appendChild(IHTMLDOMNode newChild);
    }

    public interface HTMLTableCell : DispHTMLTableCell
    {
    }
}
