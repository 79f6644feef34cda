using System;
using Borland.Delphi;

namespace Borland.Vcl
{
	/// <summary>
	/// Marks a string that is a control's caption.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class TCaptionAttribute : Attribute
	{
	}

	/// <summary>
	/// Marks a string that names an input-method editor.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class TImeNameAttribute : Attribute
	{
	}

	public enum TBiDiMode : byte
	{
		bdLeftToRight,
		bdRightToLeft,
		bdRightToLeftNoAlign,
		bdRightToLeftReadingOnly
	}

	/// <summary>
	/// Subrange of screen cursor ids; the named ones are the cr* constants of the Controls unit.
	/// </summary>
	[TSubrange()]
	[TInt32SubrangeAttribute(-32768, 32767, typeof(short))]
	public enum TCursor : short
	{
		MinValue = -32768,
		MaxValue = 32767
	}

	/// <summary>
	/// True puts C1 before C2 in the alignment order.
	/// </summary>
	public delegate bool TAlignInsertBeforeEvent(TWinControl Sender, TControl C1, TControl C2);
	public delegate void TAlignPositionEvent(TWinControl Sender, TControl Control, ref int NewLeft, ref int NewTop, ref int NewWidth, ref int NewHeight, ref TRect AlignRect, TAlignInfo AlignInfo);
	public delegate void TDockDropEvent(object Sender, TDragDockObject Source, int X, int Y);
	public delegate void TDockOverEvent(object Sender, TDragDockObject Source, int X, int Y, TDragState State, ref bool Accept);
	public delegate void TGetSiteInfoEvent(object Sender, TControl DockClient, ref TRect InfluenceRect, TPoint MousePos, ref bool CanDock);
	/// <summary>
	/// Allow is read back; false keeps the client docked.
	/// </summary>
	public delegate void TUnDockEvent(object Sender, TControl Client, TWinControl NewTarget, ref bool Allow);
}
