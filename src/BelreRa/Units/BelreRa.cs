/*
 * Program entry. Its static constructor readies the System, SysUtils and Forms units and the
 * form's unit. RunApplication then initializes the VCL application, creates the main form and runs
 * the application.
 */
using System;
using System.Runtime.CompilerServices;
using Borland.Delphi;
namespace BelreRa
{
    namespace Units
    {
        public sealed class BelreRa
        {
			static BelreRa()
			{
				RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
				RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.SysUtils).TypeHandle);
				RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Forms).TypeHandle);
				BBAutoUpdate_DBAbgleich.Units.BBAutoUpdate_DBAbgleich.InitializeStatics();
			}

			/// <summary>
			/// Runs the calling thread in a single-threaded COM apartment, which Windows UI code
			/// expects.
			/// </summary>
			[STAThread]
			public static void RunApplication()
			{
				Borland.Vcl.Units.Forms.Application.Initialize();
				// CreateForm takes the form slot by ref, so the field is copied into an object
				// local and the result is cast back afterwards. "as" yields null if that result is
				// not a TFDBAbgleich.
				object form = BBAutoUpdate_DBAbgleich.Units.BBAutoUpdate_DBAbgleich.FDBAbgleich;
				Borland.Vcl.Units.Forms.Application.CreateForm(BBAutoUpdate_DBAbgleich.TFDBAbgleich.FormFactory.Instance, ref form);
				BBAutoUpdate_DBAbgleich.Units.BBAutoUpdate_DBAbgleich.FDBAbgleich = form as BBAutoUpdate_DBAbgleich.TFDBAbgleich;
				Borland.Vcl.Units.Forms.Application.Run();
			}
        }
    }

}
