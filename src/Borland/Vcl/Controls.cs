/*
 * Declares the shared value types of the control library: enumerations, flag sets and
 * event-handler delegates, with no executable logic. Most set-like types come in pairs. One is a
 * [Flags] enum whose members are powers of two; the other is an ordinal enum with the same member
 * names numbered from 0. TSetElementTypeAttribute links the two, so each flag equals 1 shifted
 * left by the ordinal of its element. Bounded integers are modeled as enums that name only
 * MinValue and MaxValue, tagged with TSubrange and an attribute repeating the bounds. Delegates
 * return results to the raiser through ref parameters.
 */
namespace Borland.Vcl {
    using System;
	using Borland.Delphi;
	
	/// <summary>
	/// Flag-set form of TBevelEdge, where each flag is 1 &lt;&lt; ordinal: beRight has ordinal 2
	/// and flag 4. A set holding beLeft and beBottom is 1 | 8 = 9, and all four edges give 15.
	/// </summary>
	[Serializable]
	[TSetElementTypeAttribute(typeof(TBevelEdge))]
	[FlagsAttribute]
	public enum TBevelEdges : byte
	{
		beLeft = 1,
		beTop = 2,
		beRight = 4,
		beBottom = 8
	}
	
	/// <summary>
	/// Ordinal element type for TBevelEdges; renumbering these members breaks the 1 &lt;&lt;
	/// ordinal match with the flag values above.
	/// </summary>
	public enum TBevelEdge : byte
	{
		beLeft = 0,
		beTop = 1,
		beRight = 2,
		beBottom = 3
	}
	
	/// <summary>
	/// Bounded width from 1 to 2147483647 (int.MaxValue) stored as uint. Only the bounds are named,
	/// so a width in between comes from a cast such as (TBevelWidth)3. Zero lies below the range,
	/// unlike TBorderWidth.
	/// </summary>
	[TSubrange()]
    [TUInt32SubrangeAttribute(1, 2147483647, typeof(uint))]
	public enum TBevelWidth : uint
	{
		MinValue = 1,
		MaxValue = 2147483647
	}
	
	/// <summary>
	/// bvNone is 0, so a default-initialized field of this type holds bvNone.
	/// </summary>
	public enum TBevelCut : byte
	{
		bvNone = 0, 
		bvLowered = 1, 
		bvRaised = 2, 
		bvSpace = 3
	}

	public enum TBevelKind : byte
	{
		bkNone = 0, 
		bkTile = 1, 
		bkSoft = 2, 
		bkFlat = 3
	}
	
	/// <summary>
	/// Same shape as TBevelWidth, but the lower bound is 0, so a zero border width is in range.
	/// </summary>
	[TSubrange()]
    [TUInt32SubrangeAttribute(0, 2147483647, typeof(uint))]
	public enum TBorderWidth : uint
	{
		MinValue = 0,
		MaxValue = 2147483647
	}
	
	public enum TBitmapHandleType : byte
	{
		bmDIB = 0,
		bmDDB = 1
	}

	/// <summary>
	/// Flag form of TBorderIcon. System menu, minimize and maximize together are 1 | 2 | 4 = 7;
	/// adding biHelp (ordinal 3) gives 15.
	/// </summary>
	[Serializable]
	[TSetElementTypeAttribute(typeof(TBorderIcon))]
	[FlagsAttribute]
	public enum TBorderIcons : byte
	{
		biSystemMenu = 1, 
		biMinimize = 2, 
		biMaximize = 4, 
		biHelp = 8
	}
	
	/// <summary>
	/// Ordinal element type for TBorderIcons, numbered 0 to 3.
	/// </summary>
	public enum TBorderIcon : byte
	{
		biSystemMenu = 0,
		biMinimize = 1,
		biMaximize = 2,
		biHelp = 3
	}

    /// <summary>
    /// Subrange of TFormBorderStyle covering ordinals 0 and 1. Its implicit values bsNone = 0 and
    /// bsSingle = 1 equal the first two TFormBorderStyle members, so a cast between the two types
    /// keeps the meaning. TFormBorderStyle values 2 to 5 fall outside this type.
    /// </summary>
    [TUInt32SubrangeAttribute(0, 1, typeof(TFormBorderStyle))]
    [TSubrange()]
    public enum TBorderStyle : byte
	{
		bsNone, 
		bsSingle
	}
	
	public enum TCanvasOrientation : byte
	{
		coLeftToRight = 0,
		coRightToLeft = 1
	}

	/// <summary>
	/// Naming is reversed compared with the other pairs: TCanvasState is the [Flags] set and
	/// TCanvasStates is its ordinal element type. csBrushValid has ordinal 3 and flag 8, and a
	/// fully valid state is 15.
	/// </summary>
	[Serializable]
	[TSetElementTypeAttribute(typeof(TCanvasStates))]
	[FlagsAttribute]
	public enum TCanvasState : byte
	{
		csHandleValid = 1,
		csFontValid = 2,
		csPenValid = 4,
		csBrushValid = 8
	}

	/// <summary>
	/// Ordinal counterpart of TCanvasState, numbered 0 to 3.
	/// </summary>
	public enum TCanvasStates : byte
	{
		csHandleValid = 0,
		csFontValid = 1,
		csPenValid = 2,
		csBrushValid = 3
	}
	
	
	/// <summary>
	/// caNone is 0, so it is the default value of a field of this type.
	/// </summary>
	public enum TCloseAction : byte
	{
		caNone = 0, 
		caHide = 1, 
		caFree = 2, 
		caMinimize = 3
	}

