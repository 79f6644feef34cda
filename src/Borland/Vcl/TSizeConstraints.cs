/*
 * Stores a control's minimum and maximum width and height. All four setters go through
 * SetConstraints, which keeps each minimum at or below its nonzero maximum before firing Change.
 * Assign copies all four values with no such adjustment and fires Change once. OnChange holds a
 * single handler, and adding one replaces the previous one.
 */
using Borland.Delphi;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Borland.Vcl
{
    /// <summary>
    /// Size limits of a control; zero is no limit. Setting a minimum above the maximum raises the
    /// maximum (and the other way round), and every change fires OnChange.
    /// </summary>
    [TUnitName("Borland.Vcl.Controls")]
    public class TSizeConstraints : MarshalByRefObject
    {
        internal TControl FControl;
        internal TConstraintSize FMaxHeight;
        internal TConstraintSize FMaxWidth;
        internal TConstraintSize FMinHeight;
        internal TConstraintSize FMinWidth;
        internal TNotifyEvent FOnChange;

        public TSizeConstraints(TControl Control)
        {
            FControl = Control;
        }

        internal void SetConstraints(int Index, TConstraintSize Value)
        {
            // Index 0 is MaxHeight, 1 is MaxWidth, 2 is MinHeight, and any other value is
            // MinWidth.
            switch (Index)
            {
                case 0:
                    // An unchanged value returns early, so OnChange does not fire.
                    if (Value == FMaxHeight) return;
                    FMaxHeight = Value;
                    // Example: with MinHeight 200, setting MaxHeight to 150 also lowers MinHeight
                    // to 150. Setting MaxHeight to 0 leaves MinHeight as it is.
                    if ((uint)Value > 0u && (uint)Value < (uint)FMinHeight) FMinHeight = Value;
                    break;
                case 1:
                    if (Value == FMaxWidth) return;
                    FMaxWidth = Value;
                    if ((uint)Value > 0u && (uint)Value < (uint)FMinWidth) FMinWidth = Value;
                    break;
                case 2:
                    if (Value == FMinHeight) return;
                    FMinHeight = Value;
                    // Example: with MaxHeight 100, setting MinHeight to 120 raises MaxHeight to
                    // 120, while a MaxHeight of 0 stays 0.
                    if ((uint)FMaxHeight > 0u && (uint)Value > (uint)FMaxHeight) FMaxHeight = Value;
                    break;
                default:
                    if (Value == FMinWidth) return;
                    FMinWidth = Value;
                    if ((uint)FMaxWidth > 0u && (uint)Value > (uint)FMaxWidth) FMaxWidth = Value;
                    break;
            }
            Change();
        }

        protected internal virtual void Change()
        {
            if (FOnChange != null)
                FOnChange.Invoke(this);
        }

        public virtual void Assign(MarshalByRefObject Source)
        {
            TSizeConstraints S = Source as TSizeConstraints;
            if (S == null)
                return;
            // Values are copied without the min/max adjustment, and Change fires even when nothing
            // differs.
            FMinHeight = S.FMinHeight;
            FMaxHeight = S.FMaxHeight;
            FMinWidth = S.FMinWidth;
            FMaxWidth = S.FMaxWidth;
            Change();
        }

        public TControl Control
        {
            get { return FControl; }
        }

        public TConstraintSize MaxHeight
        {
            get { return FMaxHeight; }
            set { SetConstraints(0, value); }
        }

        public TConstraintSize MaxWidth
        {
            get { return FMaxWidth; }
            set { SetConstraints(1, value); }
        }

        public TConstraintSize MinHeight
        {
            get { return FMinHeight; }
            set { SetConstraints(2, value); }
        }

        public TConstraintSize MinWidth
        {
            get { return FMinWidth; }
            set { SetConstraints(3, value); }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TNotifyEvent get_OnChange()
        {
            return FOnChange;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnChange(TNotifyEvent Value)
        {
            FOnChange = Value;
        }

        public event TNotifyEvent OnChange
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnChange(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { if ((object)get_OnChange() == (object)value) set_OnChange(null); }
        }
    }
}
