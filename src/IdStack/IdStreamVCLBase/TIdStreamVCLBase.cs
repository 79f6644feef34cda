/*
 * Declares the abstract, disposable stream level below TIdStreamRandomAccess, and its metaclass.
 * The metaclass links to MetaTIdStreamRandomAccess and adds a factory overload taking a
 * Borland.Vcl.TStream and a free flag.
 */
namespace IdStreamVCLBase {
    [Borland.Delphi.TUnitNameAttribute("IdStreamVCLBase")]
    public abstract partial class TIdStreamVCLBase : IdStreamRandomAccess.TIdStreamRandomAccess, System.IDisposable {
        [System.CLSCompliantAttribute(false)]
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        public class MetaTIdStreamVCLBase : IdStreamRandomAccess.TIdStreamRandomAccess.MetaTIdStreamRandomAccess {
            /// <summary>
            /// This hides the parent's Instance. The parameterless factory from
            /// MetaTIdStreamRandomAccess is still inherited next to the new two-argument overload.
            /// </summary>
            public static new MetaTIdStreamVCLBase Instance;
            public MetaTIdStreamVCLBase() {
                FInstanceTypeHandle = typeof(TIdStreamVCLBase).TypeHandle;
                // Reading the parent's Instance runs MetaTIdStreamRandomAccess's static
                // constructor if needed, which in turn sets up MetaTIdStream, so the whole parent
                // chain exists before this metaclass finishes.
                FClassParent = IdStreamRandomAccess.TIdStreamRandomAccess.MetaTIdStreamRandomAccess.Instance;
            }
            static MetaTIdStreamVCLBase() {
                Instance = new TIdStreamVCLBase.MetaTIdStreamVCLBase();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TIdStreamVCLBase).TypeHandle);
            }
            /// <summary>
            /// This creates an instance by reflection with AStream and AFreeStream as constructor
            /// arguments. Both derived metaclasses override it with direct constructor calls.
            /// </summary>
            public virtual object __n44d8890f883820620ec58307(Borland.Vcl.TStream AStream, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool AFreeStream) {
                return System.Activator.CreateInstance(typeof(TIdStreamVCLBase), AStream, AFreeStream);
            }
        }
    }
}