	/// <summary>
	/// Action is passed by ref, so the handler can overwrite the caller's value, for example
	/// replacing caHide with caNone.
	/// </summary>
	public delegate void TCloseEvent(object Sender, ref TCloseAction Action);
	/// <summary>
	/// CanClose is by ref, so the handler's assignment reaches the caller's variable.
	/// </summary>
	public delegate void TCloseQueryEvent(object Sender, ref bool CanClose);
	/// <summary>
	/// NewWidth, NewHeight and Resize are all by ref, so a handler can shrink the proposed size and
	/// veto the resize in one call.
	/// </summary>
	public delegate void TCanResizeEvent(object Sender, ref int NewWidth, ref int NewHeight, ref bool Resize);
	/// <summary>
	/// All four bounds are by ref, so a handler can tighten or widen any of them in place.
	/// </summary>
	public delegate void TConstrainedResizeEvent(object Sender, ref int MinWidth, ref int MinHeight, ref int MaxWidth, ref int MaxHeight);

    /// <summary>
    /// Bounded size from 0 to int.MaxValue stored as uint; 0 is in range.
    /// </summary>
    [TUInt32SubrangeAttribute(0, 2147483647, typeof(uint))]
    [TSubrange()]
    public enum TConstraintSize : uint
	{
		MinValue = 0,
		MaxValue = 2147483647
	}

	/// <summary>
	/// MousePos is by value, so only Handled flows back to the caller.
	/// </summary>
	public delegate void TContextPopupEvent(object Sender, TPoint MousePos, ref bool Handled);

	/// <summary>
	/// ushort is needed because the 11 flags reach 1024 (bit 10), beyond a byte. The element type
	/// is ControlState. Example: csLButtonDown | csClicked = 3.
	/// </summary>
	[Serializable]
	[TSetElementTypeAttribute(typeof(ControlState))]
	[FlagsAttribute]
	public enum TControlState : ushort
	{
		csLButtonDown = 1, 
		csClicked = 2, 
		csPalette = 4, 
		csReadingState = 8, 
		csAlignmentNeeded = 16, 
		csFocusing = 32, 
		csCreating = 64, 
		csPaintCopy = 128, 
		csCustomPaint = 256, 
		csDestroyingHandle = 512, 
		csDocking = 1024
	}

	/// <summary>
	/// Has 19 flags, from 1 up to 262144 (bit 18). csMenuEvents at 65536 already exceeds ushort, so
	/// uint is required. Example: csAcceptsControls | csOpaque = 1 + 64 = 65.
	/// </summary>
	[Serializable]
	[TSetElementTypeAttribute(typeof(ControlStyle))]
	[FlagsAttribute]
	public enum TControlStyle : uint
	{
		csAcceptsControls = 1, 
		csCaptureMouse = 2, 
		csDesignInteractive = 4, 
		csClickEvents = 8, 
		csFramed = 16, 
		csSetCaption = 32, 
		csOpaque = 64, 
		csDoubleClicks = 128, 
		csFixedWidth = 256, 
		csFixedHeight = 512, 
		csNoDesignVisible = 1024, 
		csReplicatable = 2048, 
		csNoStdEvents = 4096, 
		csDisplayDragImage = 8192, 
		csReflector = 16384, 
		csActionClient = 32768, 
		csMenuEvents = 65536, 
		csNeedsBorderPaint = 131072, 
		csParentBackground = 262144
	}

	public enum TDefaultMonitor : byte
	{
		dmDesktop = 0, 
		dmPrimary = 1, 
		dmMainForm = 2, 
		dmActiveForm = 3
	}

	
	/// <summary>
	/// doNoOrient is 0, the default for an unset orientation.
	/// </summary>
	public enum TDockOrientation : byte
	{
		doNoOrient = 0,
		doHorizontal = 1,
		doVertical = 2
	}

	public delegate void TDragDropEvent(object Sender, object Source, int X, int Y);

	public enum TDragKind : byte
	{
		dkDrag = 0,
		dkDock = 1
	}

	public enum TDragMessage : byte
	{
		dmDragEnter = 0, 
		dmDragLeave = 1, 
		dmDragMove = 2, 
		dmDragDrop = 3, 
		dmDragCancel = 4, 
		dmFindTarget = 5
	}

	/// <summary>
	/// Declared without explicit values, so dmManual = 0 and dmAutomatic = 1.
	/// </summary>
	public enum TDragMode : byte
	{ 
		dmManual, 
		dmAutomatic 
	};

	/// <summary>
	/// Internal, so it is visible only inside this assembly.
	/// </summary>
	internal enum DragOperation : byte
	{
		dopNone = 0, 
		dopDrag = 1, 
		dopDock = 2
	}

	/// <summary>
	/// Implicit values 0 to 2 in declaration order.
	/// </summary>
	public enum TDragState : byte
	{ 
		dsDragEnter, 
		dsDragLeave, 
		dsDragMove 
	}
	
	/// <summary>
	/// Accept is the only ref parameter, so it is the handler's sole way to answer the caller.
	/// </summary>
	public delegate void TDragOverEvent(object Sender, object Source, int X, int Y, TDragState State, ref bool Accept);	
	public delegate void TEndDragEvent(object Sender, object Target, int X, int Y);
	public delegate void TExceptionEvent(object Sender, Exception E);

