/*
 * Dispose only suppresses finalization and releases nothing itself; overrides can add cleanup.
 */
namespace IdStack {
    public abstract partial class TIdSocketList {
        public virtual void Dispose() {
            System.GC.SuppressFinalize(this);
        }
    }
}
