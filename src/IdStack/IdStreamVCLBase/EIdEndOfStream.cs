/*
 * Supplies the metaclass for the end-of-stream exception, which derives from EIdException. Its
 * single static Instance records the exception type and links it to a parent metaclass. The three
 * factory overrides let code that holds only the metaclass create the exception with no arguments,
 * with a message, or with a message plus an inner exception. Each maps to the constructor with the
 * same parameters.
 */
namespace IdStreamVCLBase {
    [Borland.Delphi.TUnitNameAttribute("IdStreamVCLBase")]
    public partial class EIdEndOfStream : IdException.EIdException {
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        [System.CLSCompliantAttribute(false)]
        public class MetaEIdEndOfStream : IdException.EIdException.c {
            public static MetaEIdEndOfStream Instance;
            public MetaEIdEndOfStream() {
                FInstanceTypeHandle = typeof(EIdEndOfStream).TypeHandle;
                FClassParent = IdException.EIdException.c.bg;
            }
            static MetaEIdEndOfStream() {
                Instance = new EIdEndOfStream.MetaEIdEndOfStream();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(EIdEndOfStream).TypeHandle);
            }
            public override object __n44d8890f883820620ec58307(string AMsg) {
                return new EIdEndOfStream(AMsg);
            }
            public override object __n44d8890f883820620ec58307() {
                return new EIdEndOfStream();
            }
            public override object __n44d8890f883820620ec58307(string message, System.Exception innerException) {
                return new EIdEndOfStream(message, innerException);
            }
        }
    }
}