	public enum TDrawingStyle : byte
	{ 
		dsFocus, 
		dsSelected, 
		dsNormal, 
		dsTransparent 
	}
	
	public enum TFillStyle : byte
	{ 
		fsSurface, 
		fsBorder 
	}

	/// <summary>
	/// The handle arrives by value as a uint marked with the HWND attribute, so the handler cannot
	/// change the caller's copy.
	/// </summary>
	public delegate void TFinalizeHWNDNotify([HWND] uint Handle);

	public enum TFindItemKind : byte
	{ 
		fkCommand, 
		fkHandle, 
		fkShortCut
	}

	/// <summary>
	/// Flag form of TFontStyle: bold plus italic is 1 | 2 = 3, and all four styles are 15.
	/// </summary>
	[Serializable]
	[TSetElementTypeAttribute(typeof(TFontStyle))]
	[FlagsAttribute()]
	public enum TFontStyles : byte
	{
		fsBold = 1,
		fsItalic = 2,
		fsUnderline = 4,
		fsStrikeOut = 8
	}
	
	/// <summary>
	/// Ordinal element type for TFontStyles, numbered 0 to 3.
	/// </summary>
	public enum TFontStyle : byte
	{
		fsBold = 0,
		fsItalic = 1,
		fsUnderline = 2,
		fsStrikeOut = 3
	}
	
	public enum TFontPitch : byte
	{
		fpDefault = 0, 
		fpVariable = 1, 
		fpFixed = 2 
	}

	public delegate void TForEachZoneProc(TDockZone Zone);

	/// <summary>
	/// Implicit values bsNone = 0 through bsSizeToolWin = 5; TBorderStyle is a subrange of the
	/// first two.
	/// </summary>
	public enum TFormBorderStyle : byte
	{ 
		bsNone, 
		bsSingle, 
		bsSizeable, 
		bsDialog, 
		bsToolWindow,
		bsSizeToolWin 
	};

	/// <summary>
	/// Six flags from 1 to 32, with element type FormState. Example: fsVisible | fsModal = 2 + 8 =
	/// 10.
	/// </summary>
	[Serializable]
	[TSetElementTypeAttribute(typeof(FormState))]
	[FlagsAttribute()]
	public enum TFormState : byte
	{
		fsCreating = 1, 
		fsVisible = 2, 
		fsShowing = 4, 
		fsModal = 8,
		fsCreatedMDIChild = 16, 
		fsActivated = 32
	}
	
	
	public enum TFormStyle : byte
	{
		fsNormal = 0, 
		fsMDIChild = 1, 
		fsMDIForm = 2, 
		fsStayOnTop = 3
	}

	/// <summary>
	/// Handle is by ref, so the handler supplies the value the caller reads back.
	/// </summary>
	public delegate void TGetHandleEvent([HWND] ref uint Handle);

	/// <summary>
	/// Gives two results: the bool return value and the by-ref CallHelp.
	/// </summary>
	public delegate bool THelpEvent(ushort Command, object Data, ref bool CallHelp);

	/// <summary>
	/// Flag form of TLoadResource; lrMonoChrome has ordinal 5 and flag 32.
	/// </summary>
	[Serializable]
	[TSetElementTypeAttribute(typeof(TLoadResource))]
	[FlagsAttribute()]
	public enum TLoadResources : byte
	{
		lrDefaultColor = 1,
		lrDefaultSize = 2,
		lrFromFile = 4,
		lrMap3DColors = 8,
		lrTransparent = 16,
		lrMonoChrome = 32
	}
	
	/// <summary>
	/// Ordinal element type for TLoadResources, numbered 0 to 5.
	/// </summary>
	public enum TLoadResource : byte
	{
		lrDefaultColor = 0,
		lrDefaultSize = 1,
		lrFromFile = 2,
		lrMap3DColors = 3,
		lrTransparent = 4,
		lrMonoChrome = 5
	}
    /// <summary>
    /// Has no Sender parameter; both HintStr and CanShow are by ref, so the handler may rewrite the
    /// text and suppress it.
    /// </summary>
    public delegate void THintEvent(ref string HintStr, ref bool CanShow);
	public delegate void TIdleEvent(object Sender, ref bool Done);
	
	public enum TImageType : byte
	{
		itImage = 0,
		itMask = 1
	}

	public enum TImeMode : byte
	{
		imDisable = 0,
		imClose = 1,
		imOpen = 2,
		imDontCare = 3,
		imSAlpha = 4,
		imAlpha = 5,
		imHira = 6,
		imSKata = 7,
		imKata = 8,
		imChinese = 9,
		imSHanguel = 10,
		imHanguel = 11
	}

	public delegate void TKeyEvent(object Sender, ref ushort Key, TShiftState Shift);
	public delegate void TKeyPressEvent(object Sender, ref char Key);

	/// <summary>
	/// Reversed naming again: TMenuAnimation is the [Flags] set and TMenuAnimations the ordinal
	/// type. maNone has ordinal 4 and flag 16.
	/// </summary>
	[Serializable]
	[TSetElementTypeAttribute(typeof(TMenuAnimations))]
	[FlagsAttribute()]
	public enum TMenuAnimation : byte
	{
		maLeftToRight = 1,
		maRightToLeft = 2,
		maTopToBottom = 4,
		maBottomToTop = 8,
		maNone = 16
	}
	
