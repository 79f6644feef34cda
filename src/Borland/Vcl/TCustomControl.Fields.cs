/*
 * Declares the canvas field of TCustomControl and the shared instance of its factory class.
 */
using System;
using Borland.Delphi;

namespace Borland.Vcl
{
	public partial class TCustomControl
	{
		internal TCanvas FCanvas;

		public partial class CustomControlFactory
		{
			/// <summary>
			/// The TCustomControl metaclass.
			/// </summary>
			public static new CustomControlFactory Instance;
		}
	}
}
