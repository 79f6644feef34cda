/*
 * Declares TIdSocketList as abstract and disposable. Its metaclass has one static Instance that
 * records the type handle, creates instances by reflection and offers a Select over read, write
 * and exception lists.
 */
namespace IdStack {
    [Borland.Delphi.TUnitNameAttribute("IdStack")]
    public abstract partial class TIdSocketList : System.IDisposable {
        [System.CLSCompliantAttribute(false)]
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        public class MetaTIdSocketList : Borland.Delphi.__na21253d601aa31a4612b438b {
            public static MetaTIdSocketList Instance;
            public MetaTIdSocketList() {
                FInstanceTypeHandle = typeof(TIdSocketList).TypeHandle;
            }
            static MetaTIdSocketList() {
                Instance = new TIdSocketList.MetaTIdSocketList();
                // TIdSocketList's static constructor is forced only after Instance has been
                // assigned.
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TIdSocketList).TypeHandle);
            }
            public virtual object __n44d8890f883820620ec58307() {
                return System.Activator.CreateInstance(typeof(TIdSocketList));
            }
            /// <summary>
            /// The default ATimeout of -2 marks "no timeout given". Overrides must keep that
            /// meaning.
            /// </summary>
            public virtual bool Select(TIdSocketList AReadList, TIdSocketList AWriteList, TIdSocketList AExceptList, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.DefaultParameterValue(-2)] int ATimeout) {
                // This base version returns false for any lists and any timeout.
                return false;
            }
        }
    }
}
