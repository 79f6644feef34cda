using System;
using Borland.Delphi;

namespace Borland.Vcl
{
	/// <summary>
	/// Raised when the system gives no window, device context or other resource.
	/// </summary>
	[TUnitName("Borland.Vcl.Controls")]
	public class EOutOfResources : OutOfMemoryException
	{
		public EOutOfResources(string Msg) : base(Msg)
		{
		}
	}
}
