// Stand-in for the MSHTML interop type mshtml.HTMLDocument: a COM-import view of the browser
// document's IHTMLDocument2 interface (slot order as in the Windows SDK's mshtml.idl), so the
// cast of WebBrowser.Document succeeds and title is read from the page.
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport]
    [Guid("332C4425-26CB-11D0-B483-00C04FD90119")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface HTMLDocument
    {
        // IHTMLDocument slot, then the IHTMLDocument2 slots before title; only title is used.
        object Script { [return: MarshalAs(UnmanagedType.IDispatch)] get; }
        object all { [return: MarshalAs(UnmanagedType.Interface)] get; }
        object body { [return: MarshalAs(UnmanagedType.Interface)] get; }
        object activeElement { [return: MarshalAs(UnmanagedType.Interface)] get; }
        object images { [return: MarshalAs(UnmanagedType.Interface)] get; }
        object applets { [return: MarshalAs(UnmanagedType.Interface)] get; }
        object links { [return: MarshalAs(UnmanagedType.Interface)] get; }
        object forms { [return: MarshalAs(UnmanagedType.Interface)] get; }
        object anchors { [return: MarshalAs(UnmanagedType.Interface)] get; }

        // put_title comes before get_title in the interface, hence set before get.
        string title { [param: MarshalAs(UnmanagedType.BStr)] set; [return: MarshalAs(UnmanagedType.BStr)] get; }
    }
}
