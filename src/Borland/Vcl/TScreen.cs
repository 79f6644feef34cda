/*
 * Tracks the application's forms, the active form and control, and the screen cursor, using a
 * table that maps cursor ids to cursor handles. Forms enter through AddForm and leave through
 * RemoveForm. Removing the active form also clears the active control. Setting Cursor looks the
 * handle up through get_Cursors and shows it at once. Screen size comes from system metrics, and
 * pixels per inch is fixed.
 */
using Borland.Delphi;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Borland.Vcl.Units;

namespace Borland.Vcl
{
    /// <summary>
    /// The screen: its forms, the active form and control, the cursor shown over the application
    /// and the keyboard/IME defaults.
    /// </summary>
    [TUnitName("Borland.Vcl.Forms")]
    public class TScreen : Component
    {
        /// <summary>
        /// Holds each form once, because AddForm skips one that is already listed.
        /// </summary>
        internal readonly List<TCustomForm> FCustomForms = new List<TCustomForm>();
        internal TCustomForm FActiveCustomForm;
        internal TWinControl FActiveControl;
        internal TCursor FCursor;
        /// <summary>
        /// Maps a cursor id to a cursor handle; get_Cursors falls back to FDefaultCursor for any id
        /// that is not in the table.
        /// </summary>
        internal readonly Dictionary<short, uint> FCursors = new Dictionary<short, uint>();
        internal uint FDefaultCursor;
        internal string FDefaultIme = "";
        [HKL] internal uint FDefaultKbLayout;
        internal TStrings FImes;

        /// <summary>
        /// The default cursor is the system arrow (IDC_ARROW); crArrow maps to it too. The IME
        /// list of this machine is empty.
        /// </summary>
        public TScreen(Component AOwner)
        {
            this.FCursor = Borland.Vcl.Units.Controls.crDefault;
            this.FDefaultCursor = Windows.LoadCursor(0, 32512);
            this.FCursors[(short)Borland.Vcl.Units.Controls.crArrow] = this.FDefaultCursor;
            // GetKeyboardLayout with 0 returns the layout of the calling thread.
            this.FDefaultKbLayout = Windows.GetKeyboardLayout(0);
            this.FImes = new TStringList();
        }

        internal void AddForm(TCustomForm AForm)
        {
            if (!this.FCustomForms.Contains(AForm))
                this.FCustomForms.Add(AForm);
        }

        internal void RemoveForm(TCustomForm AForm)
        {
            this.FCustomForms.Remove(AForm);
            // The active control lives on the active form, so both are cleared together when that
            // form goes away.
            if (object.Equals(this.FActiveCustomForm, AForm))
            {
                this.FActiveCustomForm = null;
                this.FActiveControl = null;
            }
        }

        public uint get_Cursors(short Index)
        {
            uint Result;
            // crDefault always yields the default cursor, even if the table has an entry for it,
            // and ids missing from the table fall back to it as well. For example, crArrow returns
            // the arrow handle that the constructor stored.
            if (Index == (short)Borland.Vcl.Units.Controls.crDefault || !this.FCursors.TryGetValue(Index, out Result))
                Result = this.FDefaultCursor;
            return Result;
        }

        /// <summary>
        /// A cursor other than crDefault overrides every control's cursor; it is shown at once.
        /// </summary>
        public TCursor Cursor
        {
            get
            {
                return this.FCursor;
            }

            set
            {
                // Assigning the current value does nothing, so SetCursor is not called again for
                // the same cursor.
                if (value != this.FCursor)
                {
                    this.FCursor = value;
                    Windows.SetCursor(this.get_Cursors((short)value));
                }
            }
        }

        public int FormCount
        {
            get
            {
                // Counts only TForm instances, whereas CustomFormCount counts every registered
                // TCustomForm.
                int Result = 0;
                foreach (TCustomForm F in this.FCustomForms)
                    if (F is TForm)
                        Result++;
                return Result;
            }
        }

        public int CustomFormCount
        {
            get { return this.FCustomForms.Count; }
        }

        public TCustomForm ActiveCustomForm
        {
            get { return this.FActiveCustomForm; }
        }

        public TForm ActiveForm
        {
            // Null when the active custom form is not a TForm.
            get { return this.FActiveCustomForm as TForm; }
        }

        public TWinControl ActiveControl
        {
            get { return this.FActiveControl; }
        }

        public string DefaultIme
        {
            get { return this.FDefaultIme; }
        }

        public uint DefaultKbLayout
        {
            [return: HKL]
            get { return this.FDefaultKbLayout; }
        }

        public TStrings Imes
        {
            get { return this.FImes; }
        }

        public int PixelsPerInch
        {
            // Fixed at 96, whatever the display reports.
            get { return 96; }
        }

        public int Width
        {
            // GetSystemMetrics indexes 0 and 1 are the primary screen's width and height in
            // pixels.
            get { return MultiMon.GetSystemMetrics(0); }
        }

        public int Height
        {
            get { return MultiMon.GetSystemMetrics(1); }
        }

        static TScreen()
        {
            // Makes sure the Forms unit class is initialized before TScreen is used.
            RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Forms).TypeHandle);
        }
    }
}