	public enum TMenuAnimations : byte
	{
		maLeftToRight = 0, 
		maRightToLeft = 1, 
		maTopToBottom = 2,
		maBottomToTop = 3, 
		maNone = 4
	}

	
	/// <summary>
	/// Subrange of TMenuItemAutoFlag covering 0 and 1, so maParent (2) is outside it while the two
	/// shared names keep equal values.
	/// </summary>
	[TSubrange()]
	[TUInt32SubrangeAttribute(0, 1, typeof(TMenuItemAutoFlag))]
	public enum TMenuAutoFlag : byte
	{ 
		maAutomatic, 
		maManual 
	}

	public enum TMenuBreak : byte
	{ 
		mbNone, 
		mbBreak, 
		mbBarBreak 
	}
	
	public enum TMenuItemAutoFlag : byte
	{
		maAutomatic = 0, 
		maManual = 1, 
		maParent = 2
	}

	/// <summary>
	/// Msg is by ref, so a handler sees the caller's message record and may modify it along with
	/// Handled.
	/// </summary>
	public delegate void TMessageEvent(ref tagMSG Msg, ref bool Handled);

	public enum TMonitorDefaultTo : byte
	{
		mdNearest = 0,
		mdNull = 1,
		mdPrimary = 2
	}
	
	public enum TMouseButton : byte
	{
		mbLeft = 0,
		mbRight = 1,
		mbMiddle = 2
	}
	
	/// <summary>
	/// maDefault is 0, so a handler that does not assign MouseActivate leaves it at whatever the
	/// caller passed, often this default.
	/// </summary>
	public enum TMouseActivate : byte
	{
		maDefault = 0,
		maActivate = 1,
		maActivateAndEat = 2,
		maNoActivate = 3,
		maNoActivateAndEat = 4
	}

	/// <summary>
	/// Only MouseActivate is by ref; button, shift state, coordinates and hit-test code are
	/// read-only inputs.
	/// </summary>
	public delegate void TMouseActivateEvent(object Sender, TMouseButton Button, TShiftState Shift, int X, int Y, int HitTest, ref TMouseActivate MouseActivate);
	public delegate void TMouseEvent(object Sender, TMouseButton Button, TShiftState Shift, int X, int Y);
	public delegate void TMouseMoveEvent(object Sender, TShiftState Shift, int X, int Y);
	/// <summary>
	/// Only Handled is by ref; WheelDelta and MousePos are inputs.
	/// </summary>
	public delegate void TMouseWheelEvent(object Sender, TShiftState Shift, int WheelDelta, TPoint MousePos, ref bool Handled);
	public delegate void TMouseWheelUpDownEvent(object Sender, TShiftState Shift, TPoint MousePos, ref bool Handled);

	/// <summary>
	/// Bounded byte from 0 to 3, giving four possible values.
	/// </summary>
	[TSubrange()]
	[TUInt32SubrangeAttribute(0, 3, typeof(byte))]
	public enum TOverlay : byte
	{
		MinValue = 0,
		MaxValue = 3
	}

	/// <summary>
	/// Sixteen contiguous values from 0 to 15.
	/// </summary>
	public enum TPenMode : byte
	{
		pmBlack = 0,
		pmWhite = 1,
		pmNop = 2,
		pmNot = 3,
		pmCopy = 4,
		pmNotCopy = 5,
		pmMergePenNot = 6,
		pmMaskPenNot = 7,
		pmMergeNotPen = 8,
		pmMaskNotPen = 9,
		pmMerge = 10,
		pmNotMerge = 11,
		pmMask = 12,
		pmNotMask = 13,
		pmXor = 14,
		pmNotXor = 15
	}
	
	public enum TPenStyle : byte
	{
		psSolid = 0,
		psDash = 1,
		psDot = 2,
		psDashDot = 3,
		psDashDotDot = 4,
		psClear = 5,
		psInsideFrame = 6
	}
	
	public enum TBrushStyle : byte
	{
		bsSolid = 0,
		bsClear = 1,
		bsHorizontal = 2,
		bsVertical = 3,
		bsFDiagonal = 4,
		bsBDiagonal = 5,
		bsCross = 6,
		bsDiagCross = 7
	}
	
	/// <summary>
	/// pfDevice is declared last but holds 0. It is therefore the default value, and numeric order
	/// differs from declaration order: pf1bit is 1 and pfCustom is 8.
	/// </summary>
	public enum TPixelFormat : byte
	{
		pf1bit = 1,
		pf4bit = 2,
		pf8bit = 3,
		pf15bit = 4,
		pf16bit = 5,
		pf24bit = 6,
		pf32bit = 7,
		pfCustom = 8,
		pfDevice = 0
	}

	public enum TPopupAlignment : byte
	{ 
		paLeft, 
		paRight, 
		paCenter 
	};
	
	public enum TPopupMode : byte
	{
		pmNone = 0,
		pmAuto = 1,
		pmExplicit = 2
	}

	public enum TPosition : byte
	{
		poDesigned = 0,
		poDefault = 1,
		poDefaultPosOnly = 2,
		poDefaultSizeOnly = 3,
		poScreenCenter = 4,
		poDesktopCenter = 5,
		poMainFormCenter = 6,
		poOwnerFormCenter = 7
	}

	
	/// <summary>
	/// poNone and the other members are scoped by the enum name, so they do not clash with
	/// TPosition or TPrinterOrientation members sharing the po prefix.
	/// </summary>
	public enum TPrintScale : byte
	{
		poNone = 0, 
		poProportional = 1, 
		poPrintToFit = 2
	}
	
