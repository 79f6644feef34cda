using System;
using Borland.Delphi;

namespace Borland.Vcl
{
	/// <summary>
	/// Enumeration state of TWinControl.DestroyHandle: destroys the native windows still left
	/// directly under FParent.
	/// </summary>
	internal sealed class ChildWindowDestroyer
	{
		[HWND]
		internal uint FParent;

		internal bool DestroyChildWindow([HWND] uint Window, int Data)
		{
			if (Borland.Vcl.Units.Windows.GetParent(Window) == FParent)
				Borland.Vcl.Units.Windows.DestroyWindow(Window);
			return true;
		}
	}
}
