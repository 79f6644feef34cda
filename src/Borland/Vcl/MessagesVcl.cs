using System;
using Borland.Delphi;
using Borland.Vcl.Units;

namespace Borland.Vcl
{
    /// <summary>
    /// WM_WINDOWPOSCHANGING/CHANGED: LParam is a GCHandle of the boxed tagWINDOWPOS. Setting
    /// WindowPos puts the changed struct back under that handle, where the sender reads it.
    /// </summary>
    public class TWMWindowPosMsg : TMessageRecord
    {
        public TWMWindowPosMsg(TMessage Message) : base(Message) { }
        public tagWINDOWPOS WindowPos
        {
            get { object O = Messages.GetLParamObject(OriginalMessage.LParam); return O is tagWINDOWPOS ? (tagWINDOWPOS)O : default(tagWINDOWPOS); }
            set { Messages.SetLParamObject(OriginalMessage.LParam, value); }
        }
    }

    /// <summary>WM_NOTIFY: control id in WParam, GCHandle of the boxed tagNMHDR in LParam.</summary>
    public class TWMNotify : TMessageRecord
    {
        public TWMNotify(TMessage Message) : base(Message) { }
        public tagNMHDR NMHdr
        {
            get { object O = Messages.GetLParamObject(OriginalMessage.LParam); return O is tagNMHDR ? (tagNMHDR)O : default(tagNMHDR); }
        }
    }

    /// <summary>WM_DRAWITEM: control id in WParam, GCHandle of the boxed tagDRAWITEMSTRUCT in LParam.</summary>
    public class TWMDrawItem : TMessageRecord
    {
        public TWMDrawItem(TMessage Message) : base(Message) { }
        public tagDRAWITEMSTRUCT DrawItemStruct
        {
            get { object O = Messages.GetLParamObject(OriginalMessage.LParam); return O is tagDRAWITEMSTRUCT ? (tagDRAWITEMSTRUCT)O : default(tagDRAWITEMSTRUCT); }
        }
    }

    /// <summary>WM_MEASUREITEM: control id in WParam, GCHandle of the boxed tagMEASUREITEMSTRUCT in LParam.</summary>
    public class TWMMeasureItem : TMessageRecord
    {
        public TWMMeasureItem(TMessage Message) : base(Message) { }
        public tagMEASUREITEMSTRUCT MeasureItemStruct
        {
            get { object O = Messages.GetLParamObject(OriginalMessage.LParam); return O is tagMEASUREITEMSTRUCT ? (tagMEASUREITEMSTRUCT)O : default(tagMEASUREITEMSTRUCT); }
        }
    }

    public class TWMDeleteItem : TMessageRecord
    {
        public TWMDeleteItem(TMessage Message) : base(Message) { }
        public tagDELETEITEMSTRUCT DeleteItemStruct
        {
            get { object O = Messages.GetLParamObject(OriginalMessage.LParam); return O is tagDELETEITEMSTRUCT ? (tagDELETEITEMSTRUCT)O : default(tagDELETEITEMSTRUCT); }
        }
    }

    public class TWMCompareItem : TMessageRecord
    {
        public TWMCompareItem(TMessage Message) : base(Message) { }
        public tagCOMPAREITEMSTRUCT CompareItemStruct
        {
            get { object O = Messages.GetLParamObject(OriginalMessage.LParam); return O is tagCOMPAREITEMSTRUCT ? (tagCOMPAREITEMSTRUCT)O : default(tagCOMPAREITEMSTRUCT); }
        }
    }

    /// <summary>
    /// CM_DRAG. The sender fills DragMessage and DragRec and sends it with
    /// Perform(CM_DRAG, TCMObjectMsg); the handler may change DragRec (the found target) and Result.
    /// </summary>
    public class TCMDrag : TCMObjectMsg
    {
        public TDragMessage DragMessage;
        public TDragRec DragRec;
    }

    /// <summary>CM_MOUSEACTIVATE, sent with Perform(CM_MOUSEACTIVATE, TCMObjectMsg) to the control under the mouse.</summary>
    public class TCMMouseActivate : TCMObjectMsg
    {
        public TMouseActivateRec MouseActivateRec;
    }
}
