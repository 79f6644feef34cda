/*
 * Adds the random-access level of the stream chain. The abstract class derives from TIdStream, and
 * its metaclass derives from MetaTIdStream, recording its own type handle and its parent.
 */
namespace IdStreamRandomAccess {
    [Borland.Delphi.TUnitNameAttribute("IdStreamRandomAccess")]
    public abstract class TIdStreamRandomAccess : IdStream.TIdStream {
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        [System.CLSCompliantAttribute(false)]
        public class MetaTIdStreamRandomAccess : IdStream.TIdStream.MetaTIdStream {
            /// <summary>
            /// new hides MetaTIdStream.Instance, so each level keeps its own singleton under the
            /// same name.
            /// </summary>
            public static new MetaTIdStreamRandomAccess Instance;
            public MetaTIdStreamRandomAccess() {
                FInstanceTypeHandle = typeof(TIdStreamRandomAccess).TypeHandle;
                // Reading the parent's Instance here forces TIdStream's metaclass to be set up
                // first, which keeps the parent chain complete.
                FClassParent = IdStream.TIdStream.MetaTIdStream.Instance;
            }
            static MetaTIdStreamRandomAccess() {
                Instance = new TIdStreamRandomAccess.MetaTIdStreamRandomAccess();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TIdStreamRandomAccess).TypeHandle);
            }
            /// <summary>
            /// Because this overrides the parameterless factory, a call made through a
            /// MetaTIdStream reference to this Instance builds a TIdStreamRandomAccess.
            /// </summary>
            public override object __n44d8890f883820620ec58307() {
                return System.Activator.CreateInstance(typeof(TIdStreamRandomAccess));
            }
        }
    }
}
