/*
 * Gives the abstract stream base, which derives from the VCL TStream, a metaclass: a nested class
 * whose one static Instance records the stream type's handle and its parent metaclass, and whose
 * factory override builds the type through System.Activator.CreateInstance.
 */
namespace IdGlobal {
    [Borland.Delphi.TUnitNameAttribute("IdGlobal")]
    public abstract class TIdBaseStream : Borland.Vcl.TStream {
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        [System.CLSCompliantAttribute(false)]
        public class MetaTIdBaseStream : Borland.Vcl.TStream.__n1c0dd6dac780f440f92f6aac {
            public static MetaTIdBaseStream Instance;
            public MetaTIdBaseStream() {
                FInstanceTypeHandle = typeof(TIdBaseStream).TypeHandle;
                FClassParent = Borland.Vcl.TStream.__n1c0dd6dac780f440f92f6aac.__nb235c1e93c71e7796b98d39c;
            }
            static MetaTIdBaseStream() {
                Instance = new TIdBaseStream.MetaTIdBaseStream();
                // Instance is assigned before the outer class's static constructor is forced to
                // run, so that constructor can already reach the metaclass.
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TIdBaseStream).TypeHandle);
            }
            public override object __n44d8890f883820620ec58307() {
                return System.Activator.CreateInstance(typeof(TIdBaseStream));
            }
        }
    }
}
