using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Borland.Delphi;

namespace Borland.Vcl
{
    /// <summary>The TPersistent methods an object overrides: Assign goes through Source.AssignTo, streaming through DefineProperties.</summary>
    public interface IPersistent
    {
        void AssignTo(MarshalByRefObject Dest);
        void DefineProperties(TFiler Filer);
        MarshalByRefObject GetOwner();
    }

    /// <summary>
    /// The overridable TComponent methods. TComponentHelper calls them through this interface, so a
    /// component's own override runs; a component without it gets TComponentHelper's behaviour.
    /// </summary>
    public interface HasParentProvider
    {
        bool HasParent();
        void Loaded();
        void Notification(Component AComponent, TOperation Operation);
        void SetChildOrder(Component Child, int Order);
        void SetName(string NewName);
        Component GetChildOwner();
        Component GetChildParent();
        void PaletteCreated();
        void ReadState(TReader Reader);
        void Updating();
        void Updated();
        void ValidateRename(Component AComponent, string CurName, string NewName);
        void ValidateContainer(Component AComponent);
        void ValidateInsert(Component AComponent);
        void WriteState(TWriter Writer);
    }

    public interface IDesignerNotify
    {
        void Modified();
    }

    [Flags]
    public enum TComponentState : ushort
    {
        csLoading = 1,
        csReading = 2,
        csWriting = 4,
        csDestroying = 8,
        csDesigning = 16,
        csAncestor = 32,
        csUpdating = 64,
        csFixups = 128,
        csFreeNotification = 256,
        csInline = 512,
        csDesignInstance = 1024
    }

    public enum TOperation : byte
    {
        opInsert = 0,
        opRemove = 1
    }

    [Serializable]
    [Flags]
    public enum TShiftState : byte
    {
        ssShift = 1,
        ssAlt = 2,
        ssCtrl = 4,
        ssLeft = 8,
        ssRight = 16,
        ssMiddle = 32,
        ssDouble = 64
    }

    /// <summary>A key with its Shift/Ctrl/Alt flags in one word (menu shortcut).</summary>
    [TSubrange()]
    [TUInt32SubrangeAttribute(0, 65535, typeof(ushort))]
    public enum TShortCut : ushort
    {
        MinValue = 0,
        MaxValue = 65535
    }

    [TSubrange()]
    [TInt32SubrangeAttribute(-2147483647, 2147483647, typeof(int))]
    public enum THelpContext : int
    {
        MinValue = -2147483647,
        MaxValue = 2147483647
    }

    public enum TAlignment : byte
    {
        taLeftJustify = 0,
        taRightJustify = 1,
        taCenter = 2
    }

    /// <summary>Whether help is looked up by keyword (HelpKeyword) or by context number (HelpContext).</summary>
    public enum THelpType : byte
    {
        htKeyword = 0,
        htContext = 1
    }

    /// <summary>Marks a string holding a component name.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public class TComponentNameAttribute : Attribute
    {
    }

    public delegate void TNotifyEvent(object Sender);
    public delegate void TWndMethod(ref TMessage Message);
    public delegate void TGetChildProc(Component Child);
    public delegate void TReaderProc(TReader Reader);
    public delegate void TWriterProc(TWriter Writer);

    /// <summary>
    /// An action a component can run or update: ExecuteTarget/UpdateTarget act on a target that
    /// HandlesTarget accepts; Execute raises OnExecute.
    /// </summary>
    [TUnitName("Borland.Vcl.Classes")]
    public class TBasicAction : Component
    {
        public event TNotifyEvent OnExecute;
        public event TNotifyEvent OnUpdate;

        public TBasicAction(Component AOwner)
        {
            TComponentHelper.Create(this, AOwner);
        }

        public void FreeNotification(Component AComponent)
        {
            TComponentHelper.FreeNotification(this, AComponent);
        }

        public void RemoveFreeNotification(Component AComponent)
        {
            TComponentHelper.RemoveFreeNotification(this, AComponent);
        }

        public virtual bool HandlesTarget(object Target)
        {
            return false;
        }

        public virtual void ExecuteTarget(object Target)
        {
        }

        public virtual void UpdateTarget(object Target)
        {
        }

        public virtual bool Execute()
        {
            TNotifyEvent E = OnExecute;
            if (E == null)
                return false;
            E(this);
            return true;
        }

        public virtual bool Update()
        {
            TNotifyEvent E = OnUpdate;
            if (E == null)
                return false;
            E(this);
            return true;
        }
    }

    [TUnitName("Borland.Vcl.Classes")]
    public class EComponentError : Exception
    {
        public EComponentError(string Msg) : base(Msg)
        {
        }
    }

    [TUnitName("Borland.Vcl.Classes")]
    public class EListError : Exception
    {
        public EListError(string Msg) : base(Msg)
        {
        }
    }

    [TUnitName("Borland.Vcl.Classes")]
    public class EStringListError : Exception
    {
        public EStringListError(string Msg) : base(Msg)
        {
        }
    }

    [TUnitName("Borland.Vcl.Classes")]
    public class EReadError : Exception
    {
        public EReadError(string Msg) : base(Msg)
        {
        }
    }

    [TUnitName("Borland.Vcl.Classes")]
    public class EResNotFound : Exception
    {
        public enum ResourceNotFoundKind
        {
            Default
        }

        public EResNotFound(string Msg) : base(Msg)
        {
        }

        public static EResNotFound CreateFmt(ResourceNotFoundKind Kind, string Msg, object[] Args)
        {
            return new EResNotFound(Borland.Vcl.Units.SysUtils.Format(Msg, Args));
        }
    }
}

namespace Borland.Vcl.Units
{
    [TUnitName("Borland.Vcl.Classes")]
    public sealed class Classes
    {
        /// <summary>
        /// Initialises the component from the classes between its own class and RootAncestor. A
        /// designed class here builds its components in code, so this succeeds for a class derived
        /// from RootAncestor and fails (nothing to read) for RootAncestor itself or an unrelated class.
        /// </summary>
        public static bool InitInheritedComponent(Component Instance, ClassFactoryBase RootAncestor)
        {
            Type T = Instance.GetType();
            return RootAncestor != null && T != RootAncestor.InstanceType && RootAncestor.InstanceType.IsAssignableFrom(T);
        }
    }
}
