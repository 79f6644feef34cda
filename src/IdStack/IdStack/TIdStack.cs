/*
 * Gives the abstract stack base class a metaclass whose static Instance holds the type handle but
 * sets no parent link; its virtual factory creates the type by reflection and is overridden by
 * subclasses such as the .NET stack's metaclass.
 */
namespace IdStack {
    [Borland.Delphi.TUnitNameAttribute("IdStack")]
    public abstract class TIdStack {
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        [System.CLSCompliantAttribute(false)]
        public class MetaTIdStack : Borland.Delphi.__na21253d601aa31a4612b438b {
            public static MetaTIdStack Instance;
            public MetaTIdStack() {
                FInstanceTypeHandle = typeof(TIdStack).TypeHandle;
            }
            static MetaTIdStack() {
                Instance = new TIdStack.MetaTIdStack();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TIdStack).TypeHandle);
            }
            public virtual object __n44d8890f883820620ec58307() {
                return System.Activator.CreateInstance(typeof(TIdStack));
            }
        }
    }
}
