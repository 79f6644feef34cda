using Borland.Delphi;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Vcl.Units;

namespace Borland.Vcl
{
    /// <summary>
    /// The application: creates the forms, runs the message loop until terminated, and reports
    /// exceptions that escape an event handler.
    /// </summary>
    [TUnitName("Borland.Vcl.Forms")]
    public class TApplication : Component
    {
        internal TCustomForm FMainForm;
        internal bool FTerminated;
        internal bool FRunning;
        [HWND] internal uint FHandle;
        internal string FBiDiKeyboard = "";
        internal string FNonBiDiKeyboard = "";
        internal TExceptionEvent FOnException;
        internal THelpEvent FOnHelp;

        /// <summary>
        /// The application's hidden window is made at once: forms and unparented frames are owned
        /// by it.
        /// </summary>
        public TApplication(Component AOwner)
        {
            this.HandleNeeded();
        }

        /// <summary>
        /// Prepares the application before forms are created; its window already exists.
        /// </summary>
        public void Initialize()
        {
            this.HandleNeeded();
        }

        internal void HandleNeeded()
        {
            if (this.FHandle == 0)
            {
                this.FHandle = Windows.CreateWindowEx(0u, "STATIC", "", 0u, 0, 0, 0, 0, 0u, 0u, WinUtils.HInstance(), IntPtr.Zero);
            }
        }

        /// <summary>
        /// Creates a form through its class factory with the application as owner and stores it in
        /// Reference. The first form created becomes the main form.
        /// </summary>
        public void CreateForm(ClassFactoryBase InstanceClass, ref object Reference)
        {
            object Instance = ((TControl.ControlClassBase)InstanceClass).CreateInstance(this);
            Reference = Instance;
            TCustomForm Form = Instance as TCustomForm;
            if (this.FMainForm == null && Form != null)
            {
                Form.HandleNeeded();
                this.FMainForm = Form;
            }
        }

        /// <summary>
        /// Shows the main form, which activates it, then handles messages until Terminate's quit
        /// message arrives. An exception escaping a message goes to HandleException and the loop
        /// goes on.
        /// </summary>
        public void Run()
        {
            this.FRunning = true;
            try
            {
                if (this.FMainForm != null)
                    this.FMainForm.Visible = true;
                while (!this.FTerminated)
                {
                    try
                    {
                        this.HandleMessage();
                    }
                    catch (Exception Ex)
                    {
                        Borland.Delphi.Units.System.__n27183e02080b4dd4d85181a9 = Ex;
                        this.HandleException(this);
                        Borland.Delphi.Units.System.__n27183e02080b4dd4d85181a9 = null;
                    }
                }
            }
            finally
            {
                this.FRunning = false;
            }
        }

        /// <summary>
        /// Ends the message loop: posts the quit message that Run stops at.
        /// </summary>
        public void Terminate()
        {
            Windows.PostQuitMessage(0);
        }

        /// <summary>
        /// Waits for one message and dispatches it; the quit message sets Terminated.
        /// </summary>
        public void HandleMessage()
        {
            tagMSG Msg;
            if (Windows.GetMessage(out Msg, 0u, 0u, 0u) == (LongBool)0)
                this.FTerminated = true;
            else
                this.DispatchOne(ref Msg);
        }

        /// <summary>
        /// Handles every message that is already queued, without waiting.
        /// </summary>
        public void ProcessMessages()
        {
            tagMSG Msg;
            while (!this.FTerminated && Windows.PeekMessage(out Msg, 0u, 0u, 0u, 1u) != (LongBool)0)
            {
                if (Msg.message == Messages.WM_QUIT)
                    this.FTerminated = true;
                else
                    this.DispatchOne(ref Msg);
            }
        }

        /// <summary>
        /// A key message (WM_KEYDOWN, WM_KEYUP, WM_CHAR, WM_SYSKEYDOWN, WM_SYSCHAR) goes first to the
        /// control owning its window as the CN_ message; a non-zero result means the control used it,
        /// and it is neither translated nor dispatched.
        /// </summary>
        private void DispatchOne(ref tagMSG Msg)
        {
            if (Msg.message == Messages.WM_KEYDOWN || Msg.message == Messages.WM_KEYUP || Msg.message == Messages.WM_CHAR || Msg.message == Messages.WM_SYSKEYDOWN || Msg.message == Messages.WM_SYSCHAR)
            {
                object Key = new TMessage(Msg.message, Msg.wParam, Msg.lParam);
                if (Borland.Vcl.Units.Controls.DoControlMsg(Msg.hwnd, ref Key) && ((TMessage)Key).Result != 0)
                    return;
            }
            Windows.TranslateMessage(ref Msg);
            Windows.DispatchMessage(ref Msg);
        }

        /// <summary>
        /// Reports the exception being handled (set by the catching code) through OnException or,
        /// without a handler, by ShowException, so the program goes on.
        /// </summary>
        public void HandleException(object Sender)
        {
            Exception Ex = Borland.Delphi.Units.System.__n27183e02080b4dd4d85181a9 as Exception;
            if (Ex == null)
                return;
            // A handler called through reflection (message dispatch) arrives wrapped.
            while (Ex is System.Reflection.TargetInvocationException && Ex.InnerException != null)
                Ex = Ex.InnerException;
            if (this.FOnException != null)
                this.FOnException(Sender, Ex);
            else
                this.ShowException(Ex);
        }

        /// <summary>
        /// Writes the exception's message to standard error (in place of a message box).
        /// </summary>
        public void ShowException(Exception E)
        {
            string Msg = E.Message;
            if (Msg.Length > 0 && Msg[Msg.Length - 1] > '.')
                Msg = Msg + ".";
            Console.Error.WriteLine(Msg);
        }

        /// <summary>
        /// Help requests go to OnHelp; with no help system attached they report not handled.
        /// </summary>
        public bool HelpContext(THelpContext Context)
        {
            return this.InvokeHelp(1, (int)Context);
        }

        public bool HelpKeyword(string Keyword)
        {
            return this.InvokeHelp(257, Keyword);
        }

        private bool InvokeHelp(ushort Command, object Data)
        {
            bool CallHelp = true;
            bool Result = false;
            if (this.FOnHelp != null)
                Result = this.FOnHelp(Command, Data, ref CallHelp);
            return Result;
        }

        public void BringToFront()
        {
            if (this.FMainForm != null && this.FMainForm.HandleAllocated())
            {
                uint Popup = Windows.GetLastActivePopup(this.FMainForm.Handle);
                Windows.SetForegroundWindow(Popup != 0 ? Popup : this.FMainForm.Handle);
            }
        }

        [Browsable(false)]
        public uint Handle
        {
            [return: HWND]
            get
            {
                return this.FHandle;
            }
        }

        public TCustomForm MainForm
        {
            get { return this.FMainForm; }
        }

        [Browsable(false)]
        public bool Terminated
        {
            get { return this.FTerminated; }
        }

        public string BiDiKeyboard
        {
            get { return this.FBiDiKeyboard; }
            set { this.FBiDiKeyboard = value ?? ""; }
        }

        public string NonBiDiKeyboard
        {
            get { return this.FNonBiDiKeyboard; }
            set { this.FNonBiDiKeyboard = value ?? ""; }
        }

        public TExceptionEvent OnException
        {
            get { return this.FOnException; }
            set { this.FOnException = value; }
        }

        public THelpEvent OnHelp
        {
            get { return this.FOnHelp; }
            set { this.FOnHelp = value; }
        }

        static TApplication()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Forms).TypeHandle);
        }
    }
}
