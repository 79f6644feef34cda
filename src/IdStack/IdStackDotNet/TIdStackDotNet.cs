/*
 * Defines the concrete .NET stack class and its metaclass, whose factory override returns a new
 * stack by calling its constructor directly instead of by reflection.
 */
namespace IdStackDotNet {
    [Borland.Delphi.TUnitNameAttribute("IdStackDotNet")]
    public class TIdStackDotNet : IdStack.TIdStack {
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        [System.CLSCompliantAttribute(false)]
        public class MetaTIdStackDotNet : IdStack.TIdStack.MetaTIdStack {
            public static new MetaTIdStackDotNet Instance;
            public MetaTIdStackDotNet() {
                FInstanceTypeHandle = typeof(TIdStackDotNet).TypeHandle;
                // Reading MetaTIdStack.Instance here triggers the base metaclass's static
                // constructor, so the parent link is set before this metaclass is used.
                FClassParent = IdStack.TIdStack.MetaTIdStack.Instance;
            }
            static MetaTIdStackDotNet() {
                Instance = new TIdStackDotNet.MetaTIdStackDotNet();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TIdStackDotNet).TypeHandle);
            }
            public override object __n44d8890f883820620ec58307() {
                return new TIdStackDotNet();
            }
        }
    }
}
