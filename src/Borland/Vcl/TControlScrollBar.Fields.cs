using Borland.Delphi;
using System;

namespace Borland.Vcl
{
    public partial class TControlScrollBar
    {
        public partial class ControlScrollBarClass
        {
            public static TControlScrollBar.ControlScrollBarClass ny;
        }

        internal TScrollingWinControl FControl;
        internal TScrollBarKind FKind;
        internal TScrollBarInc FIncrement;
        internal TScrollBarInc FPageIncrement;
        internal int FPosition;
        internal int FRange;
        internal int FCalcRange;
        internal ushort FMargin;
        internal bool FVisible;
        internal bool FTracking;
        internal bool FScaled;
        internal bool FSmooth;
        internal int FDelay;
        internal int FButtonSize;
        internal TColor FColor;
        internal bool FParentColor;
        internal int FSize;
        internal TScrollBarStyle FStyle;
        internal int FThumbSize;
        internal byte FPageDiv;
        internal byte FLineDiv;
        internal bool FUpdateNeeded;

        /// <summary>
        /// System metric of a bar's arrow button length, by TScrollBarKind: SM_CXHSCROLL for the
        /// horizontal bar, SM_CYVSCROLL for the vertical one.
        /// </summary>
        private static class ab
        {
            internal static readonly int[] SysConsts = { 21, 20 };
        }

        /// <summary>
        /// System metric of a bar's thickness, by TScrollBarKind: SM_CYHSCROLL for the horizontal
        /// bar, SM_CXVSCROLL for the vertical one.
        /// </summary>
        private static class ac
        {
            internal static readonly int[] SysConsts = { 3, 2 };
        }
    }
}