	/// <summary>
	/// Flag form of TPrinterCapability: copies and collation together are 1 | 4 = 5.
	/// </summary>
	[Serializable]
	[TSetElementTypeAttribute(typeof(TPrinterCapability))]
	[FlagsAttribute()]
	public enum TPrinterCapabilities : byte
	{
		pcCopies = 1,
		pcOrientation = 2,
		pcCollation = 4
	}
	
	/// <summary>
	/// Ordinal element type for TPrinterCapabilities, numbered 0 to 2.
	/// </summary>
	public enum TPrinterCapability : byte
	{
		pcCopies = 0,
		pcOrientation = 1,
		pcCollation = 2
	}

	public enum TPrinterOrientation : byte
	{ 
		poPortrait, 
		poLandscape
	};

	public enum TPrinterState : byte
	{
		psNoHandle = 0,
		psHandleIC = 1,
		psHandleDC = 2
	}
	
	public enum TProgressStage : byte
	{
		psStarting = 0, 
		psRunning = 1,
	 	psEnding = 2 
	}
	
	/// <summary>
	/// Every parameter is by value, so the handler only observes progress and returns nothing to
	/// the raiser.
	/// </summary>
	public delegate void TProgressEvent(object Sender, TProgressStage Stage, byte PercentDone, bool RedrawNow, TRect R, string Msg);

	public enum TResType : byte
	{
		rtBitmap = 0,
		rtCursor = 1,
		rtIcon = 2
	}

	/// <summary>
	/// Six flags from 1 to 32, with element type StoredProperty. Example: sfLeft | sfTop | sfWidth
	/// = 7.
	/// </summary>
	[Serializable]
	[TSetElementTypeAttribute(typeof(StoredProperty))]
	[FlagsAttribute()]
	public enum TScalingFlags : byte
	{
		sfLeft = 1,
		sfTop = 2,
		sfWidth = 4,
		sfHeight = 8,
		sfFont = 16,
		sfDesignSize = 32
	}
	
	/// <summary>
	/// Bounded ushort from 1 to 32767, so a zero increment is out of range.
	/// </summary>
	[TUInt32SubrangeAttribute(1, 32767, typeof(ushort))]
	[TSubrange()]
	public enum TScrollBarInc : ushort
	{
		MinValue = 1,
		MaxValue = 32767,
	}
	
	public enum TScrollBarKind : byte
	{
		sbHorizontal = 0,
		sbVertical = 1
	}
	
	public enum TScrollBarStyle : byte
	{
		ssRegular = 0,
		ssFlat = 1,
		ssHotTrack = 2
	}
	
	/// <summary>
	/// Result is by ref, so the handler can return a value to the caller.
	/// </summary>
	public delegate void TSettingChangeEvent(object Sender, int Flag, string Section, ref int Result);
	/// <summary>
	/// Msg is a TWMKey passed by ref together with Handled.
	/// </summary>
	public delegate void TShortCutEvent(ref TWMKey Msg, ref bool Handled);
	

	public enum TShowAction : byte
	{	
		saIgnore, 
		saRestore, 
		saMinimize, 
		saMaximize 
	}

	/// <summary>
	/// DragObject is by ref, so a handler can supply or replace the object the drag uses.
	/// </summary>
	public delegate void TStartDragEvent(object Sender, ref TDragObject DragObject);
	
	
	/// <summary>
	/// The lower bound -1 is negative, so this uses TInt32SubrangeAttribute and a signed short
	/// instead of the unsigned forms above; valid values run from -1 to 32767.
	/// </summary>
	[TInt32SubrangeAttribute(-1, 32767, typeof(short))]
	[TSubrangeAttribute()]
	public enum TTabOrder : short
	{
		MinValue = -1,
		MaxValue = 32767
	}
	
	/// <summary>
	/// Has 18 flags, from 1 to 131072 (bit 17), which need uint. Example: tfCenter |
	/// tfVerticalCenter | tfSingleLine = 4 + 65536 + 16384 = 81924.
	/// </summary>
	[Serializable]
	[TSetElementTypeAttribute(typeof(TTextFormats))]
	[FlagsAttribute()]
	public enum TTextFormat : uint
	{
		tfBottom = 1,
		tfCalcRect = 2,
		tfCenter = 4,
		tfEditControl = 8,
		tfEndEllipsis = 16,
		tfPathEllipsis = 32,
		tfExpandTabs = 64,
		tfExternalLeading = 128,
		tfLeft = 256,
		tfModifyString = 512,
		tfNoClip = 1024,
		tfNoPrefix = 2048,
		tfRight = 4096,
		tfRtlReading = 8192,
		tfSingleLine = 16384,
		tfTop = 32768,
		tfVerticalCenter = 65536,
		tfWordBreak = 131072
	}
	
	/// <summary>
	/// Ordinal element type for TTextFormat. tfWordBreak has ordinal 17, and 1 &lt;&lt; 17 = 131072
	/// matches its flag.
	/// </summary>
	public enum TTextFormats : byte
	{
		tfBottom = 0,
		tfCalcRect = 1,
		tfCenter = 2,
		tfEditControl = 3,
		tfEndEllipsis = 4,
		tfPathEllipsis = 5,
		tfExpandTabs = 6,
		tfExternalLeading = 7,
		tfLeft = 8,
		tfModifyString = 9,
		tfNoClip = 10,
		tfNoPrefix = 11,
		tfRight = 12,
		tfRtlReading = 13,
		tfSingleLine = 14,
		tfTop = 15,
		tfVerticalCenter = 16,
		tfWordBreak = 17
	}
	
