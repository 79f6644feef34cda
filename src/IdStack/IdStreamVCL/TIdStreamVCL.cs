/*
 * Provides the metaclass for the VCL stream wrapper class, chained under the metaclass of its
 * TIdStreamVCLDotNET parent. Its factory builds a wrapper around a given TStream.
 */
namespace IdStreamVCL {
    [Borland.Delphi.TUnitNameAttribute("IdStreamVCL")]
    public partial class TIdStreamVCL : IdStreamVCLDotNET.TIdStreamVCLDotNET {
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        [System.CLSCompliantAttribute(false)]
        public class MetaTIdStreamVCL : IdStreamVCLDotNET.TIdStreamVCLDotNET.MetaTIdStreamVCLDotNET {
            public static new MetaTIdStreamVCL Instance;
            public MetaTIdStreamVCL() {
                FInstanceTypeHandle = typeof(TIdStreamVCL).TypeHandle;
                FClassParent = IdStreamVCLDotNET.TIdStreamVCLDotNET.MetaTIdStreamVCLDotNET.Instance;
            }
            static MetaTIdStreamVCL() {
                Instance = new TIdStreamVCL.MetaTIdStreamVCL();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TIdStreamVCL).TypeHandle);
            }
            /// <summary>
            /// Passes AStream and AFreeStream straight to the constructor; AFreeStream is false
            /// when the caller omits it.
            /// </summary>
            public override object __n44d8890f883820620ec58307(Borland.Vcl.TStream AStream, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool AFreeStream) {
                return new TIdStreamVCL(AStream, AFreeStream);
            }
        }
    }
}
