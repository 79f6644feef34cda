/*
 * Gives EIdEndOfStream the three usual exception constructors, each passing its arguments straight
 * to the base class.
 */
namespace IdStreamVCLBase {
    public partial class EIdEndOfStream {
        public EIdEndOfStream() {
        }
        public EIdEndOfStream(string AMsg) : base(AMsg) {
        }
        public EIdEndOfStream(string message, System.Exception innerException) : base(message, innerException) {
        }
    }
}
