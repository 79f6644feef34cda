/*
 * Supplies the metaclass for the socket error exception, which derives from EIdException. Its
 * single static Instance records the exception type and links it to a parent metaclass. Its
 * factory methods let code that holds only the metaclass build the exception from an error code,
 * message and kind, from a message, from nothing, or from a message with an inner exception.
 */
namespace IdStack {
    [Borland.Delphi.TUnitNameAttribute("IdStack")]
    public partial class EIdSocketError : IdException.EIdException {
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        [System.CLSCompliantAttribute(false)]
        public class MetaEIdSocketError : IdException.EIdException.c {
            public static MetaEIdSocketError Instance;
            public MetaEIdSocketError() {
                FInstanceTypeHandle = typeof(EIdSocketError).TypeHandle;
                FClassParent = IdException.EIdException.c.bg;
            }
            static MetaEIdSocketError() {
                Instance = new EIdSocketError.MetaEIdSocketError();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(EIdSocketError).TypeHandle);
            }
            /// <summary>
            /// Forwards all three arguments unchanged to the matching constructor; when AKind is
            /// omitted it takes the default value of its type.
            /// </summary>
            public virtual object CreateError([System.Runtime.InteropServices.In] int AErr, [System.Runtime.InteropServices.In] string AMsg, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.DefaultParameterValue(default(ao))] ao AKind) {
                return new EIdSocketError(AErr, AMsg, AKind);
            }
            public override object __n44d8890f883820620ec58307(string AMsg) {
                return new EIdSocketError(AMsg);
            }
            public override object __n44d8890f883820620ec58307() {
                return new EIdSocketError();
            }
            public override object __n44d8890f883820620ec58307(string message, System.Exception innerException) {
                return new EIdSocketError(message, innerException);
            }
        }
    }
}
