/*
 * Defines the numbers of Windows messages, of the framework's control messages and of reflected
 * notifications. It also has helpers that let a handler receive a message as the record type it
 * asks for. Objects travel inside an int LParam as a GCHandle: GetLParamObject reads the object
 * and SetLParamObject replaces it, while the sender keeps owning the handle. ConvertMessage relies
 * on UnwrapMessage to reach the TMessage behind any message object, and then either reuses that
 * TMessage or wraps it.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Vcl;

namespace Borland.Vcl.Units
{
    /// <summary>
    /// The Messages unit: window message numbers (WM_* as Windows numbers them), the VCL's control
    /// messages (CM_* from CM_BASE) and reflected notifications (CN_* = CN_BASE + the WM_ number).
    /// </summary>
    [TUnitName("Borland.Vcl.Messages")]
    public sealed class Messages
    {
        /// <summary>
        /// WM_KEYFIRST/WM_KEYLAST and WM_MOUSEFIRST/WM_MOUSELAST mark ranges and share their values
        /// with the first or last member (WM_KEYDOWN, WM_MOUSEWHEEL). WM_SETTINGCHANGE is an alias
        /// of WM_WININICHANGE. The range from WM_USER and the range from WM_APP are left for
        /// private messages.
        /// </summary>
        public const int WM_NULL = 0x0000, WM_CREATE = 0x0001, WM_DESTROY = 0x0002, WM_MOVE = 0x0003,
            WM_SIZE = 0x0005, WM_ACTIVATE = 0x0006, WM_SETFOCUS = 0x0007, WM_KILLFOCUS = 0x0008,
            WM_ENABLE = 0x000A, WM_SETREDRAW = 0x000B, WM_SETTEXT = 0x000C, WM_GETTEXT = 0x000D,
            WM_GETTEXTLENGTH = 0x000E, WM_PAINT = 0x000F, WM_CLOSE = 0x0010, WM_QUIT = 0x0012,
            WM_ERASEBKGND = 0x0014, WM_SYSCOLORCHANGE = 0x0015, WM_SHOWWINDOW = 0x0018,
            WM_WININICHANGE = 0x001A, WM_SETTINGCHANGE = WM_WININICHANGE, WM_ACTIVATEAPP = 0x001C,
            WM_FONTCHANGE = 0x001D, WM_TIMECHANGE = 0x001E, WM_CANCELMODE = 0x001F, WM_SETCURSOR = 0x0020,
            WM_MOUSEACTIVATE = 0x0021, WM_GETMINMAXINFO = 0x0024, WM_DRAWITEM = 0x002B,
            WM_MEASUREITEM = 0x002C, WM_DELETEITEM = 0x002D, WM_VKEYTOITEM = 0x002E, WM_CHARTOITEM = 0x002F,
            WM_SETFONT = 0x0030, WM_GETFONT = 0x0031, WM_COMPAREITEM = 0x0039, WM_WINDOWPOSCHANGING = 0x0046,
            WM_WINDOWPOSCHANGED = 0x0047, WM_NOTIFY = 0x004E, WM_CONTEXTMENU = 0x007B,
            WM_SETICON = 0x0080, WM_NCCREATE = 0x0081, WM_NCDESTROY = 0x0082,
            WM_NCCALCSIZE = 0x0083, WM_NCHITTEST = 0x0084, WM_NCPAINT = 0x0085, WM_NCACTIVATE = 0x0086,
            WM_GETDLGCODE = 0x0087, WM_NCMOUSEMOVE = 0x00A0, WM_NCLBUTTONDOWN = 0x00A1, WM_NCLBUTTONUP = 0x00A2,
            WM_NCLBUTTONDBLCLK = 0x00A3, WM_NCRBUTTONDOWN = 0x00A4, WM_NCRBUTTONUP = 0x00A5,
            WM_NCRBUTTONDBLCLK = 0x00A6, WM_NCMBUTTONDOWN = 0x00A7, WM_NCMBUTTONUP = 0x00A8,
            WM_NCMBUTTONDBLCLK = 0x00A9,
            WM_KEYFIRST = 0x0100, WM_KEYDOWN = 0x0100, WM_KEYUP = 0x0101, WM_CHAR = 0x0102,
            WM_SYSKEYDOWN = 0x0104, WM_SYSKEYUP = 0x0105, WM_SYSCHAR = 0x0106,
            WM_KEYLAST = 0x0108, WM_IME_STARTCOMPOSITION = 0x010D,
            WM_IME_ENDCOMPOSITION = 0x010E, WM_IME_COMPOSITION = 0x010F, WM_COMMAND = 0x0111, WM_SYSCOMMAND = 0x0112, WM_TIMER = 0x0113, WM_HSCROLL = 0x0114,
            WM_VSCROLL = 0x0115, WM_INITMENU = 0x0116, WM_INITMENUPOPUP = 0x0117, WM_MENUSELECT = 0x011F,
            WM_MENUCHAR = 0x0120, WM_ENTERIDLE = 0x0121, WM_CHANGEUISTATE = 0x0127, WM_UPDATEUISTATE = 0x0128,
            WM_QUERYUISTATE = 0x0129, WM_CTLCOLORMSGBOX = 0x0132, WM_CTLCOLOREDIT = 0x0133,
            WM_CTLCOLORLISTBOX = 0x0134, WM_CTLCOLORBTN = 0x0135, WM_CTLCOLORDLG = 0x0136,
            WM_CTLCOLORSCROLLBAR = 0x0137, WM_CTLCOLORSTATIC = 0x0138,
            WM_MOUSEFIRST = 0x0200, WM_MOUSEMOVE = 0x0200, WM_LBUTTONDOWN = 0x0201, WM_LBUTTONUP = 0x0202,
            WM_LBUTTONDBLCLK = 0x0203, WM_RBUTTONDOWN = 0x0204, WM_RBUTTONUP = 0x0205,
            WM_RBUTTONDBLCLK = 0x0206, WM_MBUTTONDOWN = 0x0207, WM_MBUTTONUP = 0x0208,
            WM_MBUTTONDBLCLK = 0x0209, WM_MOUSEWHEEL = 0x020A, WM_MOUSELAST = 0x020A,
            WM_PARENTNOTIFY = 0x0210, WM_ENTERMENULOOP = 0x0211, WM_EXITMENULOOP = 0x0212,
            WM_MDIACTIVATE = 0x0222, WM_MDIREFRESHMENU = 0x0234, WM_IME_CHAR = 0x0286, WM_QUERYNEWPALETTE = 0x030F, WM_PALETTECHANGED = 0x0311,
            WM_PRINT = 0x0317, WM_PRINTCLIENT = 0x0318, WM_APP = 0x8000, WM_USER = 0x0400;

        /// <summary>WM_PRINT/WM_PRINTCLIENT flags.</summary>
        public const int PRF_CHECKVISIBLE = 1, PRF_NONCLIENT = 2, PRF_CLIENT = 4, PRF_ERASEBKGND = 8,
            PRF_CHILDREN = 0x10, PRF_OWNED = 0x20;

        /// <summary>High word of a WM_MENUCHAR result.</summary>
        public const int MNC_IGNORE = 0, MNC_CLOSE = 1, MNC_EXECUTE = 2, MNC_SELECT = 3;

        /// <summary>
        /// CM_ numbers are CM_BASE plus a fixed offset, and some offsets are skipped. For example,
        /// CM_MOUSEENTER = 0xB000 + 19 = 0xB013. The highest value, CM_INVALIDATEDOCKHOST = 0xB000
        /// + 326 = 0xB146, stays below CN_BASE, so the two ranges cannot collide.
        /// </summary>
        public const int CM_BASE = 0xB000;
        public const int CM_ACTIVATE = CM_BASE + 0, CM_DEACTIVATE = CM_BASE + 1, CM_GOTFOCUS = CM_BASE + 2,
            CM_LOSTFOCUS = CM_BASE + 3, CM_CANCELMODE = CM_BASE + 4, CM_DIALOGKEY = CM_BASE + 5,
            CM_DIALOGCHAR = CM_BASE + 6, CM_FOCUSCHANGED = CM_BASE + 7, CM_PARENTCOLORCHANGED = CM_BASE + 9,
            CM_HITTEST = CM_BASE + 10, CM_VISIBLECHANGED = CM_BASE + 11, CM_ENABLEDCHANGED = CM_BASE + 12,
            CM_COLORCHANGED = CM_BASE + 13, CM_FONTCHANGED = CM_BASE + 14, CM_CURSORCHANGED = CM_BASE + 15,
            CM_CTL3DCHANGED = CM_BASE + 16, CM_PARENTCTL3DCHANGED = CM_BASE + 17, CM_TEXTCHANGED = CM_BASE + 18,
            CM_MOUSEENTER = CM_BASE + 19, CM_MOUSELEAVE = CM_BASE + 20, CM_MENUCHANGED = CM_BASE + 21,
            CM_APPKEYDOWN = CM_BASE + 22, CM_APPSYSCOMMAND = CM_BASE + 23, CM_BUTTONPRESSED = CM_BASE + 24,
            CM_SHOWINGCHANGED = CM_BASE + 25, CM_ENTER = CM_BASE + 26, CM_EXIT = CM_BASE + 27,
            CM_DESIGNHITTEST = CM_BASE + 28, CM_ICONCHANGED = CM_BASE + 29, CM_WANTSPECIALKEY = CM_BASE + 30,
            CM_INVOKEHELP = CM_BASE + 31, CM_WINDOWHOOK = CM_BASE + 32, CM_RELEASE = CM_BASE + 33,
            CM_SHOWHINTCHANGED = CM_BASE + 34, CM_PARENTSHOWHINTCHANGED = CM_BASE + 35,
            CM_SYSCOLORCHANGE = CM_BASE + 36, CM_WININICHANGE = CM_BASE + 37, CM_FONTCHANGE = CM_BASE + 38,
            CM_TIMECHANGE = CM_BASE + 39, CM_TABSTOPCHANGED = CM_BASE + 40, CM_UIACTIVATE = CM_BASE + 41,
            CM_UIDEACTIVATE = CM_BASE + 42, CM_DOCWINDOWACTIVATE = CM_BASE + 43,
            CM_CONTROLLISTCHANGE = CM_BASE + 44, CM_GETDATALINK = CM_BASE + 45, CM_CHILDKEY = CM_BASE + 46,
            CM_HINTSHOW = CM_BASE + 48, CM_DIALOGHANDLE = CM_BASE + 49, CM_ISTOOLCONTROL = CM_BASE + 50,
            CM_RECREATEWND = CM_BASE + 51, CM_INVALIDATE = CM_BASE + 52, CM_SYSFONTCHANGED = CM_BASE + 53,
            CM_CONTROLCHANGE = CM_BASE + 54, CM_CHANGED = CM_BASE + 55, CM_DOCKCLIENT = CM_BASE + 56,
            CM_UNDOCKCLIENT = CM_BASE + 57, CM_FLOAT = CM_BASE + 58, CM_BORDERCHANGED = CM_BASE + 59,
            CM_BIDIMODECHANGED = CM_BASE + 60, CM_PARENTBIDIMODECHANGED = CM_BASE + 61,
            CM_ALLCHILDRENFLIPPED = CM_BASE + 62, CM_ACTIONUPDATE = CM_BASE + 63,
            CM_ACTIONEXECUTE = CM_BASE + 64, CM_HINTSHOWPAUSE = CM_BASE + 65, CM_DOCKNOTIFICATION = CM_BASE + 68,
            CM_MOUSEWHEEL = CM_BASE + 69, CM_ISSHORTCUT = CM_BASE + 70, CM_DESTROYHANDLE = CM_BASE + 74,
            CM_MOUSEACTIVATE = CM_BASE + 75, CM_PARENTFONTCHANGED = CM_BASE + 264, CM_DRAG = CM_BASE + 303,
            CM_INVALIDATEDOCKHOST = CM_BASE + 326;

        /// <summary>
        /// A reflected notification keeps its WM_ number as an offset. For example, CN_COMMAND =
        /// 0xBC00 + 0x0111 = 0xBD11. The largest, CN_PARENTNOTIFY, is 0xBC00 + 0x0210 = 0xBE10.
        /// </summary>
        public const int CN_BASE = 0xBC00;
        public const int CN_CHARTOITEM = CN_BASE + WM_CHARTOITEM, CN_COMMAND = CN_BASE + WM_COMMAND,
            CN_COMPAREITEM = CN_BASE + WM_COMPAREITEM, CN_CTLCOLORBTN = CN_BASE + WM_CTLCOLORBTN,
            CN_CTLCOLORDLG = CN_BASE + WM_CTLCOLORDLG, CN_CTLCOLOREDIT = CN_BASE + WM_CTLCOLOREDIT,
            CN_CTLCOLORLISTBOX = CN_BASE + WM_CTLCOLORLISTBOX, CN_CTLCOLORMSGBOX = CN_BASE + WM_CTLCOLORMSGBOX,
            CN_CTLCOLORSCROLLBAR = CN_BASE + WM_CTLCOLORSCROLLBAR, CN_CTLCOLORSTATIC = CN_BASE + WM_CTLCOLORSTATIC,
            CN_DELETEITEM = CN_BASE + WM_DELETEITEM, CN_DRAWITEM = CN_BASE + WM_DRAWITEM,
            CN_HSCROLL = CN_BASE + WM_HSCROLL, CN_MEASUREITEM = CN_BASE + WM_MEASUREITEM,
            CN_PARENTNOTIFY = CN_BASE + WM_PARENTNOTIFY, CN_VKEYTOITEM = CN_BASE + WM_VKEYTOITEM,
            CN_VSCROLL = CN_BASE + WM_VSCROLL, CN_KEYDOWN = CN_BASE + WM_KEYDOWN, CN_KEYUP = CN_BASE + WM_KEYUP,
            CN_CHAR = CN_BASE + WM_CHAR, CN_SYSKEYDOWN = CN_BASE + WM_SYSKEYDOWN, CN_SYSCHAR = CN_BASE + WM_SYSCHAR,
            CN_NOTIFY = CN_BASE + WM_NOTIFY;

        /// <summary>
        /// The TMessage behind a message object: the object itself when it is a TMessage, the
        /// OriginalMessage of a message record, else null.
        /// </summary>
        public static TMessage UnwrapMessage(object Message)
        {
            // The as-casts make a null Message, or one of any other type, fall through to null.
            TMessage M = Message as TMessage;
            if (M != null)
                return M;
            TMessageRecord R = Message as TMessageRecord;
            return R != null ? R.OriginalMessage : null;
        }

        /// <summary>
        /// The message object a handler taking RecordType gets for Message (what Dispatch passes to
        /// a [MessageMethod] handler): Message itself when it already is a RecordType; the
        /// underlying TMessage for a TMessage handler; for an object message (TCMObjectMsg) the
        /// object its LParam handle names; otherwise a new RecordType built on the same TMessage,
        /// so fields read from WParam/LParam and a Result set on it reaches the sender.
        /// </summary>
        public static object ConvertMessage(object Message, Type RecordType)
        {
            if (RecordType.IsInstanceOfType(Message))
                return Message;
            // From here on the result is always the TMessage, a TCMObjectMsg's object or a new
            // wrapper. A message that is neither a TMessage nor a TMessageRecord yields null.
            TMessage M = UnwrapMessage(Message);
            // A handler that takes TMessage, or a base type of it, gets the shared TMessage itself
            // rather than a copy.
            if (M == null || RecordType.IsInstanceOfType(M))
                return M;
            // Only object-message handlers look into LParam. If the handle's object is not of
            // RecordType, a record is built by the constructor path below.
            if (typeof(TCMObjectMsg).IsAssignableFrom(RecordType))
            {
                object O = GetLParamObject(M.LParam);
                if (RecordType.IsInstanceOfType(O))
                    return O;
            }
            // The record type needs a public constructor taking exactly a TMessage. Without one
            // the original Message is returned unchanged, and it may not be a RecordType.
            ConstructorInfo C = RecordType.GetConstructor(new Type[] { typeof(TMessage) });
            return C != null ? C.Invoke(new object[] { M }) : Message;
        }

        /// <summary>
        /// The object that an LParam made from a GCHandle (GCHandle.Alloc, cast to IntPtr and int)
        /// names; null for 0. This is how a pointer LParam (WINDOWPOS, NMHDR, drag record ...) travels.
        /// </summary>
        public static object GetLParamObject(int LParam)
        {
            // 0 is the agreed value for "no object". It is never treated as a handle.
            if (LParam == 0)
                return null;
            // The int is widened back to IntPtr. The handle must still be allocated by the sender;
            // this method does not free it.
            return GCHandle.FromIntPtr((IntPtr)LParam).Target;
        }

        /// <summary>Replaces the object an LParam handle names, so the sender reads a changed struct back.</summary>
        public static void SetLParamObject(int LParam, object Value)
        {
            // With no handle there is nowhere to write back, so the value is dropped.
            if (LParam == 0)
                return;
            // GCHandle is a struct, but setting Target on this copy updates the handle's shared
            // slot. The sender therefore reads Value through its own handle. This matters for a
            // struct: GetLParamObject hands out a boxed copy, and edits to it must be stored back
            // here.
            GCHandle H = GCHandle.FromIntPtr((IntPtr)LParam);
            H.Target = Value;
        }
    }
}
