using System;
using System.Collections.Generic;
using Borland.Delphi;

namespace Borland.Vcl
{
	/// <summary>
	/// Holds a control's window handle and the object instance that routes the window's messages
	/// to the control. Device-context holders register here to learn when the handle goes away.
	/// </summary>
	[TUnitName("Borland.Vcl.Controls")]
	public class THwndWrapper
	{
		internal uint FHandle;
		internal TFNWndProc FObjInstance;
		private List<TFinalizeHWNDNotify> FNotifies;

		[HWND]
		public uint Handle
		{
			get { return FHandle; }
			set
			{
				// A handle that is replaced or cleared is reported to the registered holders first.
				if (FHandle != value)
				{
					uint Old = FHandle;
					FHandle = value;
					if (Old != 0)
						NotifyFinalize(Old);
				}
			}
		}

		public void RegisterFinalizeNotify(TFinalizeHWNDNotify Notify)
		{
			if (FNotifies == null)
				FNotifies = new List<TFinalizeHWNDNotify>();
			if (!FNotifies.Contains(Notify))
				FNotifies.Add(Notify);
		}

		private void NotifyFinalize(uint AHandle)
		{
			if (FNotifies == null)
				return;
			TFinalizeHWNDNotify[] List = FNotifies.ToArray();
			FNotifies.Clear();
			foreach (TFinalizeHWNDNotify Notify in List)
				Notify(AHandle);
		}

		/// <summary>
		/// A wrapper collected while still holding a handle tells its holders too; a failure there
		/// must not end the process from the finalizer thread.
		/// </summary>
		~THwndWrapper()
		{
			try
			{
				if (FHandle != 0)
					NotifyFinalize(FHandle);
			}
			catch (Exception)
			{
			}
		}
	}
}
