/*
 * Two empty structs whose static constructors each run another type's static constructor first.
 */
namespace Borland.Vcl
{
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [StructLayout(LayoutKind.Auto)]
  public struct TPopupForm
  {
    static TPopupForm()
    {
      // RunClassConstructor does nothing if that constructor already ran.
      RuntimeHelpers.RunClassConstructor(typeof(Units.Forms).TypeHandle);
    }
  }

  [StructLayout(LayoutKind.Auto)]
  public struct THintInfo
  {
    static THintInfo()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Units.Controls).TypeHandle);
    }
  }
}
