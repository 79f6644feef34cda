/*
 * Wraps GDI font and pen settings as objects that hold a pooled resource entry and create the
 * native handle only when it is needed. TFont and TPen each keep one entry in FResource, taken
 * from FontManager or PenManager. Most property setters clone that entry, change one field and
 * pass the copy to SetFontData or SetPenData, which enters the copy, swaps it in, raises Changed
 * and releases the old entry. Reading Handle builds the GDI object under the manager's lock and
 * stores it on the entry. TGraphicsObject supplies the change event, the optional owner lock and
 * forwarding to the persistence and class-info helpers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Threading;
using Borland.Delphi;
namespace Borland.Vcl
{
	[Borland.Delphi.TUnitNameAttribute("Borland.Vcl.Graphics")]
	public  partial class TFont : TGraphicsObject
	{
		/// <summary>
		/// Returns a clone, so a setter can change one field on the copy without writing into the
		/// entry that FResource still points to.
		/// </summary>
		internal TFontData GetFontData()
		{
			TFontData result; 
			result = ((TFontData) FResource).Clone();
			return result;
		}
		
		/// <summary>
		/// Enters the new settings with FontManager and keeps whatever entry it returns. Each
		/// object must hold exactly one entered entry, so one of the two entries is always freed:
		/// the old one on a change, or the one just entered when nothing changed.
		/// </summary>
		internal void SetFontData(TFontData FontData)
		{
			TResData NewResource;
			TResData OldResource;
			// Monitor locks are reentrant, so this also works when Assign already holds the same
			// owner lock.
			Lock();
			try
			{
				NewResource = Units.Graphics.FontManager.EnterResource(FontData);
				if (!NewResource.Equals(FResource))
				{
					OldResource = FResource;
					FResource = NewResource;
					// Raised before the old entry is freed and while the lock is still held, so
					// listeners already see the new settings through FResource.
					Changed();
					Units.Graphics.FontManager.FreeResource(OldResource);
				}
				else
					Units.Graphics.FontManager.FreeResource(NewResource);
			}
			finally
			{
				Unlock();
			}
		}
		
		/// <summary>
		/// Fires OnChange first, then tells the optional FontAdapter, so both see the same new
		/// state.
		/// </summary>
		protected internal override void Changed()
		{
			base.Changed();
			if (FNotify != null)
				FNotify.Changed();
		}
		
		/// <summary>
		/// Creates the GDI font lazily from the entry's settings and caches it on that entry. Later
		/// reads return it without taking the lock.
		/// </summary>
		[return: HFONT]
		protected internal uint GetHandle()
		{
			uint result;
			TFontData FData;
			tagLOGFONT LogFont = default(tagLOGFONT);
			FData = (TFontData) FResource;
			if (FData.Handle == 0)
			{
				Units.Graphics.FontManager.Lock();
				try
				{
					// Checked again under the manager lock so two threads racing past the first
					// test cannot both create a font for the same entry.
					if (FData.Handle == 0)
					{
						// A negative height asks GDI for the character height rather than the cell
						// height, which is how SetSize produces it.
						LogFont.lfHeight = FData.Height;
						LogFont.lfWidth = 0;
						// Escapement and orientation both take the same angle, in tenths of a
						// degree, so each glyph turns along with the baseline.
						LogFont.lfEscapement = FData.Orientation;
						LogFont.lfOrientation = FData.Orientation;
						// 700 and 400 are the GDI bold and normal weights. No other weight can be
						// expressed through Style.
						if ((FData.Style & TFontStyles.fsBold) != 0)
							LogFont.lfWeight = 700;
						else
							LogFont.lfWeight = 400;
						LogFont.lfItalic = (((FData.Style & TFontStyles.fsItalic) != 0) ? ((byte) 1) : ((byte) 0));
						LogFont.lfUnderline = (((FData.Style & TFontStyles.fsUnderline) != 0) ? ((byte) 1) : ((byte) 0));
						LogFont.lfStrikeOut = (((FData.Style & TFontStyles.fsStrikeOut) != 0) ? ((byte) 1) : ((byte) 0));
						LogFont.lfCharSet = (byte) FData.Charset;
						// The name "Default", in any letter case, is replaced with the face name
						// from DefFontData.
						if (Units.SysUtils.CompareText(FData.Name, "Default") == 0)
							LogFont.lfFaceName = Units.Graphics.DefFontData.Name;
						else
							LogFont.lfFaceName = FData.Name;
						LogFont.lfQuality = 0;
						// A nonzero angle selects precision 7, which GDI defines as TrueType only,
						// so rotated text gets an outline font that can turn.
						if (LogFont.lfOrientation != 0)
							LogFont.lfOutPrecision = 7;
						else
							LogFont.lfOutPrecision = 0;
						LogFont.lfClipPrecision = 0;
						// Variable pitch maps to 2, fixed to 1, and any other value to 0, the GDI
						// default pitch.
						switch (FData.Pitch)
						{
							case TFontPitch.fpVariable:
								LogFont.lfPitchAndFamily = 2;
								break;
							case TFontPitch.fpFixed:
								LogFont.lfPitchAndFamily = 1;
								break;
							default:
								LogFont.lfPitchAndFamily = 0;
								break;
						}
						FData.FontHandle = Units.Windows.CreateFontIndirect(ref LogFont);
					}
				}
				finally
				{
					Units.Graphics.FontManager.Unlock();
				}
			}
			result = FData.Handle;
			return result;
		}
		protected internal int GetHeight()
		{
			return ((TFontData) FResource).Height;
		}
		
		[return: TFontName]
		protected internal string GetName()
		{
			return ((TFontData) FResource).Name;
		}
		
		protected internal int GetOrientation()
		{
			return ((TFontData) FResource).Orientation;
		}
		protected internal TFontPitch GetPitch()
		{
			return ((TFontData) FResource).Pitch;
		}
		/// <summary>
		/// Converts the pixel height back to points at FPixelsPerInch, and MulDiv rounds. Height
		/// -13 at 96 gives MulDiv(-13, 72, 96) = -9.75, rounded to -10, and negated to 10.
		/// </summary>
		protected internal int GetSize()
		{
			int result;
			result = (-(Units.Windows.MulDiv(this.Height, 72, FPixelsPerInch)));
			return result;
		}
		protected internal TFontStyles GetStyle()
		{
			return ((TFontData) FResource).Style;
		}
		protected internal TFontCharset GetCharset()
		{
			return ((TFontData) FResource).Charset;
		}
		protected internal void SetColor( TColor Value)
		{
			if (FColor != Value)
			{
				FColor = Value;
				Changed();
			}
		}
		
		/// <summary>
		/// Reading Handle for the comparison can itself create a handle for the current settings. A
		/// different handle is turned back into font data and set like any other change.
		/// </summary>
		protected internal void SetHandle( [HFONT] uint Value)
		{
			if (Handle != Value)
				SetFontData(Units.Graphics.GetHandleFontData(Value));
		}
		protected internal void SetHeight( int Value)
		{
			TFontData LData;
			LData = GetFontData();
			LData.Height = Value;
			SetFontData(LData);
		}
		protected internal void SetOrientation( int Value)
		{
			TFontData LData;
			LData = GetFontData();
			LData.Orientation = Value;
			SetFontData(LData);
		}
		

		/// <summary>
		/// A null or empty name is ignored, and the current face is kept.
		/// </summary>
		protected internal void SetName( [TFontName] string Value)
		{
			TFontData LData;
			if (string.CompareOrdinal(Value ?? "", "") != 0)
			{
				LData = GetFontData();
				LData.Name = Value;
				SetFontData(LData);
			}
		}
		
		protected internal void SetPitch( TFontPitch Value)
		{
			TFontData LData;
			LData = GetFontData();
			LData.Pitch = Value;
			SetFontData(LData);
		}
		/// <summary>
		/// Size 10 at 96 pixels per inch gives MulDiv(10, 96, 72) = 13.33, rounded to 13, so Height
		/// becomes -13.
		/// </summary>
		protected internal void SetSize( int Value)
		{
			Height = (-Units.Windows.MulDiv(Value, FPixelsPerInch, 72));
		}
		protected internal void SetStyle( TFontStyles Value)
		{
			TFontData LData;
			LData = GetFontData();
			LData.Style = Value;
			SetFontData(LData);
		}
		protected internal void SetCharset( TFontCharset Value)
		{
			TFontData LData;
			LData = GetFontData();
			LData.Charset = Value;
			SetFontData(LData);
		}
		

		/// <summary>
		/// Starts from the DefFontData settings and the screen resolution, so Size is first
		/// measured against screen pixels.
		/// </summary>
		public TFont()
		{
			FResource = Units.Graphics.FontManager.EnterResource(Units.Graphics.DefFontData);
			FColor = TColor.clWindowText;
			FPixelsPerInch = Units.Graphics.ScreenLogPixels;
		}
		
		/// <summary>
		/// Locks this object, then the source, and copies the source's entry, colour and, when
		/// resolutions differ, its point size. Any other source type goes to the base helper.
		/// </summary>
		public override void Assign(MarshalByRefObject Source)
		{
			TFont LSource;
			if (Source is TFont)
			{
				LSource = (TFont) Source;
				Lock();
				try
				{
					LSource.Lock();
					try
					{
						SetFontData((TFontData) LSource.FResource);
						Color = LSource.Color;
						// Height was copied in pixels at the source resolution, so it is rescaled
						// through Size. Source Height -16 at 120 gives Size 10, which becomes
						// Height -13 here at 96.
						if (PixelsPerInch != LSource.PixelsPerInch)
							this.Size = LSource.Size;
					}
					finally
					{
						LSource.Unlock();
					}
				}
				finally
				{
					Unlock();
				}
			}
			else
				
				base.Assign(Source);
		}
		
		/// <summary>
		/// Receives Changed after OnChange. Setting it replaces any earlier adapter, and null turns
		/// it off.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public IChangeNotifier FontAdapter
		{
			get
			{
				return FNotify;
			}
			set
			{
				FNotify = value;
			}
		}
		
		[System.ComponentModel.Browsable(false)]
		public uint Handle
		{
			get
			{
				return GetHandle();
			}
			set
			{
				SetHandle(value);
			}
		}
		
		/// <summary>
		/// Setting this does not touch Height, so Size changes instead: Height -13 reads as Size 10
		/// at 96 but 7 at 144.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public int PixelsPerInch
		{
			get
			{
				return FPixelsPerInch;
			}
			set
			{
				FPixelsPerInch = value;
			}
		}
		
		[System.ComponentModel.Browsable(true)]
		public TFontCharset Charset
		{
			get
			{
				return GetCharset();
			}
			set
			{
				SetCharset(value);
			}
		}
		
		[System.ComponentModel.Browsable(true)]
		public TColor Color
		{
			get
			{
				return FColor;
			}
			set
			{
				SetColor(value);
			}
		}
		
		[System.ComponentModel.Browsable(true)]
		public int Height
		{
			get
			{
				return GetHeight();
			}
			set
			{
				SetHeight(value);
			}
		}
		
		[TFontName, System.ComponentModel.Browsable(true)]
		public string Name
		{
			get
			{
				return GetName();
			}
			set
			{
				SetName(value);
			}
		}
		
		[System.ComponentModel.DefaultValue(0), System.ComponentModel.Browsable(true)]
		public int Orientation
		{
			get
			{
				return GetOrientation();
			}
			set
			{
				SetOrientation(value);
			}
		}
		
		[System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue((short) TFontPitch.fpDefault)]
		public TFontPitch Pitch
		{
			get
			{
				return GetPitch();
			}
			set
			{
				SetPitch(value);
			}
		}
		
		public int Size
		{
			get
			{
				return GetSize();
			}
			set
			{
				SetSize(value);
			}
		}
		
		/// <summary>
		/// Always false: Size is reported as not stored because Height carries the same value in
		/// pixels.
		/// </summary>
		public bool stored_Size()
		{
			return false;
		}
		
		[System.ComponentModel.Browsable(true)]
		public TFontStyles Style
		{
			get
			{
				return GetStyle();
			}
			set
			{
				SetStyle(value);
			}
		}
		
		/// <summary>
		/// Class object for TFont. CreateInstance builds a default font, and the parent link points
		/// to the TGraphicsObject prototype.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false), System.CLSCompliant(false)]
		public class FontClass : TGraphicsObject.GraphicsObjectClass
		{
			public FontClass()
			{
				FInstanceTypeHandle = typeof(TFont).TypeHandle;
				FClassParent = TGraphicsObject.GraphicsObjectClass.Prototype;
			}
			
			public override object CreateInstance()
			{
				return new TFont();
			}
			
			public  static TFont.FontClass Instance2 = new TFont.FontClass();
		}
	}
    
	[Borland.Delphi.TUnitNameAttribute("Borland.Vcl.Graphics")]
	public partial class TGraphicsObject : MarshalByRefObject, IPersistent
	{
		/// <summary>
		/// Calls the single OnChange handler, if one is set, with this object as the sender.
		/// </summary>
		protected internal virtual void Changed()
		{
			if (FOnChange != null)
				FOnChange(this);
		}
		
		/// <summary>
		/// Without an OwnerLock, Lock and Unlock do nothing, so callers get no mutual exclusion.
		/// </summary>
		protected internal void Lock()
		{
			if (FOwnerLock != null)
				Monitor.Enter(FOwnerLock);
		}
		
		protected internal void Unlock()
		{
			if (FOwnerLock != null)
				Monitor.Exit(FOwnerLock);
		}
		
		/// <summary>
		/// True only after a resource exists and its GDI handle has been created. It never creates
		/// a handle itself.
		/// </summary>
		public bool HandleAllocated()
		{
			bool result;
			result = FResource != null && FResource.Handle != 0;
			return result;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public TNotifyEvent get_OnChange()
		{
			return FOnChange;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnChange(TNotifyEvent Value)
		{
			FOnChange = Value;
		}
		

		/// <summary>
		/// Holds a single handler: add replaces any earlier one, and remove clears it only when the
		/// same delegate is passed.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public event TNotifyEvent OnChange
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				set_OnChange(value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				if (get_OnChange() == value)
					set_OnChange(null);
			}
		}
		
		
		/// <summary>
		/// Any object can serve as the lock. It should be set before threads share this object,
		/// because Lock and Unlock each read it separately.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public object OwnerLock
		{
			get
			{
				return FOwnerLock;
			}
			set
			{
				FOwnerLock = value;
			}
		}

		
		/// <summary>
		/// The IPersistent members below forward to these protected virtuals, so overrides in
		/// subclasses are used through the interface too.
		/// </summary>
		protected internal virtual void AssignTo(MarshalByRefObject Dest)
		{
			TPersistentHelper.AssignTo(this, Dest);
		}
		void IPersistent.AssignTo(MarshalByRefObject Dest)
		{
			AssignTo(Dest);
		}
		

		protected internal virtual void DefineProperties(TFiler Filer)
		{
			TPersistentHelper.DefineProperties(this, Filer);
		}
		void IPersistent.DefineProperties(TFiler Filer)
		{
			DefineProperties(Filer);
		}
		
		protected internal virtual MarshalByRefObject GetOwner()
		{
			return TPersistentHelper.GetOwner(this);
		}
		MarshalByRefObject IPersistent.GetOwner()
		{
			return GetOwner();
		}
		

		public TGraphicsObject()
		{
			TPersistentHelper.Create(this);
		}
		
		public virtual void Assign(MarshalByRefObject Source)
		{
			TPersistentHelper.Assign(this, Source);
		}
		
		public virtual string GetNamePath()
		{
			return TPersistentHelper.GetNamePath(this);
		}
		
		public virtual IDesignerNotify GetRootDesigner()
		{
			return TPersistentHelper.GetRootDesigner(this);
		}
		
		public void Free()
		{
			TObjectHelper.Free(this);
		}
		

		[return: Borland.Delphi.TAliasTypeAttribute(typeof(ClassFactoryBase))]
		public ClassFactoryBase ClassType()
		{
			return TObjectHelper.ClassType(this);
		}
		
		/// <summary>
		/// These class-level queries take the class object as Self and pass it to TObjectHelper.
		/// </summary>
		[Borland.Delphi.TMethodAttribute(4)]
		public static string ClassName(TGraphicsObject.GraphicsObjectClass Self)
		{
			return TObjectHelper.ClassName(Self);
		}
		
		[Borland.Delphi.TMethodAttribute(4)]
		public static bool ClassNameIs(TGraphicsObject.GraphicsObjectClass Self, [System.Runtime.InteropServices.In] string  Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}
		
		[Borland.Delphi.TMethodAttribute(4)]
		[return: Borland.Delphi.TAliasTypeAttribute(typeof(ClassFactoryBase))]
		public static ClassFactoryBase ClassParent(TGraphicsObject.GraphicsObjectClass Self)
		{
			return TObjectHelper.ClassParent(Self);
		}
		
		[Borland.Delphi.TMethodAttribute(4)]
		public static Type ClassInfo(TGraphicsObject.GraphicsObjectClass Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}
		
		[Borland.Delphi.TMethodAttribute(4)]
		public static bool InheritsFrom(TGraphicsObject.GraphicsObjectClass Self, ClassFactoryBase  AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}
		
		[Borland.Delphi.TMethodAttribute(4)]
		public static System.Reflection.MemberInfo MethodAddress(TGraphicsObject.GraphicsObjectClass Self, [System.Runtime.InteropServices.In] string  AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}
		[Borland.Delphi.TMethodAttribute(4)]
		public static string MethodName(TGraphicsObject.GraphicsObjectClass Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}
		
		public object FieldAddress([System.Runtime.InteropServices.In] string  AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}
		

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
		
		/// <summary>
		/// Base class object. Instance type handle is TGraphicsObject, and CreateInstance returns a
		/// plain TGraphicsObject.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false), System.CLSCompliant(false)]
		public class GraphicsObjectClass : ClassFactoryBase
		{
			public GraphicsObjectClass()
			{
				FInstanceTypeHandle = typeof(TGraphicsObject).TypeHandle;
			}
			
			public virtual object CreateInstance()
			{
				return new TGraphicsObject();
			}
			public  static TGraphicsObject.GraphicsObjectClass Prototype = new TGraphicsObject.GraphicsObjectClass();
		}
	}
    
	[Borland.Delphi.TUnitNameAttribute("Borland.Vcl.Graphics")]
	public partial class TPen : TGraphicsObject
	{
		internal TPenData GetPenData()
		{
			TPenData result; 
			result = ((TPenData) FResource).Clone();
			return result;
		}
		
		/// <summary>
		/// Same enter, compare and free cycle as SetFontData, using PenManager.
		/// </summary>
		internal void SetPenData(TPenData PenData)
		{
			TResData NewResource;
			TResData OldResource;
			Lock();
			try
			{
				NewResource = Units.Graphics.PenManager.EnterResource(PenData);
				if (!NewResource.Equals(FResource))
				{
					OldResource = FResource;
					FResource = NewResource;
					Changed();
					Units.Graphics.PenManager.FreeResource(OldResource);
				}
				else
					Units.Graphics.PenManager.FreeResource(NewResource);
			}
			finally
			{
				Unlock();
			}
		}
		

		protected internal TColor GetColor()
		{
			return ((TPenData) FResource).Color;
		}
		
		protected internal void SetColor(TColor Value)
		{
			TPenData LData;
			LData = GetPenData();
			LData.Color = Value;
			SetPenData(LData);
		}
		
		/// <summary>
		/// Builds the GDI pen lazily under PenManager's lock with a second check, then returns the
		/// entry's Handle.
		/// </summary>
		[return: HPEN]
		protected internal uint GetHandle()
		{
			uint result;
			TPenData FData;
			tagLOGPEN LogPen = default(tagLOGPEN);
			FData = (TPenData) FResource;
			if (FData.PenHandle == 0)
			{
				Units.Graphics.PenManager.Lock();
				try
				{
					if (FData.PenHandle == 0)
					{
						// Style is used as an index into PenStyles, so it must fall within that
						// table.
						LogPen.lopnStyle = GraphicsImpl.PenStyles[(int) FData.Style];
						LogPen.lopnWidth.X = FData.Width;
						// ColorToRGB converts the TColor into the RGB value that LOGPEN takes.
						LogPen.lopnColor = ((uint) Units.Graphics.ColorToRGB(FData.Color));
						FData.PenHandle = Units.Windows.CreatePenIndirect(ref LogPen);
					}
				}
				finally
				{
					Units.Graphics.PenManager.Unlock();
				}
			}
			result = FData.Handle;
			return result;
		}
		

		/// <summary>
		/// Reading Handle for the comparison can create the current pen first. A new handle is
		/// converted back into pen data.
		/// </summary>
		protected internal void SetHandle( [HPEN] uint Value)
		{
			if (Value != Handle)
				SetPenData(Units.Graphics.GetHandlePenData(Value));
		}
		

		protected internal void SetMode( TPenMode Value)
		{
			if (FMode != Value)
			{
				FMode = Value;
				Changed();
			}
		}
		
		protected internal TPenStyle GetStyle()
		{
			return ((TPenData) FResource).Style;
		}
		
		protected internal void SetStyle(TPenStyle Value)
		{
			TPenData LData;
			LData = GetPenData();
			LData.Style = Value;
			SetPenData(LData);
		}
		
		protected internal int GetWidth()
		{
			return ((TPenData) FResource).Width;
		}
		
		/// <summary>
		/// Negative widths are ignored. Zero is passed through unchanged.
		/// </summary>
		protected internal void SetWidth(int Value)
		{
			TPenData LData;
			if (Value >= 0)
			{
				LData = GetPenData();
				LData.Width = Value;
				SetPenData(LData);
			}
		}
		
		/// <summary>
		/// Starts from DefPenData and copy mode. Mode is kept on the object rather than in the
		/// pooled entry.
		/// </summary>
		public TPen()
		{
			FResource = Units.Graphics.PenManager.EnterResource(Units.Graphics.DefPenData());
			FMode = TPenMode.pmCopy;
		}
		
		/// <summary>
		/// Locks this object, then the source, and copies the entry and the mode, each raising
		/// Changed only if it differs.
		/// </summary>
		public override void Assign(MarshalByRefObject Source)
		{
			TPen LSource;
			if (Source is TPen)
			{
				LSource = (TPen) Source;
				Lock();
				try
				{
					LSource.Lock();
					try
					{
						SetPenData((TPenData) LSource.FResource);
						SetMode(LSource.FMode);
					}
					finally
					{
						LSource.Unlock();
					}
				}
				finally
				{
					Unlock();
				}
			}
			else
				
				base.Assign(Source);
		}
		
		[System.ComponentModel.Browsable(false)]
		public uint Handle
		{
			get
			{
				return GetHandle();
			}
			set
			{
				SetHandle(value);
			}
		}
		
		[System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue(0)]
		public TColor Color
		{
			get
			{
				return GetColor();
			}
			set
			{
				SetColor(value);
			}
		}
		
		[System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue((short) TPenMode.pmCopy)]
		public TPenMode Mode
		{
			get
			{
				return FMode;
			}
			set
			{
				SetMode(value);
			}
		}
		
		[System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue((short) TPenStyle.psSolid)]
		public TPenStyle Style
		{
			get
			{
				return GetStyle();
			}
			set
			{
				SetStyle(value);
			}
		}
		
		[System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue(1)]
		public int Width
		{
			get
			{
				return GetWidth();
			}
			set
			{
				SetWidth(value);
			}
		}
		
		/// <summary>
		/// Class object for TPen. CreateInstance returns a default pen.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false), System.CLSCompliant(false)]
		public class PenClass : TGraphicsObject.GraphicsObjectClass
		{
			public PenClass()
			{
				FInstanceTypeHandle = typeof(TPen).TypeHandle;
				FClassParent = TGraphicsObject.GraphicsObjectClass.Prototype;
			}
			
			public override object CreateInstance()
			{
				return new TPen();
			}
			public  static TPen.PenClass Instance2 = new TPen.PenClass();
		}
	}
}
