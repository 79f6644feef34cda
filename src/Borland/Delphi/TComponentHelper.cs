/*
 * Gives .NET Components Delphi component behaviour: an owner tree, names unique within an owner,
 * state flags and mutual free notification. The data for each component lives in a TComponentSite,
 * stored in a weak table that is filled when first used. The static methods take the component as
 * Self, and calls that must reach an override go through Provider. Create must run once per
 * component: it hooks Disposed, so disposing the component runs HandleDisposed, which notifies its
 * partners, frees its owned components and detaches it from its owner. TPersistentHelper supplies
 * the assignment and name-path defaults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using Borland.Delphi;
using Borland.Vcl.Units;

namespace Borland.Vcl
{
    /// <summary>What TComponent keeps for each component: owner, name, owned components, state, tag.</summary>
    [TUnitName("Borland.Vcl.Classes")]
    public class TComponentSite
    {
        public readonly Component Component;
        /// <summary>
        /// Set only by InsertComponent. It is cleared by RemoveComponent and by the owner's
        /// DestroyComponents.
        /// </summary>
        public Component Owner;
        public string Name = "";
        /// <summary>
        /// The owned components, in insertion order. DestroyComponents frees them from the end.
        /// </summary>
        public readonly List<Component> Components = new List<Component>();
        public TComponentState State;
        /// <summary>
        /// Starts as a boxed 0, and any object can be stored in it.
        /// </summary>
        public object Tag = 0;
        public bool SubComponent;
        /// <summary>Components to tell (Notification opRemove) when this one goes, and that tell it.</summary>
        public readonly List<Component> FreeNotifies = new List<Component>();

        public TComponentSite(Component AComponent)
        {
            Component = AComponent;
        }
    }

    /// <summary>Enumerates the components a component owns.</summary>
    [TUnitName("Borland.Vcl.Classes")]
    public class TComponentEnumerator
    {
        /// <summary>
        /// Current is valid only after MoveNext has returned true. The count is read again on every
        /// MoveNext, so components added while enumerating are still visited.
        /// </summary>
        private readonly Component FComponent;
        private int FIndex = -1;

        public TComponentEnumerator(Component AComponent)
        {
            FComponent = AComponent;
        }

        public Component Current
        {
            get { return TComponentHelper.get_Components(FComponent, FIndex); }
        }

        public bool MoveNext()
        {
            if (FIndex >= TComponentHelper.get_ComponentCount(FComponent) - 1)
                return false;
            FIndex++;
            return true;
        }
    }

    /// <summary>
    /// TComponent for System.ComponentModel.Component: each component's data is in its
    /// TComponentSite. Overridable methods are reached through HasParentProvider (Provider), so a
    /// component's override runs; an instance stands in for a component that has none.
    /// </summary>
    [TUnitName("Borland.Vcl.Classes")]
    public class TComponentHelper : HasParentProvider
    {
        /// <summary>
        /// Keyed weakly, so a site never keeps its component alive and is collected along with it.
        /// </summary>
        private static readonly ConditionalWeakTable<Component, TComponentSite> FSites = new ConditionalWeakTable<Component, TComponentSite>();

        private readonly Component FInstance;

        public TComponentHelper(Component AInstance)
        {
            FInstance = AInstance;
        }

        /// <summary>
        /// A component that implements HasParentProvider gets its own overrides called. Any other
        /// component gets a new wrapper, which holds no state and forwards to the static defaults.
        /// </summary>
        internal static HasParentProvider Provider(Component C)
        {
            return C as HasParentProvider ?? new TComponentHelper(C);
        }

        private static TComponentSite Site(Component C)
        {
            // The site is made on first access, so every method can use it even before Create has
            // run.
            return FSites.GetValue(C, delegate (Component K) { return new TComponentSite(K); });
        }

        public static TComponentSite GetSiteObject(Component Self)
        {
            return Site(Self);
        }

        /// <summary>Sets the component up: it is freed through its Disposed event, and joins its owner.</summary>
        public static void Create(Component Self, Component AOwner)
        {
            Site(Self);
            // Each call adds another handler, so Create must run only once per component.
            Self.Disposed += delegate (object Sender, EventArgs Args) { HandleDisposed(Self, Sender, Args); };
            if (AOwner != null)
                InsertComponent(AOwner, Self);
        }

        /// <summary>
        /// The component goes: those asking for free notification are told, owned components are
        /// freed, and the owner lets it go.
        /// </summary>
        public static void HandleDisposed(Component Self, object Sender, EventArgs Args)
        {
            TComponentSite S = Site(Self);
            // Skips the marking if an owner's Destroying has already marked this component.
            if ((S.State & TComponentState.csDestroying) == 0)
                Destroying(Self);
            // The list is copied and cleared before anyone is notified, so handlers that call
            // RemoveFreeNotification neither change the list being walked nor get visited twice.
            Component[] Notifies = S.FreeNotifies.ToArray();
            S.FreeNotifies.Clear();
            foreach (Component C in Notifies)
            {
                // Drops the back link, so C will not later try to notify the component that is
                // going away.
                Site(C).FreeNotifies.Remove(Self);
                Provider(C).Notification(Self, TOperation.opRemove);
            }
            // Owned components are freed only after the notifications have gone out.
            DestroyComponents(Self);
            // When this component is freed by its owner's DestroyComponents, Owner has already
            // been cleared, so no RemoveComponent reaches the owner while it is emptying its list.
            if (S.Owner != null)
                RemoveComponent(S.Owner, Self);
        }

        public static Component get_Owner(Component Self)
        {
            // Only get_Owner and FindComponent accept a null Self. The weak table rejects null
            // keys elsewhere.
            return Self == null ? null : Site(Self).Owner;
        }

        public static MarshalByRefObject GetOwner(Component Self)
        {
            return Site(Self).Owner;
        }

        public static int get_ComponentCount(Component Self)
        {
            return Site(Self).Components.Count;
        }

        public static Component get_Components(Component Self, int Index)
        {
            // A bad index throws the list's ArgumentOutOfRangeException.
            return Site(Self).Components[Index];
        }

        public static TComponentState get_ComponentState(Component Self)
        {
            return Site(Self).State;
        }

        [return: TComponentName]
        public static string GetName(Component Self)
        {
            return Site(Self).Name;
        }

        /// <summary>A new name must be a valid identifier and unique among the owner's components.</summary>
        public static void SetName(Component Self, [TComponentName] string NewName)
        {
            NewName = NewName ?? "";
            TComponentSite S = Site(Self);
            // The test is case-sensitive, so "Edit1" to "edit1" still goes through validation.
            // Setting the same name again validates nothing.
            if (S.Name == NewName)
                return;
            // An empty name is always allowed and clears the name.
            if (NewName != "" && !SysUtils.IsValidIdent(NewName))
                throw new EComponentError(SysUtils.Format(RTLConsts.SInvalidName, new object[] { NewName }));
            // The owner checks that the name is unique. An unowned component validates with a null
            // AComponent, which the default ValidateRename accepts.
            if (S.Owner != null)
                Provider(S.Owner).ValidateRename(Self, S.Name, NewName);
            else
                Provider(Self).ValidateRename(null, S.Name, NewName);
            ChangeName(Self, NewName);
        }

        public static void ChangeName(Component Self, [TComponentName] string NewName)
        {
            // Bypasses all validation; SetName calls it only after its checks have passed.
            Site(Self).Name = NewName ?? "";
        }

        public static bool stored_Name(Component Self)
        {
            // An unnamed component's name is not stored.
            return Site(Self).Name != "";
        }

        public static object GetTag(Component Self)
        {
            return Site(Self).Tag;
        }

        public static void SetTag(Component Self, object Value)
        {
            Site(Self).Tag = Value;
        }

        public static void DefineProperties(Component Self, TFiler Filer)
        {
            TPersistentHelper.DefineProperties(Self, Filer);
        }

        public static Component GetChildOwner(Component Self)
        {
            return null;
        }

        public static Component GetChildParent(Component Self)
        {
            return Self;
        }

        public static void PaletteCreated(Component Self)
        {
        }

        public static void Loaded(Component Self)
        {
            // Clears only csLoading. Other flags are kept.
            Site(Self).State &= ~TComponentState.csLoading;
        }

        public static void ReadState(Component Self, TReader Reader)
        {
            Reader.ReadData(Self);
        }

        public static void WriteState(Component Self, TWriter Writer)
        {
            Writer.WriteData(Self);
        }

        private static void SetStateFlag(Component Self, TComponentState Flag, bool Value, bool Children)
        {
            TComponentSite S = Site(Self);
            if (Value)
                S.State |= Flag;
            else
                S.State &= ~Flag;
            // Walks a copy of the owned list, recursing through the whole tree below.
            if (Children)
                foreach (Component C in S.Components.ToArray())
                    SetStateFlag(C, Flag, Value, true);
        }

        public static void SetAncestor(Component Self, bool Value)
        {
            SetStateFlag(Self, TComponentState.csAncestor, Value, true);
        }

        /// <summary>
        /// InsertComponent relies on the default of true so that a component added to a designing
        /// owner marks its whole subtree.
        /// </summary>
        public static void SetDesigning(Component Self, bool Value, bool SetChildren = true)
        {
            SetStateFlag(Self, TComponentState.csDesigning, Value, SetChildren);
        }

        public static void SetInline(Component Self, bool Value)
        {
            // Inline and design-instance flags apply to this component only, never to the ones it
            // owns.
            SetStateFlag(Self, TComponentState.csInline, Value, false);
        }

        public static void SetDesignInstance(Component Self, bool Value)
        {
            SetStateFlag(Self, TComponentState.csDesignInstance, Value, false);
        }

        public static void Updating(Component Self)
        {
            // This is a flag, not a counter: after nested Updating calls, the first Updated
            // already clears it.
            Site(Self).State |= TComponentState.csUpdating;
        }

        public static void Updated(Component Self)
        {
            Site(Self).State &= ~TComponentState.csUpdating;
        }

        /// <summary>Refuses a new name that another component of this owner already has.</summary>
        public static void ValidateRename(Component Self, Component AComponent, string CurName, string NewName)
        {
            // Example: if the owner holds "Edit1", renaming another component to "edit1" throws
            // SDuplicateName, while renaming Edit1 itself to "EDIT1" passes because the current
            // and new names match ignoring case. A null AComponent or an empty name skips the
            // check.
            if (AComponent != null && !string.Equals(CurName, NewName, StringComparison.OrdinalIgnoreCase)
                && NewName != "" && FindComponent(Self, NewName) != null)
                throw new EComponentError(SysUtils.Format(RTLConsts.SDuplicateName, new object[] { NewName }));
        }

        public static void ValidateContainer(Component Self, Component AComponent)
        {
            // Called on the component being inserted, with its prospective owner. The owner's
            // ValidateInsert, which by default accepts everything, decides.
            Provider(AComponent).ValidateInsert(Self);
        }

        public static void ValidateInsert(Component Self, Component AComponent)
        {
        }

        /// <summary>Marks the component and those it owns as being destroyed.</summary>
        public static void Destroying(Component Self)
        {
            TComponentSite S = Site(Self);
            // The guard makes repeated calls cheap and stops a second walk over the tree.
            if ((S.State & TComponentState.csDestroying) != 0)
                return;
            S.State |= TComponentState.csDestroying;
            foreach (Component C in S.Components.ToArray())
                Destroying(C);
        }

        /// <summary>Frees the owned components, last first, each taken from the list before it is freed.</summary>
        public static void DestroyComponents(Component Self)
        {
            TComponentSite S = Site(Self);
            while (S.Components.Count > 0)
            {
                Component C = S.Components[S.Components.Count - 1];
                // Each component is unlinked before Free, so a failure in one Free leaves it out
                // of the list and the loop does not see it again.
                S.Components.RemoveAt(S.Components.Count - 1);
                // Clearing Owner means the child, when disposed, finds no owner to remove itself
                // from.
                Site(C).Owner = null;
                TObjectHelper.Free(C);
            }
        }

        public static bool ExecuteAction(Component Self, TBasicAction Action)
        {
            // False tells the caller that the action did not accept this target, so other targets
            // can be tried.
            if (!Action.HandlesTarget(Self))
                return false;
            Action.ExecuteTarget(Self);
            return true;
        }

        public static bool UpdateAction(Component Self, TBasicAction Action)
        {
            if (!Action.HandlesTarget(Self))
                return false;
            Action.UpdateTarget(Self);
            return true;
        }

        /// <summary>The owned component of that name (any case), or null.</summary>
        public static Component FindComponent(Component Self, string AName)
        {
            // Searches only the directly owned components, in insertion order, and returns the
            // first name that matches ignoring case.
            if (Self == null || string.IsNullOrEmpty(AName))
                return null;
            foreach (Component C in Site(Self).Components)
                if (string.Equals(Site(C).Name, AName, StringComparison.OrdinalIgnoreCase))
                    return C;
            return null;
        }

        /// <summary>AComponent will be told (Notification opRemove) when Self goes, and Self when AComponent goes.</summary>
        public static void FreeNotification(Component Self, Component AComponent)
        {
            // Null and self links are ignored. The Contains checks keep repeated calls from adding
            // duplicates.
            if (AComponent == null || AComponent == Self)
                return;
            TComponentSite S = Site(Self), A = Site(AComponent);
            if (!S.FreeNotifies.Contains(AComponent))
                S.FreeNotifies.Add(AComponent);
            if (!A.FreeNotifies.Contains(Self))
                A.FreeNotifies.Add(Self);
            // Only Self gets csFreeNotification. RemoveFreeNotification does not clear the flag.
            S.State |= TComponentState.csFreeNotification;
        }

        public static void RemoveFreeNotification(Component Self, Component AComponent)
        {
            if (AComponent == null)
                return;
            // Both directions are removed, which undoes what FreeNotification added.
            Site(Self).FreeNotifies.Remove(AComponent);
            Site(AComponent).FreeNotifies.Remove(Self);
        }

        public static TComponentEnumerator GetEnumerator(Component Self)
        {
            return new TComponentEnumerator(Self);
        }

        public static Component GetParentComponent(Component Self)
        {
            return null;
        }

        public static string GetNamePath(Component Self)
        {
            return Site(Self).Name;
        }

        public static bool HasParent(Component Self)
        {
            return false;
        }

        /// <summary>Self takes ownership of AComponent and is notified (opInsert).</summary>
        public static void InsertComponent(Component Self, Component AComponent)
        {
            // Both validations run before anything changes, so a rejection leaves both the old and
            // the new owner untouched.
            Provider(AComponent).ValidateContainer(Self);
            TComponentSite A = Site(AComponent);
            // CurName is "", so any non-empty name must be unique in the new owner. An unnamed
            // component always passes.
            Provider(Self).ValidateRename(AComponent, "", A.Name);
            // A component that already has an owner is moved, and its old owner gets opRemove
            // first.
            if (A.Owner != null)
                RemoveComponent(A.Owner, AComponent);
            Site(Self).Components.Add(AComponent);
            A.Owner = Self;
            if ((Site(Self).State & TComponentState.csDesigning) != 0)
                SetDesigning(AComponent, true);
            // The new owner passes opInsert on to its other owned components through the default
            // Notification.
            Provider(Self).Notification(AComponent, TOperation.opInsert);
        }

        /// <summary>Self is notified (opRemove) and gives up ownership of AComponent.</summary>
        public static void RemoveComponent(Component Self, Component AComponent)
        {
            // The owner is notified while the component is still in its list. If the component was
            // not owned, its Owner stays as it was.
            Provider(Self).Notification(AComponent, TOperation.opRemove);
            if (Site(Self).Components.Remove(AComponent))
                Site(AComponent).Owner = null;
        }

        /// <summary>Forgets a component that goes (opRemove) and passes the notification to the owned components.</summary>
        public static void Notification(Component Self, Component AComponent, TOperation Operation)
        {
            TComponentSite S = Site(Self);
            // Forgets any free-notification link to the component that is going.
            if (Operation == TOperation.opRemove && AComponent != null)
                S.FreeNotifies.Remove(AComponent);
            // Walks a copy, last first, and skips the subject itself, so it does not get told
            // about its own removal.
            Component[] Owned = S.Components.ToArray();
            for (int I = Owned.Length - 1; I >= 0; I--)
                if (Owned[I] != AComponent)
                    Provider(Owned[I]).Notification(AComponent, Operation);
        }

        public static void SetParentComponent(Component Self, Component Value)
        {
        }

        public static void SetSubComponent(Component Self, bool IsSubComponent)
        {
            Site(Self).SubComponent = IsSubComponent;
        }

        public static bool IsImplementorOf(Component Self, object I)
        {
            // Compares by reference only, so a wrapper that implements the same interface does not
            // count.
            return I != null && object.ReferenceEquals(I, Self);
        }

        /// <summary>For an interface implemented by a component, starts (opInsert) or ends free notification with it.</summary>
        public static bool ReferenceInterface(Component Self, object I, TOperation Operation)
        {
            // Only components can be linked. Anything else returns false and nothing changes.
            Component C = I as Component;
            if (C == null)
                return false;
            // opInsert links both ways through FreeNotification. Any other operation removes the
            // link.
            if (Operation == TOperation.opInsert)
                FreeNotification(C, Self);
            else
                RemoveFreeNotification(C, Self);
            return true;
        }

        public static void ChangeComponentName(Component Instance, string NewName)
        {
            // Goes through Provider, so a component's own SetName override and its validation
            // apply.
            Provider(Instance).SetName(NewName);
        }

        /// <summary>Calls the component's own SetParentComponent, if it has one.</summary>
        public static void SetComponentParent(Component Instance, Component Parent)
        {
            // Looks for an instance method on the runtime type, public or non-public, taking
            // exactly one Component. If none is found, nothing happens.
            MethodInfo M = Instance.GetType().GetMethod("SetParentComponent", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                null, new Type[] { typeof(Component) }, null);
            if (M != null)
                M.Invoke(Instance, new object[] { Parent });
        }

        /// <summary>COM class registration: nothing is registered in this build.</summary>
        public static void UpdateRegistry(ClassFactoryBase Self, bool Register, string ClassID, string ProgID)
        {
        }

        /// <summary>
        /// Each explicit member forwards to the static default for the wrapped component.
        /// SetChildOrder does nothing.
        /// </summary>
        bool HasParentProvider.HasParent() { return HasParent(FInstance); }
        void HasParentProvider.Loaded() { Loaded(FInstance); }
        void HasParentProvider.Notification(Component AComponent, TOperation Operation) { Notification(FInstance, AComponent, Operation); }
        void HasParentProvider.SetChildOrder(Component Child, int Order) { }
        void HasParentProvider.SetName(string NewName) { SetName(FInstance, NewName); }
        Component HasParentProvider.GetChildOwner() { return GetChildOwner(FInstance); }
        Component HasParentProvider.GetChildParent() { return GetChildParent(FInstance); }
        void HasParentProvider.PaletteCreated() { PaletteCreated(FInstance); }
        void HasParentProvider.ReadState(TReader Reader) { ReadState(FInstance, Reader); }
        void HasParentProvider.Updating() { Updating(FInstance); }
        void HasParentProvider.Updated() { Updated(FInstance); }
        void HasParentProvider.ValidateRename(Component AComponent, string CurName, string NewName) { ValidateRename(FInstance, AComponent, CurName, NewName); }
        void HasParentProvider.ValidateContainer(Component AComponent) { ValidateContainer(FInstance, AComponent); }
        void HasParentProvider.ValidateInsert(Component AComponent) { ValidateInsert(FInstance, AComponent); }
        void HasParentProvider.WriteState(TWriter Writer) { WriteState(FInstance, Writer); }
    }

    /// <summary>TPersistent for any object: Assign asks the source to AssignTo the destination.</summary>
    [TUnitName("Borland.Vcl.Classes")]
    public class TPersistentHelper
    {
        public static void Create(MarshalByRefObject Self)
        {
        }

        public static void Assign(MarshalByRefObject Self, MarshalByRefObject Source)
        {
            // Assignment is passed to the source's AssignTo. A source that is not IPersistent,
            // including null, raises EConvertError.
            IPersistent P = Source as IPersistent;
            if (P != null)
                P.AssignTo(Self);
            else
                AssignError(Source, Self);
        }

        public static void AssignTo(MarshalByRefObject Self, MarshalByRefObject Dest)
        {
            // By default no object can be assigned to another. Types that support it provide their
            // own AssignTo.
            AssignError(Self, Dest);
        }

        private static void AssignError(object Source, object Dest)
        {
            // A null source is reported as "nil". Dest is dereferenced, so it must not be null.
            string SourceName = Source == null ? "nil" : Source.GetType().Name;
            throw new EConvertError(SysUtils.Format(RTLConsts.SAssignError, new object[] { SourceName, Dest.GetType().Name }));
        }

        public static void DefineProperties(MarshalByRefObject Self, TFiler Filer)
        {
        }

        public static MarshalByRefObject GetOwner(MarshalByRefObject Self)
        {
            return null;
        }

        /// <summary>The class name, prefixed by the owner's name path when the owner has one.</summary>
        public static string GetNamePath(MarshalByRefObject Self)
        {
            // Example: an object of class TFont owned by a component named "Label1" gives
            // "Label1.TFont". A component owner contributes only its own name, not its owner's.
            string Result = Self.GetType().Name;
            IPersistent P = Self as IPersistent;
            MarshalByRefObject Owner = P == null ? null : P.GetOwner();
            Component C = Owner as Component;
            string OwnerPath = C != null ? TComponentHelper.GetNamePath(C) : "";
            return OwnerPath != "" ? OwnerPath + "." + Result : Result;
        }

        /// <summary>The designer of the root owner; there is none outside a form designer.</summary>
        public static IDesignerNotify GetRootDesigner(MarshalByRefObject Self)
        {
            IPersistent P = Self as IPersistent;
            MarshalByRefObject Owner = P == null ? null : P.GetOwner();
            // Walks up the owners and stops at null or at an object that owns itself. Every path
            // ends in null.
            return Owner == null || Owner == Self ? null : GetRootDesigner(Owner);
        }
    }
}
