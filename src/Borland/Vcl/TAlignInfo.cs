using System.Runtime.InteropServices;

namespace Borland.Vcl
{
	/// <summary>
	/// Handed to OnAlignPosition: the ordered list of one alignment pass and the place of the
	/// control being positioned in it.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	public struct TAlignInfo
	{
		public TList AlignList;
		public int ControlIndex;
		public TAlign Align;
	}
}