	/// <summary>
	/// This and the other theme enums below begin with a DontCare member at 0 and a Root member at
	/// 1, followed by contiguous part and state values; this one ends at 29.
	/// </summary>
	public enum TThemedButton : byte
	{
		tbButtonDontCare = 0,
		tbButtonRoot = 1,
		tbPushButtonNormal = 2,
		tbPushButtonHot = 3,
		tbPushButtonPressed = 4,
		tbPushButtonDisabled = 5,
		tbPushButtonDefaulted = 6,
		tbRadioButtonUncheckedNormal = 7,
		tbRadioButtonUncheckedHot = 8,
		tbRadioButtonUncheckedPressed = 9,
		tbRadioButtonUncheckedDisabled = 10,
		tbRadioButtonCheckedNormal = 11,
		tbRadioButtonCheckedHot = 12,
		tbRadioButtonCheckedPressed = 13,
		tbRadioButtonCheckedDisabled = 14,
		tbCheckBoxUncheckedNormal = 15,
		tbCheckBoxUncheckedHot = 16,
		tbCheckBoxUncheckedPressed = 17,
		tbCheckBoxUncheckedDisabled = 18,
		tbCheckBoxCheckedNormal = 19,
		tbCheckBoxCheckedHot = 20,
		tbCheckBoxCheckedPressed = 21,
		tbCheckBoxCheckedDisabled = 22,
		tbCheckBoxMixedNormal = 23,
		tbCheckBoxMixedHot = 24,
		tbCheckBoxMixedPressed = 25,
		tbCheckBoxMixedDisabled = 26,
		tbGroupBoxNormal = 27,
		tbGroupBoxDisabled = 28,
		tbUserButton = 29
	}
	
	/// <summary>
	/// Implicit values 0 to 2, following the same DontCare, Root, state pattern.
	/// </summary>
	public enum TThemedClock : byte
	{
		tcClockDontCare,
		tcClockRoot,
		tcTimeNormal
	}
	
	public enum TThemedComboBox : byte
	{
		tcComboBoxDontCare = 0,
		tcComboBoxRoot = 1,
		tcDropDownButtonNormal = 2,
		tcDropDownButtonHot = 3,
		tcDropDownButtonPressed = 4,
		tcDropDownButtonDisabled = 5
	}
	
	public enum TThemedEdit : byte
	{
		teEditDontCare = 0,
		teEditRoot = 1,
		teEditTextNormal = 2,
		teEditTextHot = 3,
		teEditTextSelected = 4,
		teEditTextDisabled = 5,
		teEditTextFocused = 6,
		teEditTextReadOnly = 7,
		teEditTextAssist = 8,
		teEditCaret = 9
	}
	
	/// <summary>
	/// Twenty-four element kinds numbered 0 to 23.
	/// </summary>
	public enum TThemedElement : byte
	{
		teButton = 0,
		teClock = 1,
		teComboBox = 2,
		teEdit = 3,
		teExplorerBar = 4,
		teHeader = 5,
		teListView = 6,
		teMenu = 7,
		tePage = 8,
		teProgress = 9,
		teRebar = 10,
		teScrollBar = 11,
		teSpin = 12,
		teStartPanel = 13,
		teStatus = 14,
		teTab = 15,
		teTaskBand = 16,
		teTaskBar = 17,
		teToolBar = 18,
		teToolTip = 19,
		teTrackBar = 20,
		teTrayNotify = 21,
		teTreeview = 22,
		teWindow = 23
	}
	
	public enum TThemedExplorerBar : byte
	{
		tebExplorerBarDontCare = 0,
		tebExplorerBarRoot = 1,
		tebHeaderBackgroundNormal = 2,
		tebHeaderBackgroundHot = 3,
		tebHeaderBackgroundPressed = 4,
		tebHeaderCloseNormal = 5,
		tebHeaderCloseHot = 6,
		tebHeaderClosePressed = 7,
		tebHeaderPinNormal = 8,
		tebHeaderPinHot = 9,
		tebHeaderPinPressed = 10,
		tebHeaderPinSelectedNormal = 11,
		tebHeaderPinSelectedHot = 12,
		tebHeaderPinSelectedPressed = 13,
		tebIEBarMenuNormal = 14,
		tebIEBarMenuHot = 15,
		tebIEBarMenuPressed = 16,
		tebNormalGroupBackground = 17,
		tebNormalGroupCollapseNormal = 18,
		tebNormalGroupCollapseHot = 19,
		tebNormalGroupCollapsePressed = 20,
		tebNormalGroupExpandNormal = 21,
		tebNormalGroupExpandHot = 22,
		tebNormalGroupExpandPressed = 23,
		tebNormalGroupHead = 24,
		tebSpecialGroupBackground = 25,
		tebSpecialGroupCollapseSpecial = 26,
		tebSpecialGroupCollapseHot = 27,
		tebSpecialGroupCollapsePressed = 28,
		tebSpecialGroupExpandSpecial = 29,
		tebSpecialGroupExpandHot = 30,
		tebSpecialGroupExpandPressed = 31,
		tebSpecialGroupHead = 32
	}
	
