/*
 * Handles messages for TControl. Perform builds a message and sends it through the replaceable
 * WindowProc. WndProc tracks capture, click and drag state for mouse messages, then dispatches
 * each message to the method marked with its id, or to DefaultHandler. The mouse methods turn
 * messages into MouseDown, MouseUp, MouseMove, Click and DblClick calls. Text is kept in FText and
 * read and written through WM_SETTEXT and WM_GETTEXT, with string and buffer objects passed as
 * GCHandles in LParam. The CM_ methods repaint, or copy colour, font, hint and bidi mode from the
 * parent.
 */
using Borland.Delphi;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace Borland.Vcl
{
    public partial class TControl
    {
        #region Perform
        /// <summary>
        /// Sends a message straight to WindowProc and returns its Result.
        /// </summary>
        public int Perform(uint Msg, int WParam, int LParam)
        {
            TMessage Message = new TMessage(Msg, WParam, LParam);
            // Result starts at 0, so a handler that never sets it makes Perform return 0.
            Message.Result = 0;
            // Going through FWindowProc rather than WndProc means a replacement set by
            // set_WindowProc sees every message.
            FWindowProc.Invoke(ref Message);
            return Message.Result;
        }

        /// <summary>
        /// Sends an object message (a CM_ record) to WindowProc, with Msg as its id.
        /// </summary>
        public int Perform(uint Msg, TCMObjectMsg Message)
        {
            TMessage M = Borland.Vcl.Units.Messages.UnwrapMessage(Message);
            // Msg overrides whatever id the unwrapped record carried.
            M.Msg = (int)Msg;
            FWindowProc.Invoke(ref M);
            return M.Result;
        }

        /// <summary>
        /// String parameter (WM_SETTEXT): LParam carries a GCHandle of the string while the message
        /// is handled.
        /// </summary>
        public int Perform(uint Msg, int WParam, [In] string LParam)
        {
            // A null string is sent as "". The handler reads the object back from LParam through
            // the handle, as DefaultHandler does with GetLParamObject.
            GCHandle H = GCHandle.Alloc(LParam == null ? "" : LParam);
            try
            {
                return Perform(Msg, WParam, (int)GCHandle.ToIntPtr(H));
            }
            finally
            {
                // The handle is freed as soon as the handler returns, so LParam is invalid after
                // that.
                H.Free();
            }
        }

        /// <summary>
        /// Buffer parameter (WM_GETTEXT): LParam carries a GCHandle of a StringBuilder of BufLen
        /// characters that the handler fills. LParam gets the text back, cut to the Result length
        /// when ResultIsLen.
        /// </summary>
        public int Perform(uint Msg, int WParam, ref string LParam, uint BufLen, bool ResultIsLen)
        {
            // BufLen sets only the starting capacity; DefaultHandler limits the copy by WParam.
            // For example, WParam 6 and text "Hello world" give "Hello" and a Result of 5.
            StringBuilder Buffer = new StringBuilder((int)BufLen);
            GCHandle H = GCHandle.Alloc(Buffer);
            int result;
            try
            {
                result = Perform(Msg, WParam, (int)GCHandle.ToIntPtr(H));
            }
            finally
            {
                H.Free();
            }
            string S = Buffer.ToString();
            // The text is cut only when Result lies within it; a negative or too-large Result
            // leaves the whole buffer text.
            if (ResultIsLen && result >= 0 && result < S.Length)
                S = S.Substring(0, result);
            LParam = S;
            return result;
        }
        #endregion

        #region WindowProc
        [SpecialName]
        public TWndMethod get_WindowProc()
        {
            return FWindowProc;
        }

        [SpecialName]
        public void set_WindowProc(TWndMethod Value)
        {
            FWindowProc = Value;
        }

        /// <summary>
        /// Keeps the mouse state (capture, csLButtonDown, csClicked) and a drag going (DragMode
        /// dmAutomatic starts one on the left button), then dispatches the message to its message method, else to DefaultHandler.
        /// </summary>
        protected internal virtual void WndProc(ref TMessage Message)
        {
            int Msg = Message.Msg;
            // This range covers the mouse messages from WM_MOUSEFIRST up to the middle-button
            // double-click.
            if (Msg >= Borland.Vcl.Units.Messages.WM_MOUSEFIRST && Msg <= Borland.Vcl.Units.Messages.WM_MBUTTONDBLCLK)
            {
                // While dragging, mouse moves and left-button releases go to DragMouseMessage
                // first; when it returns true, the message is not dispatched.
                if (Dragging() && (Msg == Borland.Vcl.Units.Messages.WM_MOUSEMOVE || Msg == Borland.Vcl.Units.Messages.WM_LBUTTONUP) && DragMouseMessage(Msg, Message.LParam))
                    return;
                switch (Msg)
                {
                    case Borland.Vcl.Units.Messages.WM_LBUTTONDOWN:
                    case Borland.Vcl.Units.Messages.WM_LBUTTONDBLCLK:
                        if ((FControlStyle & TControlStyle.csCaptureMouse) != 0)
                            MouseCapture = true;
                        if ((FControlStyle & TControlStyle.csClickEvents) != 0)
                            FControlState |= TControlState.csClicked;
                        FControlState |= TControlState.csLButtonDown;
                        // An automatic drag starts only outside design time, and only on the left
                        // button.
                        if (FDragMode == TDragMode.dmAutomatic && (TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0)
                        {
                            BeginDrag(false);
                            if (Dragging())
                            {
                                // LParam holds X in the low word and Y in the high word, cast to
                                // short to keep the sign. For example, 0x0014FFF6 gives X -10 and
                                // Y 20, converted to screen coordinates.
                                FDragStart = ClientToScreen(Borland.Vcl.Units.Types.Point((short)(Message.LParam & 0xFFFF), (short)(Message.LParam >> 16)));
                                FDragPos = FDragStart;
                            }
                        }
                        break;
                    case Borland.Vcl.Units.Messages.WM_LBUTTONUP:
                        // Only csLButtonDown is cleared here; WMLButtonUp clears csClicked after
                        // its click test.
                        FControlState &= ~TControlState.csLButtonDown;
                        break;
                }
            }
            object TempMessage = Message;
            // Dispatch works on an object reference, so the message is passed as object and the
            // possibly changed result is copied back.
            Dispatch(ref TempMessage);
            Message = TempMessage as TMessage;
        }

        /// <summary>
        /// What no message method handles: a graphic control keeps its text itself (WM_SETTEXT,
        /// WM_GETTEXT, WM_GETTEXTLENGTH); anything else is left with Result 0.
        /// </summary>
        public virtual void DefaultHandler(ref object Message)
        {
            TMessage M = Borland.Vcl.Units.Messages.UnwrapMessage(Message);
            switch (M.Msg)
            {
                case Borland.Vcl.Units.Messages.WM_SETTEXT:
                    // The string comes from the GCHandle that Perform's string overload put in
                    // LParam. Any other object leaves FText null.
                    FText = Borland.Vcl.Units.Messages.GetLParamObject(M.LParam) as string;
                    M.Result = 1;
                    break;
                case Borland.Vcl.Units.Messages.WM_GETTEXT:
                    {
                        StringBuilder Buffer = Borland.Vcl.Units.Messages.GetLParamObject(M.LParam) as StringBuilder;
                        string S = FText == null ? "" : FText;
                        // WParam counts the terminator, so at most WParam - 1 characters are
                        // copied; a WParam of 0 or 1 copies nothing and returns 0.
                        int N = Buffer == null ? 0 : Math.Min(S.Length, Math.Max(M.WParam - 1, 0));
                        if (Buffer != null)
                        {
                            Buffer.Length = 0;
                            Buffer.Append(S, 0, N);
                        }
                        M.Result = N;
                        break;
                    }
                case Borland.Vcl.Units.Messages.WM_GETTEXTLENGTH:
                    M.Result = FText == null ? 0 : FText.Length;
                    break;
            }
        }
        #endregion

        #region Text
        [return: TCaption]
        public string GetText()
        {
            int Len = GetTextLen();
            // Empty text returns "" without calling GetTextPiece.
            if (Len == 0)
                return "";
            return GetTextPiece(Len);
        }

        [return: TCaption]
        public virtual string GetTextPiece(int Size)
        {
            string S = FText == null ? "" : FText;
            // Size is a character count; longer text is cut, and shorter text is returned whole.
            return S.Length > Size ? S.Substring(0, Size) : S;
        }

        public virtual int GetTextLen()
        {
            return FText == null ? 0 : FText.Length;
        }

        public virtual void SetText([In] [TCaption] string Value)
        {
            // Null and "" count as the same text, so CM_TEXTCHANGED is sent only on a real change,
            // after FText holds the new value.
            if (GetText() != (Value == null ? "" : Value))
            {
                FText = Value;
                Perform(Borland.Vcl.Units.Messages.CM_TEXTCHANGED, 0, 0);
            }
        }

        [TCaption]
        public string Caption
        {
            [return: TCaption]
            get { return GetText(); }
            [param: TCaption]
            set { SetText(value); }
        }

        [TCaption]
        public string Text
        {
            [return: TCaption]
            get { return GetText(); }
            [param: TCaption]
            set { SetText(value); }
        }
        #endregion

        #region Message methods
        [MessageMethod(Borland.Vcl.Units.Messages.WM_WINDOWPOSCHANGED)]
        public virtual void WMWindowPosChanged(ref TWMWindowPosMsg Message)
        {
            object TempMessage = Message;
            DefaultHandler(ref TempMessage);
            Message = TempMessage as TWMWindowPosMsg;
        }

        /// <summary>
        /// OnContextPopup first; unhandled, the popup menu opens at the mouse (or, from the
        /// keyboard, at the client origin); with no menu the message goes to DefaultHandler.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_CONTEXTMENU)]
        public virtual void WMContextMenu(ref TWMContextMenu Message)
        {
            // A nonzero Result means the message was already handled, so it is left alone.
            if (Message.Result != 0)
                return;
            if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0)
            {
                TSmallPoint Pos = Message.Pos;
                TPoint Pt = Borland.Vcl.Units.Types.Point(Pos.X, Pos.Y);
                // A position with both coordinates negative is the keyboard case. It is passed to
                // DoContextPopup unconverted; any other position is converted to client
                // coordinates.
                TPoint Local = (Pt.X < 0 && Pt.Y < 0) ? Pt : ScreenToClient(Pt);
                bool Handled = false;
                DoContextPopup(Local, ref Handled);
                if (Handled)
                {
                    Message.Result = 1;
                    return;
                }
                TPopupMenu Popup = GetPopupMenu();
                // The menu pops up only when AutoPopup is set; otherwise the message falls through
                // to DefaultHandler.
                if (Popup != null && Popup.AutoPopup)
                {
                    if (Pt.X < 0 && Pt.Y < 0)
                        Pt = ClientToScreen(Borland.Vcl.Units.Types.Point(0, 0));
                    // PopupComponent is set before Popup, so the menu knows which control opened
                    // it.
                    Popup.PopupComponent = this;
                    Popup.Popup(Pt.X, Pt.Y);
                    Message.Result = 1;
                    return;
                }
            }
            object TempMessage = Message;
            DefaultHandler(ref TempMessage);
            Message = TempMessage as TWMContextMenu;
        }

        protected internal virtual void DoContextPopup(TPoint MousePos, ref bool Handled)
        {
            if (FOnContextPopup != null)
                FOnContextPopup.Invoke(this, MousePos, ref Handled);
        }

        [MessageMethod(Borland.Vcl.Units.Messages.WM_LBUTTONDOWN)]
        public virtual void WMLButtonDown(ref TWMMouse Message)
        {
            DoMouseDown(ref Message, TMouseButton.mbLeft, 0);
        }

        [MessageMethod(Borland.Vcl.Units.Messages.WM_LBUTTONDBLCLK)]
        public virtual void WMLButtonDblClk(ref TWMMouse Message)
        {
            // DblClick runs before the mouse-down event, which carries ssDouble.
            if ((FControlStyle & TControlStyle.csClickEvents) != 0)
                DblClick();
            DoMouseDown(ref Message, TMouseButton.mbLeft, TShiftState.ssDouble);
        }

        /// <summary>
        /// A click is a left button pressed and released over the control.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_LBUTTONUP)]
        public virtual void WMLButtonUp(ref TWMMouse Message)
        {
            if ((FControlStyle & TControlStyle.csCaptureMouse) != 0)
                MouseCapture = false;
            // csClicked is set on the press only for csClickEvents controls, so other controls
            // never get Click here.
            if ((FControlState & TControlState.csClicked) != 0)
            {
                FControlState &= ~TControlState.csClicked;
                // Right and Bottom are exclusive in PtInRect, so a release exactly on the right or
                // bottom edge gives no click.
                if (Borland.Vcl.Units.Types.PtInRect(ClientRect, Borland.Vcl.Units.Types.Point(Message.XPos, Message.YPos)))
                    Click();
            }
            // The mouse-up event always follows, whether or not Click ran.
            DoMouseUp(ref Message, TMouseButton.mbLeft);
        }

        [MessageMethod(Borland.Vcl.Units.Messages.WM_RBUTTONDOWN)]
        public virtual void WMRButtonDown(ref TWMMouse Message)
        {
            DoMouseDown(ref Message, TMouseButton.mbRight, 0);
        }

        [MessageMethod(Borland.Vcl.Units.Messages.WM_RBUTTONDBLCLK)]
        public virtual void WMRButtonDblClk(ref TWMMouse Message)
        {
            DoMouseDown(ref Message, TMouseButton.mbRight, TShiftState.ssDouble);
        }

        [MessageMethod(Borland.Vcl.Units.Messages.WM_RBUTTONUP)]
        public virtual void WMRButtonUp(ref TWMMouse Message)
        {
            DoMouseUp(ref Message, TMouseButton.mbRight);
        }

        [MessageMethod(Borland.Vcl.Units.Messages.WM_MBUTTONDOWN)]
        public virtual void WMMButtonDown(ref TWMMouse Message)
        {
            DoMouseDown(ref Message, TMouseButton.mbMiddle, 0);
        }

        [MessageMethod(Borland.Vcl.Units.Messages.WM_MBUTTONDBLCLK)]
        public virtual void WMMButtonDblClk(ref TWMMouse Message)
        {
            DoMouseDown(ref Message, TMouseButton.mbMiddle, TShiftState.ssDouble);
        }

        [MessageMethod(Borland.Vcl.Units.Messages.WM_MBUTTONUP)]
        public virtual void WMMButtonUp(ref TWMMouse Message)
        {
            DoMouseUp(ref Message, TMouseButton.mbMiddle);
        }

        [MessageMethod(Borland.Vcl.Units.Messages.WM_MOUSEMOVE)]
        public virtual void WMMouseMove(ref TWMMouse Message)
        {
            // csNoStdEvents suppresses the OnMouseMove call, but the message still reaches
            // DefaultHandler.
            if ((FControlStyle & TControlStyle.csNoStdEvents) == 0)
                MouseMove(KeysToShiftState(Message.Keys), Message.XPos, Message.YPos);
            object TempMessage = Message;
            DefaultHandler(ref TempMessage);
            Message = TempMessage as TWMMouse;
        }

        [MessageMethod(Borland.Vcl.Units.Messages.WM_CANCELMODE)]
        public virtual void WMCancelMode(ref TMessage Message)
        {
            if (MouseCapture)
            {
                MouseCapture = false;
                // Clearing both flags with the capture means a later button-up neither clicks nor
                // counts as the end of a press.
                FControlState &= ~(TControlState.csClicked | TControlState.csLButtonDown);
            }
            if (Dragging())
                EndDrag(false);
            object TempMessage = Message;
            DefaultHandler(ref TempMessage);
            Message = TempMessage as TMessage;
        }

        internal void DoMouseDown(ref TWMMouse Message, TMouseButton Button, TShiftState Shift)
        {
            if ((FControlStyle & TControlStyle.csNoStdEvents) == 0)
                MouseDown(Button, KeysToShiftState(Message.Keys) | Shift, Message.XPos, Message.YPos);
            object TempMessage = Message;
            DefaultHandler(ref TempMessage);
            Message = TempMessage as TWMMouse;
        }

        internal void DoMouseUp(ref TWMMouse Message, TMouseButton Button)
        {
            if ((FControlStyle & TControlStyle.csNoStdEvents) == 0)
                MouseUp(Button, KeysToShiftState(Message.Keys), Message.XPos, Message.YPos);
            object TempMessage = Message;
            DefaultHandler(ref TempMessage);
            Message = TempMessage as TWMMouse;
        }

        /// <summary>
        /// MK_ flags of a mouse message: 1 left, 2 right, 4 shift, 8 control, 16 middle.
        /// </summary>
        internal static TShiftState KeysToShiftState(int Keys)
        {
            TShiftState result = 0;
            // For example, Keys 13 (8 + 4 + 1) gives ssShift, ssCtrl and ssLeft.
            if ((Keys & 4) != 0)
                result |= TShiftState.ssShift;
            if ((Keys & 8) != 0)
                result |= TShiftState.ssCtrl;
            if ((Keys & 1) != 0)
                result |= TShiftState.ssLeft;
            if ((Keys & 2) != 0)
                result |= TShiftState.ssRight;
            if ((Keys & 16) != 0)
                result |= TShiftState.ssMiddle;
            return result;
        }

        protected internal virtual void MouseDown(TMouseButton Button, TShiftState Shift, int X, int Y)
        {
            if (FOnMouseDown != null)
                FOnMouseDown.Invoke(this, Button, Shift, X, Y);
        }

        protected internal virtual void MouseMove(TShiftState Shift, int X, int Y)
        {
            if (FOnMouseMove != null)
                FOnMouseMove.Invoke(this, Shift, X, Y);
        }

        protected internal virtual void MouseUp(TMouseButton Button, TShiftState Shift, int X, int Y)
        {
            if (FOnMouseUp != null)
                FOnMouseUp.Invoke(this, Button, Shift, X, Y);
        }

        /// <summary>
        /// OnClick, else the action's execute.
        /// </summary>
        public virtual void Click()
        {
            // When OnClick is set, the action is not executed.
            if (FOnClick != null)
                FOnClick.Invoke(this);
            else if (FActionLink != null && FActionLink.Action != null)
                FActionLink.Action.Execute();
        }

        protected internal virtual void DblClick()
        {
            if (FOnDblClick != null)
                FOnDblClick.Invoke(this);
        }

        /// <summary>
        /// The point is in the control (HTCLIENT).
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.CM_HITTEST)]
        public virtual void CMHitTest(ref TMessage Message)
        {
            Message.Result = 1;
        }

        [MessageMethod(Borland.Vcl.Units.Messages.CM_VISIBLECHANGED)]
        public virtual void CMVisibleChanged(ref TMessage Message)
        {
            // Repaints. The second argument is true only for a visible control with csOpaque set.
            InvalidateControl(true, FVisible && (FControlStyle & TControlStyle.csOpaque) != 0);
        }

        [MessageMethod(Borland.Vcl.Units.Messages.CM_ENABLEDCHANGED)]
        public virtual void CMEnabledChanged(ref TMessage Message)
        {
            Invalidate();
        }

        [MessageMethod(Borland.Vcl.Units.Messages.CM_COLORCHANGED)]
        public virtual void CMColorChanged(ref TMessage Message)
        {
            Invalidate();
        }

        [MessageMethod(Borland.Vcl.Units.Messages.CM_FONTCHANGED)]
        public virtual void CMFontChanged(ref TMessage Message)
        {
            Invalidate();
        }

        [MessageMethod(Borland.Vcl.Units.Messages.CM_SYSFONTCHANGED)]
        public virtual void CMSysFontChanged(ref TMessage Message)
        {
            Invalidate();
        }

        [MessageMethod(Borland.Vcl.Units.Messages.CM_BIDIMODECHANGED)]
        public virtual void CMBiDiModeChanged(ref TMessage Message)
        {
            // Repaints only when SysLocale.MiddleEast is set and WParam is 0.
            if (Borland.Vcl.Units.SysUtils.SysLocale.MiddleEast && Message.WParam == 0)
                Invalidate();
        }

        /// <summary>
        /// Message.Result 0 lets a design-time mouse message go to the designer.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.CM_DESIGNHITTEST)]
        public virtual void CMDesignHitTest(ref TWMMouse Message)
        {
            Message.Result = 0;
        }

        [MessageMethod(Borland.Vcl.Units.Messages.CM_PARENTCOLORCHANGED)]
        public virtual void CMParentColorChanged(ref TMessage Message)
        {
            if (FParentColor && FParent != null)
            {
                SetColor(FParent.FColor);
                // FParentColor is set back to true after SetColor, so it stays true whatever
                // SetColor does with it; the same pattern follows for font, hint and bidi mode.
                FParentColor = true;
            }
        }

        [MessageMethod(Borland.Vcl.Units.Messages.CM_PARENTFONTCHANGED)]
        public virtual void CMParentFontChanged(ref TMessage Message)
        {
            if (FParentFont && FParent != null)
            {
                FFont.Assign(FParent.FFont);
                // FFont is assigned from the parent's font rather than replaced by it, and
                // FParentFont is then set back to true.
                FParentFont = true;
            }
        }

        [MessageMethod(Borland.Vcl.Units.Messages.CM_PARENTSHOWHINTCHANGED)]
        public virtual void CMParentShowHintChanged(ref TMessage Message)
        {
            if (FParentShowHint && FParent != null)
            {
                SetShowHint(FParent.FShowHint);
                FParentShowHint = true;
            }
        }

        [MessageMethod(Borland.Vcl.Units.Messages.CM_PARENTBIDIMODECHANGED)]
        public virtual void CMParentBiDiModeChanged(ref TMessage Message)
        {
            if (FParentBiDiMode && FParent != null)
            {
                SetBiDiMode(FParent.FBiDiMode);
                FParentBiDiMode = true;
            }
        }
        #endregion
    }
}
