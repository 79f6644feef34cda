/*
 * Forces the static constructors of the runtime and VCL unit classes listed below to run in a
 * fixed order, then calls this unit's own InitializeStatics. RunClassConstructor runs a type's
 * static constructor at most once, so a unit already set up by an earlier caller is not set up
 * again. Other units call InitializeStatics to make sure this whole chain has run before they use
 * this unit.
 */
using System.Runtime.CompilerServices;
using Borland.Delphi;
namespace BBAutoUpdate_DBAbgleich
{
    namespace Units
    {
        public sealed partial class BBAutoUpdate_DBAbgleich
        {
			static BBAutoUpdate_DBAbgleich()
			{
				// The order of these calls is the order in which the dependency units are set up,
				// so each unit listed can rely on the ones above it being ready.
				RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
				RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Windows).TypeHandle);
				RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Messages).TypeHandle);
				RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.SysUtils).TypeHandle);
				RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Variants).TypeHandle);
				RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Classes).TypeHandle);
				RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Graphics).TypeHandle);
				RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Controls).TypeHandle);
				RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Forms).TypeHandle);
				RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Dialogs).TypeHandle);
				RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Db).TypeHandle);
				RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.ADODB).TypeHandle);
				RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Registry).TypeHandle);
				RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.IniFiles).TypeHandle);
				BBAutoUpdate_DBAbgleich.InitializeStatics();
			}

			/// <summary>
			/// Public so other units can call it. Its body is empty, so a call only ensures that
			/// this type's static constructor, and with it every unit listed above, has run first.
			/// </summary>
			public static void InitializeStatics()
			{
			}
        }
    }

}