	public enum TThemedHeader : byte
	{
		thHeaderDontCare = 0,
		thHeaderRoot = 1,
		thHeaderItemNormal = 2,
		thHeaderItemHot = 3,
		thHeaderItemPressed = 4,
		thHeaderItemLeftNormal = 5,
		thHeaderItemLeftHot = 6,
		thHeaderItemLeftPressed = 7,
		thHeaderItemRightNormal = 8,
		thHeaderItemRightHot = 9,
		thHeaderItemRightPressed = 10,
		thHeaderSortArrowSortedUp = 11,
		thHeaderSortArrowSortedDown = 12
	}
	
	/// <summary>
	/// tlEmptyText (10) ends a contiguous run beginning at the shared DontCare and Root values.
	/// </summary>
	public enum TThemedListview : byte
	{
		tlListviewDontCare = 0,
		tlListviewRoot = 1,
		tlListItemNormal = 2,
		tlListItemHot = 3,
		tlListItemSelected = 4,
		tlListItemDisabled = 5,
		tlListItemSelectedNotFocus = 6,
		tlListGroup = 7,
		tlListDetail = 8,
		tlListSortDetail = 9,
		tlEmptyText = 10 
	}
	
	public enum TThemedMenu : byte
	{
		tmMenuDontCare = 0,
		tmMenuRoot = 1,
		tmMenuItemNormal = 2,
		tmMenuItemSelected = 3,
		tmMenuItemDemoted = 4,
		tmMenuDropDown = 5,
		tmMenuBarItem = 6,
		tmMenuBarDropDown = 7,
		tmChevron = 8,
		tmSeparator = 9
	}
	

	public enum TThemedPage : byte
	{
		tpPageDontCare = 0,
		tpPageRoot = 1,
		tpUpNormal = 2,
		tpUpHot = 3,
		tpUpPressed = 4,
		tpUpDisabled = 5,
		tpDownNormal = 6,
		tpDownHot = 7,
		tpDownPressed = 8,
		tpDownDisabled = 9,
		tpUpHorzNormal = 10,
		tpUpHorzHot = 11,
		tpUpHorzPressed = 12,
		tpUpHorzDisabled = 13,
		tpDownHorzNormal = 14,
		tpDownHorzHot = 15,
		tpDownHorzPressed = 16,
		tpDownHorzDisabled = 17
	}
	
	public enum TThemedProgress : byte
	{
		tpProgressDontCare = 0,
		tpProgressRoot = 1,
		tpBar = 2,
		tpBarVert = 3,
		tpChunk = 4,
		tpChunkVert = 5
	}
	
	public enum TThemedRebar : byte
	{
		trRebarDontCare = 0,
		trRebarRoot = 1,
		trGripper = 2,
		trGripperVert = 3,
		trBandNormal = 4,
		trBandHot = 5,
		trBandPressed = 6,
		trBandDisabled = 7,
		trBandChecked = 8,
		trBandHotChecked = 9,
		trChevronNormal = 10,
		trChevronHot = 11,
		trChevronPressed = 12,
		trChevronDisabled = 13,
		trChevronVertNormal = 14,
		trChevronVertHot = 15,
		trChevronVertPressed = 16,
		trChevronVertDisabled = 17
	}
	
	/// <summary>
	/// The largest theme enum here, ending at 51, still fits the byte base type.
	/// </summary>
	public enum TThemedScrollBar : byte
	{
		tsScrollBarDontCare = 0,
		tsScrollBarRoot = 1,
		tsArrowBtnUpNormal = 2,
		tsArrowBtnUpHot = 3,
		tsArrowBtnUpPressed = 4,
		tsArrowBtnUpDisabled = 5,
		tsArrowBtnDownNormal = 6,
		tsArrowBtnDownHot = 7,
		tsArrowBtnDownPressed = 8,
		tsArrowBtnDownDisabled = 9,
		tsArrowBtnLeftNormal = 10,
		tsArrowBtnLeftHot = 11,
		tsArrowBtnLeftPressed = 12,
		tsArrowBtnLeftDisabled = 13,
		tsArrowBtnRightNormal = 14,
		tsArrowBtnRightHot = 15,
		tsArrowBtnRightPressed = 16,
		tsArrowBtnRightDisabled = 17,
		tsThumbBtnHorzNormal = 18,
		tsThumbBtnHorzHot = 19,
		tsThumbBtnHorzPressed = 20,
		tsThumbBtnHorzDisabled = 21,
		tsThumbBtnVertNormal = 22,
		tsThumbBtnVertHot = 23,
		tsThumbBtnVertPressed = 24,
		tsThumbBtnVertDisabled = 25,
		tsLowerTrackHorzNormal = 26,
		tsLowerTrackHorzHot = 27,
		tsLowerTrackHorzPressed = 28,
		tsLowerTrackHorzDisabled = 29,
		tsUpperTrackHorzNormal = 30,
		tsUpperTrackHorzHot = 31,
		tsUpperTrackHorzPressed = 32,
		tsUpperTrackHorzDisabled = 33,
		tsLowerTrackVertNormal = 34,
		tsLowerTrackVertHot = 35,
		tsLowerTrackVertPressed = 36,
		tsLowerTrackVertDisabled = 37,
		tsUpperTrackVertNormal = 38,
		tsUpperTrackVertHot = 39,
		tsUpperTrackVertPressed = 40,
		tsUpperTrackVertDisabled = 41,
		tsGripperHorzNormal = 42,
		tsGripperHorzHot = 43,
		tsGripperHorzPressed = 44,
		tsGripperHorzDisabled = 45,
		tsGripperVertNormal = 46,
		tsGripperVertHot = 47,
		tsGripperVertPressed = 48,
		tsGripperVertDisabled = 49,
		tsSizeBoxRightAlign = 50,
		tsSizeBoxLeftAlign = 51
	}
	
