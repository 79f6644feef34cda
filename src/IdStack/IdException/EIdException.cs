/*
 * Defines EIdException with the three usual constructors, and its nested class c, which records
 * EIdException's type handle and builds instances through overloads that match those constructors
 * one for one.
 */
namespace IdException {
    /// <summary>
    /// Base of the library's exception family. Its metaclass c, reached through c.bg, is the
    /// parent that every error metaclass links to.
    /// </summary>
    [Borland.Delphi.TUnitNameAttribute("IdException")]
    public class EIdException : System.Exception {
        public EIdException() {
        }
        public EIdException(string AMsg) : base(AMsg) {
        }
        public EIdException(string message, System.Exception innerException) : base(message, innerException) {
        }
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        [System.CLSCompliantAttribute(false)]
        public class c : Borland.Delphi.__na21253d601aa31a4612b438b {
            /// <summary>
            /// The static constructor below sets this once, so bg is already assigned whenever c is
            /// first used.
            /// </summary>
            public static c bg;
            public c() {
                FInstanceTypeHandle = typeof(EIdException).TypeHandle;
            }
            static c() {
                bg = new EIdException.c();
                // Forces EIdException's own static constructor to run, after bg exists.
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(EIdException).TypeHandle);
            }
            public virtual object __n44d8890f883820620ec58307(string AMsg) {
                return new EIdException(AMsg);
            }
            public virtual object __n44d8890f883820620ec58307() {
                return new EIdException();
            }
            public virtual object __n44d8890f883820620ec58307(string message, System.Exception innerException) {
                return new EIdException(message, innerException);
            }
        }
    }
}
