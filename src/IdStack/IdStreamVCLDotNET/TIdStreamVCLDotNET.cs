/*
 * Declares the concrete stream class at the end of the chain TIdStream, TIdStreamRandomAccess,
 * TIdStreamVCLBase. Its metaclass links to MetaTIdStreamVCLBase and builds instances by a direct
 * constructor call.
 */
namespace IdStreamVCLDotNET {
    [Borland.Delphi.TUnitNameAttribute("IdStreamVCLDotNET")]
    public partial class TIdStreamVCLDotNET : IdStreamVCLBase.TIdStreamVCLBase {
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        [System.CLSCompliantAttribute(false)]
        public class MetaTIdStreamVCLDotNET : IdStreamVCLBase.TIdStreamVCLBase.MetaTIdStreamVCLBase {
            public static new MetaTIdStreamVCLDotNET Instance;
            public MetaTIdStreamVCLDotNET() {
                FInstanceTypeHandle = typeof(TIdStreamVCLDotNET).TypeHandle;
                // Reading this Instance ensures that MetaTIdStreamVCLBase, and through it every
                // higher metaclass, has been set up first.
                FClassParent = IdStreamVCLBase.TIdStreamVCLBase.MetaTIdStreamVCLBase.Instance;
            }
            static MetaTIdStreamVCLDotNET() {
                // Instance is assigned before TIdStreamVCLDotNET's class constructor is forced to
                // run.
                Instance = new TIdStreamVCLDotNET.MetaTIdStreamVCLDotNET();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TIdStreamVCLDotNET).TypeHandle);
            }
            /// <summary>
            /// AStream and AFreeStream are passed straight to the TIdStreamVCLDotNET constructor.
            /// AFreeStream defaults to false.
            /// </summary>
            public override object __n44d8890f883820620ec58307(Borland.Vcl.TStream AStream, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool AFreeStream) {
                return new TIdStreamVCLDotNET(AStream, AFreeStream);
            }
        }
    }
}
