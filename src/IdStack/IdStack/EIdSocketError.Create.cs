/*
 * Gives EIdSocketError its constructors and the read-only LastError and Kind. Only the
 * three-argument constructor sets those two, so the other constructors leave LastError at 0 and
 * Kind at its type's default.
 */
namespace IdStack {
    public partial class EIdSocketError {
        private readonly int FLastError;
        private readonly ao FKind;
        public EIdSocketError(int AErr, string AMsg, ao AKind) : base(AMsg) {
            FLastError = AErr;
            FKind = AKind;
        }
        public EIdSocketError(string AMsg) : base(AMsg) {
        }
        public EIdSocketError() {
        }
        public EIdSocketError(string message, System.Exception innerException) : base(message, innerException) {
        }
        /// <summary>The socket error code the error was made with.</summary>
        public int LastError {
            get { return FLastError; }
        }
        public ao Kind {
            get { return FKind; }
        }
    }
}
