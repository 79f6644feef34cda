using System;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace Borland.Vcl
{
    /// <summary>
    /// A window message as the window procedure gets it. The message records below wrap one
    /// TMessage and read their fields from its WParam and LParam; a Result set on a record is the
    /// Result of this message.
    /// </summary>
    [TUnitName("Borland.Vcl.Messages")]
    public class TMessage
    {
        public int Msg;
        public int WParam;
        public int LParam;
        public int Result;

        public TMessage()
        {
        }

        public TMessage(uint Msg, int WParam, int LParam)
        {
            this.Msg = (int)Msg;
            this.WParam = WParam;
            this.LParam = LParam;
        }
    }

    /// <summary>A queued message as GetMessage/PeekMessage return it.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct tagMSG
    {
        public uint hwnd;
        public uint message;
        public int wParam;
        public int lParam;
        public uint time;
        public TPoint pt;
    }

    /// <summary>Two 16-bit coordinates packed into one 32-bit value (X low, Y high).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TSmallPoint
    {
        public short X;
        public short Y;

        public static TSmallPoint Create(long Value)
        {
            TSmallPoint P;
            P.X = (short)(Value & 0xFFFF);
            P.Y = (short)((Value >> 16) & 0xFFFF);
            return P;
        }
    }

    /// <summary>
    /// Base of the message records: a view on one TMessage (OriginalMessage). Msg and Result
    /// read and write that message.
    /// </summary>
    [TUnitName("Borland.Vcl.Messages")]
    public class TMessageRecord
    {
        public TMessage OriginalMessage;

        public TMessageRecord(TMessage Message)
        {
            OriginalMessage = Message;
        }

        public uint Msg
        {
            get { return (uint)OriginalMessage.Msg; }
            set { OriginalMessage.Msg = (int)value; }
        }

        public int Result
        {
            get { return OriginalMessage.Result; }
            set { OriginalMessage.Result = value; }
        }

        protected int W { get { return OriginalMessage.WParam; } set { OriginalMessage.WParam = value; } }
        protected int L { get { return OriginalMessage.LParam; } }
        protected static ushort Lo(int V) { return (ushort)(V & 0xFFFF); }
        protected static ushort Hi(int V) { return (ushort)((uint)V >> 16); }
        protected static int SetLo(int V, int Value) { return (V & unchecked((int)0xFFFF0000)) | (Value & 0xFFFF); }
    }

    public class TWMNoParams : TMessageRecord
    {
        public TWMNoParams(TMessage Message) : base(Message) { }
    }

    /// <summary>WM_KEYDOWN/KEYUP/CHAR and their SYS, CN and CM forms: virtual key or character in WParam, key data in LParam.</summary>
    public class TWMKey : TMessageRecord
    {
        public TWMKey(TMessage Message) : base(Message) { }
        public ushort CharCode { get { return Lo(W); } set { W = SetLo(W, value); } }
        public int KeyData { get { return L; } }
    }

    /// <summary>WM_PAINT: the device context to paint on in WParam, or 0 to use BeginPaint.</summary>
    public class TWMPaint : TMessageRecord
    {
        public TWMPaint(TMessage Message) : base(Message) { }
        public uint DC { get { return (uint)W; } }
    }

    /// <summary>WM_PRINT/WM_PRINTCLIENT: device context in WParam, PRF_* flags in LParam.</summary>
    public class TWMPrint : TMessageRecord
    {
        public TWMPrint(TMessage Message) : base(Message) { }
        public uint DC { get { return (uint)W; } }
        public int Flags { get { return L; } }
    }

    public class TWMEraseBkgnd : TMessageRecord
    {
        public TWMEraseBkgnd(TMessage Message) : base(Message) { }
        public uint DC { get { return (uint)W; } }
    }

    public class TWMNCPaint : TMessageRecord
    {
        public TWMNCPaint(TMessage Message) : base(Message) { }
    }

    /// <summary>WM_HSCROLL/WM_VSCROLL: code and 16-bit position in WParam, scroll bar window in LParam.</summary>
    public class TWMScroll : TMessageRecord
    {
        public TWMScroll(TMessage Message) : base(Message) { }
        public short ScrollCode { get { return (short)Lo(W); } }
        public short Pos { get { return (short)Hi(W); } }
        public uint ScrollBar { get { return (uint)L; } }
    }

    public class TWMSize : TMessageRecord
    {
        public TWMSize(TMessage Message) : base(Message) { }
    }

    /// <summary>A message with a client or screen position packed in LParam (WM_MOVE, WM_NCHITTEST ...).</summary>
    public class TWMPosition : TMessageRecord
    {
        public TWMPosition(TMessage Message) : base(Message) { }
        public short XPos { get { return (short)Lo(L); } }
        public short YPos { get { return (short)Hi(L); } }
        public TSmallPoint Pos { get { return TSmallPoint.Create(L); } }
    }

    /// <summary>Mouse messages: key flags (MK_*) in WParam, client position in LParam.</summary>
    public class TWMMouse : TWMPosition
    {
        public TWMMouse(TMessage Message) : base(Message) { }
        public int Keys { get { return W; } }
    }

    /// <summary>WM_CONTEXTMENU: window in WParam, screen position in LParam (-1,-1 from the keyboard).</summary>
    public class TWMContextMenu : TWMPosition
    {
        public TWMContextMenu(TMessage Message) : base(Message) { }
    }

    /// <summary>WM_MOUSEACTIVATE: top-level window in WParam, hit-test code and mouse message in LParam.</summary>
    public class TWMMouseActivate : TMessageRecord
    {
        public TWMMouseActivate(TMessage Message) : base(Message) { }
        public uint TopLevel { get { return (uint)W; } }
        public short HitTestCode { get { return (short)Lo(L); } }
        public ushort MouseMsg { get { return Hi(L); } }
    }

    public class TWMSetFocus : TMessageRecord
    {
        public TWMSetFocus(TMessage Message) : base(Message) { }
    }

    public class TWMKillFocus : TMessageRecord
    {
        public TWMKillFocus(TMessage Message) : base(Message) { }
    }

    /// <summary>WM_COMMAND: item id and notify code in WParam, the control's window in LParam.</summary>
    public class TWMCommand : TMessageRecord
    {
        public TWMCommand(TMessage Message) : base(Message) { }
        public uint Ctl { get { return (uint)L; } }
    }

    /// <summary>WM_CHARTOITEM/WM_VKEYTOITEM: key and caret position in WParam, list box window in LParam.</summary>
    public class TWMCharToItem : TMessageRecord
    {
        public TWMCharToItem(TMessage Message) : base(Message) { }
        public uint ListBox { get { return (uint)L; } }
    }

    /// <summary>
    /// WM_PARENTNOTIFY: event (WM_CREATE, WM_DESTROY or a button-down message) and child id in
    /// WParam; the child window for create/destroy, else the position, in LParam.
    /// </summary>
    public class TWMParentNotify : TMessageRecord
    {
        public TWMParentNotify(TMessage Message) : base(Message) { }
        public ushort Event { get { return Lo(W); } }
        public uint ChildWnd { get { return (uint)L; } }
    }

    /// <summary>WM_SETCURSOR: window under the cursor in WParam, hit-test code and mouse message in LParam.</summary>
    public class TWMSetCursor : TMessageRecord
    {
        public TWMSetCursor(TMessage Message) : base(Message) { }
        public uint CursorWnd { get { return (uint)W; } }
        public short HitTest { get { return (short)Lo(L); } }
        public ushort MouseMsg { get { return Hi(L); } }
    }

    /// <summary>WM_SYSCOMMAND: command in WParam; for SC_KEYMENU the key in LParam.</summary>
    public class TWMSysCommand : TMessageRecord
    {
        public TWMSysCommand(TMessage Message) : base(Message) { }
        public int CmdType { get { return W; } }
        public ushort Key { get { return Lo(L); } }
    }

    public class TWMWinIniChange : TMessageRecord
    {
        public TWMWinIniChange(TMessage Message) : base(Message) { }
    }

    /// <summary>WM_MENUCHAR: character and menu flags in WParam, the menu in LParam.</summary>
    public class TWMMenuChar : TMessageRecord
    {
        public TWMMenuChar(TMessage Message) : base(Message) { }
        public char User { get { return (char)Lo(W); } }
        public uint Menu { get { return (uint)L; } }
    }

    public class TCMChanged : TMessageRecord
    {
        public TCMChanged(TMessage Message) : base(Message) { }
    }

    public class TCMChildKey : TMessageRecord
    {
        public TCMChildKey(TMessage Message) : base(Message) { }
    }

    /// <summary>
    /// A control message whose data is this object itself. It brings its own TMessage, whose
    /// LParam is a (weak) handle to this object, so that the message can travel as a TMessage
    /// through WindowProc and be turned back into this object for the handler.
    /// </summary>
    public class TCMObjectMsg : TMessageRecord
    {
        private GCHandle FHandle;

        public TCMObjectMsg() : base(new TMessage())
        {
            FHandle = GCHandle.Alloc(this, GCHandleType.Weak);
            OriginalMessage.LParam = (int)GCHandle.ToIntPtr(FHandle);
        }

        ~TCMObjectMsg()
        {
            if (FHandle.IsAllocated)
                FHandle.Free();
        }
    }
}
