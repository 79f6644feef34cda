using System;
using Borland.Delphi;

namespace Borland.Vcl
{
	/// <summary>
	/// Raised when a control is asked for something its state does not allow, such as a window
	/// without a parent.
	/// </summary>
	[TUnitName("Borland.Vcl.Controls")]
	public class EInvalidOperation : Exception
	{
		/// <summary>
		/// Picks the constructor overload of CreateFmt.
		/// </summary>
		public enum DefaultExceptionKind
		{
			__nb235c1e93c71e7796b98d39c
		}

		public EInvalidOperation(string Msg) : base(Msg)
		{
		}

		public static EInvalidOperation CreateFmt(DefaultExceptionKind Kind, string Msg, object[] Args)
		{
			return new EInvalidOperation(Borland.Vcl.Units.SysUtils.Format(Msg, Args));
		}
	}
}