	public enum TThemedSpin : byte
	{
		tsSpinDontCare = 0,
		tsSpinRoot = 1,
		tsUpNormal = 2,
		tsUpHot = 3,
		tsUpPressed = 4,
		tsUpDisabled = 5,
		tsDownNormal = 6,
		tsDownHot = 7,
		tsDownPressed = 8,
		tsDownDisabled = 9,
		tsUpHorzNormal = 10,
		tsUpHorzHot = 11,
		tsUpHorzPressed = 12,
		tsUpHorzDisabled = 13,
		tsDownHorzNormal = 14,
		tsDownHorzHot = 15,
		tsDownHorzPressed = 16,
		tsDownHorzDisabled = 17
	}
	
	public enum TThemedStartPanel : byte
	{
		tspStartPanelDontCare = 0,
		tspStartPanelRoot = 1,
		tspUserPane = 2,
		tspMorePrograms = 3,
		tspMoreProgramsArrowNormal = 4,
		tspMoreProgramsArrowHot = 5,
		tspMoreProgramsArrowPressed = 6,
		tspProgList = 7,
		tspProgListSeparator = 8,
		tspPlacesList = 9,
		tspPlacesListSeparator = 10,
		tspLogOff = 11,
		tspLogOffButtonsNormal = 12,
		tspLogOffButtonsHot = 13,
		tspLogOffButtonsPressed = 14,
		tspUserPicture = 15,
		tspPreview = 16 
	}
	
	public enum TThemedStatus : byte
	{
		tsStatusDontCare = 0,
		tsStatusRoot = 1,
		tsPane = 2,
		tsGripperPane = 3,
		tsGripper = 4
	}
	
	/// <summary>
	/// Forty-four values from 0 to 43 in groups of five states per tab edge variant, followed by
	/// ttPane and ttBody.
	/// </summary>
	public enum TThemedTab : byte
	{
		ttTabDontCare = 0,
		ttTabRoot = 1,
		ttTabItemNormal = 2,
		ttTabItemHot = 3,
		ttTabItemSelected = 4,
		ttTabItemDisabled = 5,
		ttTabItemFocused = 6,
		ttTabItemLeftEdgeNormal = 7,
		ttTabItemLeftEdgeHot = 8,
		ttTabItemLeftEdgeSelected = 9,
		ttTabItemLeftEdgeDisabled = 10,
		ttTabItemLeftEdgeFocused = 11,
		ttTabItemRightEdgeNormal = 12,
		ttTabItemRightEdgeHot = 13,
		ttTabItemRightEdgeSelected = 14,
		ttTabItemRightEdgeDisabled = 15,
		ttTabItemRightEdgeFocused = 16,
		ttTabItemBothEdgeNormal = 17,
		ttTabItemBothEdgeHot = 18,
		ttTabItemBothEdgeSelected = 19,
		ttTabItemBothEdgeDisabled = 20,
		ttTabItemBothEdgeFocused = 21,
		ttTopTabItemNormal = 22,
		ttTopTabItemHot = 23,
		ttTopTabItemSelected = 24,
		ttTopTabItemDisabled = 25,
		ttTopTabItemFocused = 26,
		ttTopTabItemLeftEdgeNormal = 27,
		ttTopTabItemLeftEdgeHot = 28,
		ttTopTabItemLeftEdgeSelected = 29,
		ttTopTabItemLeftEdgeDisabled = 30,
		ttTopTabItemLeftEdgeFocused = 31,
		ttTopTabItemRightEdgeNormal = 32,
		ttTopTabItemRightEdgeHot = 33,
		ttTopTabItemRightEdgeSelected = 34,
		ttTopTabItemRightEdgeDisabled = 35,
		ttTopTabItemRightEdgeFocused = 36,
		ttTopTabItemBothEdgeNormal = 37,
		ttTopTabItemBothEdgeHot = 38,
		ttTopTabItemBothEdgeSelected = 39,
		ttTopTabItemBothEdgeDisabled = 40,
		ttTopTabItemBothEdgeFocused = 41,
		ttPane = 42,
		ttBody = 43
	}
	
	/// <summary>
	/// ttpFlashButtonGroupMenu keeps a different prefix from its siblings; it still continues the
	/// numbering at 4.
	/// </summary>
	public enum TThemedTaskBand : byte
	{
		ttbTaskBandDontCare = 0,
		ttbTaskBandRoot = 1,
		ttbGroupCount = 2,
		ttbFlashButton = 3,
		ttpFlashButtonGroupMenu = 4
	}
	
	/// <summary>
	/// ttbTimeNormal follows Root at 2, completing the DontCare, Root, part layout.
	/// </summary>
	public enum TThemedTaskBar : byte
	{
		ttTaskBarDontCare = 0,
		ttTaskBarRoot = 1,
		ttbTimeNormal = 2
	}
}
