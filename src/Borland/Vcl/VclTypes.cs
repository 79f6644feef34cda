/*
 * Declares shared VCL types. There are byte-backed enums whose members serve as set positions, and
 * a flags enum, TAnchors, that mirrors TAnchorKind. There are small structs that each carry the
 * working values of one routine, plus two internal one-argument delegates. There are public
 * interfaces for change notification, controls, designer hooks, dock managers, MDI and OLE forms
 * and windowed controls. None of these types holds behaviour. Because the structs are value types,
 * a helper sees its caller's changes only when it receives the struct by ref.
 */
using System;
using Borland.Delphi;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Borland.Vcl
{
   /// <summary>
   /// Enums here are byte-sized because each is used as a set element, which caps them at 256
   /// members.
   /// </summary>
   public enum ControlFlag:byte
	{
		/// <summary>
		/// Default, with value 0, is the only member, so a zero-initialised ControlFlag always
		/// holds it.
		/// </summary>
		Default
	}
   /// <summary>
   /// Member order is the bit position inside the matching set, so inserting or reordering members
   /// changes stored and compared values.
   /// </summary>
   public enum ControlState:byte
	{
		/// <summary>
		/// Positions run from 0 to 10 here; csCreating, for example, is 6.
		/// </summary>
		csLButtonDown,
		csClicked,
		csPalette,
		csReadingState,
		csAlignmentNeeded,
		csFocusing,
		csCreating,
		csPaintCopy,
		csCustomPaint,
		csDestroyingHandle,
		csDocking
	}
   /// <summary>
   /// Nineteen members fill positions 0 to 18; csOpaque is 6 and csParentBackground is 18.
   /// </summary>
   public enum ControlStyle:byte
	{
		csAcceptsControls,
		csCaptureMouse,
		csDesignInteractive,
		csClickEvents,
		csFramed,
		csSetCaption,
		csOpaque,
		csDoubleClicks,
		csFixedWidth,
		csFixedHeight,
		csNoDesignVisible,
		csReplicatable,
		csNoStdEvents,
		csDisplayDragImage,
		csReflector,
		csActionClient,
		csMenuEvents,
		csNeedsBorderPaint,
		csParentBackground
	}
   /// <summary>
   /// fsCreating is 0 and fsActivated is 5.
   /// </summary>
   public enum FormState:byte
	{
		fsCreating,
		fsVisible,
		fsShowing,
		fsModal,
		fsCreatedMDIChild,
		fsActivated
	}
   public enum StoredProperty:byte
	{
		sfLeft,
		sfTop,
		sfWidth,
		sfHeight,
		sfFont,
		sfDesignSize
	}
   /// <summary>
   /// None, at 0, is the only member.
   /// </summary>
   public enum Marker:byte
	{
		None
	}
   /// <summary>
   /// Auto layout is safe only because these holders are never marshalled to native code; they only
   /// bundle locals shared with nested routines.
   /// </summary>
   [StructLayout(LayoutKind.Auto)]
   internal struct FilerHolder
	{
		/// <summary>
		/// FilerHolder, FilerRecord, FilerEnvelope and FilerBox all have this one TFiler field, but
		/// they are separate types, so none can be passed where another is expected.
		/// </summary>
		public TFiler Filer;
	}
   [StructLayout(LayoutKind.Auto)]
   internal struct RangeMargins
	{
		public int NewRange;
		public int AlignMargin;
	}
   [StructLayout(LayoutKind.Auto)]
   internal struct ScrollBarState
	{
		public bool ControlSB;
		public bool AssumeSB;
		public int BorderAdjust;
	}
   [StructLayout(LayoutKind.Auto)]
   internal struct AlignListHolder
	{
		public TList AlignList;
	}
   [StructLayout(LayoutKind.Auto)]
   internal struct ActionCarrier
	{
		/// <summary>
		/// ActionCarrier and ActionSlot have the same shape but are distinct types.
		/// </summary>
		public TBasicAction Action;
	}
   [StructLayout(LayoutKind.Auto)]
   internal struct ActionSlot
	{
		public TBasicAction Action;
	}
   [StructLayout(LayoutKind.Auto)]
   internal struct PointerQuery
	{
		public TPoint P;
		public TPoint Pos;
		public bool AllowDisabled;
		/// <summary>
		/// LControl is a reference, so copying the struct copies the reference and not the control.
		/// </summary>
		public TControl LControl;
	}
   /// <summary>
   /// Both delegates return nothing; any method taking one System.Object, or one Exception,
   /// matches.
   /// </summary>
   internal delegate void SenderEventHandler(System.Object Sender);
   internal delegate void ExceptionEventHandler(System.Exception E);
   [StructLayout(LayoutKind.Auto)]
   internal struct RectHolder
	{
		public TRect Rect;
	}
   [StructLayout(LayoutKind.Auto)]
   internal struct IndexHolder
	{
		public byte IIndex;
	}
   /// <summary>
   /// Bundles the working lists of one selection pass so helper routines can share them by
   /// reference.
   /// </summary>
   [StructLayout(LayoutKind.Auto)]
   internal struct WorkQueueState
	{
		/// <summary>
		/// LAvailable and LBestAvailable are strings and LBestCount is an int, so a helper must get
		/// the struct by ref for changes to them to reach the caller; the TStringList fields point
		/// to the same lists either way.
		/// </summary>
		public string LAvailable;
		public TStringList LBest;
		public TStringList LDid;
		public int LBestCount;
		public TStringList LDoing;
		public string LBestAvailable;
	}
   [StructLayout(LayoutKind.Auto)]
   internal struct ShortCutState
	{
		public MenuItemHelper ShortCutItem;
		public TShortCut ShortCut;
	}
   [StructLayout(LayoutKind.Auto)]
   internal struct DockQuery
	{
		public TPoint MousePos;
		public bool CanDock;
	}
   [StructLayout(LayoutKind.Auto)]
   internal struct DropFlag
	{
		public bool Drop;
	}
   [StructLayout(LayoutKind.Auto)]
   internal struct AlignListState
	{
		public TList AlignList;
		public TControl AControl;
	}
   [StructLayout(LayoutKind.Auto)]
   internal struct FilerRecord
	{
		public TFiler Filer;
	}
   [StructLayout(LayoutKind.Auto)]
   internal struct FilerEnvelope
	{
		public TFiler Filer;
	}
   [StructLayout(LayoutKind.Auto)]
   internal struct DrawItemState
	{
		public bool WinXP;
		public TOwnerDrawState State;
		public bool TopLevel;
		public bool Selected;
		public TRect ARect;
		public TPopupAlignment Alignment;
		public TRect GlyphRect;
		public bool DrawGlyph;
		public bool DrawImage;
		public TColor OldBrushColor;
		public TRect SaveRect;
		/// <summary>
		/// EdgeStyle and Alignments are arrays, so every copy of this struct shares the same array
		/// objects.
		/// </summary>
		public int[] EdgeStyle;
		public bool Win98Plus;
		public int DrawStyle;
		public ushort[] Alignments;
		public bool Win2K;
	}
   [StructLayout(LayoutKind.Auto)]
   internal struct ForEachZoneState
	{
		public TForEachZoneProc Proc;
	}
   [StructLayout(LayoutKind.Auto)]
   internal struct CtlZoneHolder
	{
		public TDockZone CtlZone;
	}
   [StructLayout(LayoutKind.Auto)]
   internal struct ZoneResultState
	{
		public TPoint MousePos;
		public TDockZone ResultZone;
	}
   [StructLayout(LayoutKind.Auto)]
   internal struct ZoneLimitState
	{
		public TDockZone AZone;
		public int LimitResult;
	}
   [StructLayout(LayoutKind.Auto)]
   internal struct StreamHolder
	{
		/// <summary>
		/// StreamHolder and StreamEnvelope share this shape but are distinct types.
		/// </summary>
		public TStream Stream;
	}
   [StructLayout(LayoutKind.Auto)]
   internal struct StreamEnvelope
	{
		public TStream Stream;
	}
   internal enum ClickResult:byte
	{
		/// <summary>
		/// Values run from crDisabled 0 to crShortCutFreed 3.
		/// </summary>
		crDisabled,
		crClicked,
		crShortCutMoved,
		crShortCutFreed
	}
   internal enum StretchMode:byte
	{
		sNone,
		sReg,
		sStretch,
		sOther
	}
   internal enum AnimationType:byte
	{
		atSlideNeg,
		atSlidePos,
		atBlend
	}
   [StructLayout(LayoutKind.Auto)]
   internal struct FilerBox
	{
		public TFiler Filer;
	}
   /// <summary>
   /// The GUID identifies the interface for COM queries and must not change.
   /// </summary>
   [GuidAttribute("1FB62321-44A7-11D0-9E93-0020AF3D82DA")]
   public interface IChangeNotifier
	{
		void Changed();
	}
   public interface IControl
	{
		/// <summary>
		/// BrowsableAttribute(false) keeps the property out of property browsers such as a
		/// designer's grid.
		/// </summary>
		[BrowsableAttribute(false)]
		TDragMode DragMode { get; set; }
		void HookDelegate(string EventName, System.MulticastDelegate Handler);
		void UnhookDelegate(string EventName, System.MulticastDelegate Handler);
		/// <summary>
		/// Msg is passed by ref so the implementation can write a result back into the message.
		/// </summary>
		void WndProc(ref TMessage Msg);
		void RestoreWndProc();
		[BrowsableAttribute(false)]
		bool MouseCapture { get; set; }
	}
   /// <summary>
   /// Implementers must also supply IServiceProvider.GetService as well as the members of
   /// IDesignerNotify.
   /// </summary>
   public interface IDesignerHook : IDesignerNotify, System.IServiceProvider
	{
		[BrowsableAttribute(false)]
		bool IsControl { get; set; }
		void PaintGrid();
		void PaintMenu();
		/// <summary>
		/// The In attributes mark CurName and NewName as input-only for interop marshalling; they
		/// change nothing for managed callers.
		/// </summary>
		void ValidateRename(System.ComponentModel.Component AComponent, [System.Runtime.InteropServices.In]string CurName, [System.Runtime.InteropServices.In]string NewName);
		string UniqueName([System.Runtime.InteropServices.In]string BaseName);
		System.ComponentModel.Component GetRoot();
	}
   /// <summary>
   /// BeginUpdate and EndUpdate are meant to be paired so layout changes are batched.
   /// </summary>
   [GuidAttribute("8619FD79-C281-11D1-AA60-00C04FA370E8")]
   public interface IDockManager
	{
		void BeginUpdate();
		void EndUpdate();
		void LoadFromStream(TStream Stream);
		/// <summary>
		/// The HDC attribute tags the uint as a device-context handle.
		/// </summary>
		void PaintSite([HDC] uint DC);
		void ResetBounds(bool Force);
		void SaveToStream(TStream Stream);
	}
   public interface IMDIForm
	{
		TFormStyle GetFormStyle();
		[BrowsableAttribute(false)]
		int MDIChildCount { get; }
	}
   public interface IOleForm
	{
		void OnDestroy();
		void OnResize();
	}
   public interface IWinControl
	{
		/// <summary>
		/// The record is passed by ref so the implementation can change the creation parameters in
		/// place.
		/// </summary>
		void CreateParams(ref TCreateParams Params);
		void FocusChanged(TWinControl NewFocusControl);
		void SelectNext(TWinControl CurControl, bool GoForward, bool CheckTabStop);
	}
   /// <summary>
   /// Handled is passed by ref so the handler can tell the caller the action was dealt with.
   /// </summary>
   public delegate void TActionEvent(TBasicAction Action, ref bool Handled);
   public enum TActionListState:byte
	{
		asNormal,
		asSuspended,
		asSuspendedEnabled
	}
   public enum TAlign:byte
	{
		/// <summary>
		/// Values run from alNone 0 to alCustom 6.
		/// </summary>
		alNone,
		alTop,
		alBottom,
		alLeft,
		alRight,
		alClient,
		alCustom
	}
   public enum TAnchorKind:byte
	{
		akLeft,
		akTop,
		akRight,
		akBottom
	}
	/// <summary>
	/// Flag values are 1 &lt;&lt; the position of the matching TAnchorKind member, so akRight (2)
	/// maps to 4; both enums must stay in step.
	/// </summary>
	[System.Serializable]
	[System.FlagsAttribute]
	[TSetElementType(typeof(Borland.Vcl.TAnchorKind))]
   public enum TAnchors:byte
	{
		/// <summary>
		/// akLeft | akTop gives 3 and all four flags give 15; TSetElementType ties this flag type
		/// to TAnchorKind.
		/// </summary>
		akLeft = 1,
		akTop = 2,
		akRight = 4,
		akBottom = 8
	}
}
