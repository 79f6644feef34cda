/*
 * Declares the abstract root of the stream classes and its metaclass. The metaclass's static
 * Instance is the parent that MetaTIdStreamRandomAccess links to.
 */
namespace IdStream {
    [Borland.Delphi.TUnitNameAttribute("IdStream")]
    public abstract class TIdStream {
        [System.CLSCompliantAttribute(false)]
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        public class MetaTIdStream : Borland.Delphi.__na21253d601aa31a4612b438b {
            public static MetaTIdStream Instance;
            public MetaTIdStream() {
                // Derived metaclass constructors run this first, then overwrite the handle with
                // their own type's handle.
                FInstanceTypeHandle = typeof(TIdStream).TypeHandle;
            }
            static MetaTIdStream() {
                // The singleton is created before TIdStream's static constructor is forced,
                // matching every other metaclass here.
                Instance = new TIdStream.MetaTIdStream();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TIdStream).TypeHandle);
            }
            public virtual object __n44d8890f883820620ec58307() {
                return System.Activator.CreateInstance(typeof(TIdStream));
            }
        }
    }
}
