using System;
using Borland.Delphi;

namespace Borland.Vcl
{
	/// <summary>
	/// The dock-manager calls a site makes beyond IDockManager, handed to the dock tree behind it.
	/// </summary>
	public static class DockManagerHelper
	{
		public static void InsertControl(this IDockManager Manager, TControl Control, TAlign InsertAt, TControl DropCtl)
		{
			TDockTree Tree = Manager as TDockTree;
			if (Tree != null)
				Tree.InsertControl(Control, InsertAt, DropCtl);
		}

		public static void RemoveControl(this IDockManager Manager, TControl Control)
		{
			TDockTree Tree = Manager as TDockTree;
			if (Tree != null)
				Tree.RemoveControl(Control);
		}

		public static void PositionDockRect(this IDockManager Manager, TControl Client, TControl DropCtl, TAlign DropAlign, ref TRect DockRect)
		{
			TDockTree Tree = Manager as TDockTree;
			if (Tree != null)
				Tree.PositionDockRect(Client, DropCtl, DropAlign, ref DockRect);
		}
	}
}
