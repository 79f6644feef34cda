namespace IdStreamVCLBase {
    public abstract partial class TIdStreamVCLBase {
        protected Borland.Vcl.TStream FVCLStream;
        protected bool FFreeStream;
        protected TIdStreamVCLBase(Borland.Vcl.TStream AStream, bool AFreeStream) {
            FVCLStream = AStream;
            FFreeStream = AFreeStream;
        }
        /// <summary>
        /// Frees the wrapped stream only when the wrapper was made with AFreeStream true.
        /// </summary>
        public virtual void Dispose() {
            if (FFreeStream && FVCLStream != null) {
                FVCLStream.Free();
            }
            FVCLStream = null;
        }
    }
}
