using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Borland.Delphi
{
    /// <summary>
    /// Names the Delphi unit that a class was declared in.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public class TUnitNameAttribute : Attribute
    {
        public readonly string UnitName;

        public TUnitNameAttribute(string UnitName)
        {
            this.UnitName = UnitName;
        }
    }

    /// <summary>
    /// Base of every metaclass (class reference): the type it describes and the metaclass of
    /// that type's parent class.
    /// </summary>
    [ComVisible(false), CLSCompliant(false)]
    public class ClassFactoryBase
    {
        public RuntimeTypeHandle FInstanceTypeHandle;
        public ClassFactoryBase FClassParent;

        public Type InstanceType
        {
            get { return Type.GetTypeFromHandle(FInstanceTypeHandle); }
        }
    }

    /// <summary>
    /// The metaclass base under its compiled name; one and the same as ClassFactoryBase.
    /// </summary>
    [ComVisible(false), CLSCompliant(false)]
    public class __na21253d601aa31a4612b438b : ClassFactoryBase
    {
    }
}

namespace Borland.Delphi.Units
{
    [TUnitName("System")]
    public sealed class System
    {
        /// <summary>
        /// The exception that the running exception handler is dealing with, or null.
        /// </summary>
        public static object __n27183e02080b4dd4d85181a9;

        /// <summary>The same exception slot under its plain name.</summary>
        public static object CurrentException
        {
            get { return __n27183e02080b4dd4d85181a9; }
            set { __n27183e02080b4dd4d85181a9 = value; }
        }

        private static readonly global::System.Collections.Generic.Dictionary<global::System.Type, ClassFactoryBase> FClasses =
            new global::System.Collections.Generic.Dictionary<global::System.Type, ClassFactoryBase>();

        /// <summary>
        /// The metaclass of an object's class: the instance kept in the static field of the class's
        /// nested metaclass, or, for a class without one, one made once of its parent's metaclass type.
        /// </summary>
        public static ClassFactoryBase GetClassOf(object AObject)
        {
            return AObject == null ? null : ClassOf(AObject.GetType());
        }

        public static ClassFactoryBase __nef0726f7190bd53527b35cfc(object AObject)
        {
            return GetClassOf(AObject);
        }

        internal static ClassFactoryBase ClassOf(global::System.Type AType)
        {
            if (AType == null)
                return null;
            lock (FClasses)
            {
                ClassFactoryBase Result;
                if (FClasses.TryGetValue(AType, out Result))
                    return Result;
            }
            ClassFactoryBase Found = null;
            const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic;
            foreach (global::System.Type Nested in AType.GetNestedTypes(Any))
            {
                if (Found != null || !typeof(ClassFactoryBase).IsAssignableFrom(Nested) || Nested.ContainsGenericParameters)
                    continue;
                RuntimeHelpers.RunClassConstructor(Nested.TypeHandle);
                foreach (FieldInfo F in Nested.GetFields(Any | BindingFlags.Static | BindingFlags.FlattenHierarchy))
                {
                    ClassFactoryBase Meta = typeof(ClassFactoryBase).IsAssignableFrom(F.FieldType) ? F.GetValue(null) as ClassFactoryBase : null;
                    if (Meta != null && Meta.FInstanceTypeHandle.Equals(AType.TypeHandle))
                    {
                        Found = Meta;
                        break;
                    }
                }
            }
            if (Found == null)
            {
                // A class without a metaclass of its own gets one of its parent's metaclass type.
                ClassFactoryBase Parent = ClassOf(AType.BaseType);
                Found = Parent != null && !Parent.GetType().IsAbstract && Parent.GetType().GetConstructor(global::System.Type.EmptyTypes) != null
                    ? (ClassFactoryBase)global::System.Activator.CreateInstance(Parent.GetType()) : new ClassFactoryBase();
                Found.FInstanceTypeHandle = AType.TypeHandle;
                Found.FClassParent = Parent;
            }
            if (Found.FClassParent == null && AType.BaseType != null)
                Found.FClassParent = ClassOf(AType.BaseType);
            lock (FClasses)
            {
                ClassFactoryBase Result;
                if (FClasses.TryGetValue(AType, out Result))
                    return Result;
                FClasses[AType] = Found;
            }
            return Found;
        }

        /// <summary>
        /// The object itself when it implements every interface of the helper class; otherwise a
        /// helper instance made for it (the helper class takes the object in its constructor).
        /// </summary>
        public static object GetClassHelper(object AObject, global::System.Type HelperType)
        {
            if (AObject == null)
                return null;
            foreach (global::System.Type I in HelperType.GetInterfaces())
                if (!I.IsInstanceOfType(AObject))
                    return global::System.Activator.CreateInstance(HelperType,
                        BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { AObject }, null);
            return AObject;
        }

        /// <summary>
        /// A resource string: Ident is "Unit:Name", and the text is the static field Name of the
        /// unit class.
        /// </summary>
        public static string LoadResourceString(global::System.Type AUnit, string Ident)
        {
            string Name = Ident.Substring(Ident.LastIndexOf(':') + 1);
            FieldInfo F = AUnit.GetField(Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            return F != null ? (string)F.GetValue(null) : Ident;
        }

        public static string __n1ed976cf218efd4876055e6d(global::System.Type AUnit, string Ident)
        {
            return LoadResourceString(AUnit, Ident);
        }

        /// <summary>Ordinal string comparison where null equals the empty string.</summary>
        public static int __n5c13c701d68c16d38d30a747(string S1, string S2)
        {
            return string.CompareOrdinal(S1 ?? "", S2 ?? "");
        }

        /// <summary>The string in the system's ANSI code page.</summary>
        public static byte[] __nb13b4484d67b9c3774c37499(string S)
        {
            return global::System.Text.Encoding.Default.GetBytes(S ?? "");
        }

        public static string __n295aa26e710f203661a48328(byte[] S)
        {
            return S == null ? "" : global::System.Text.Encoding.Default.GetString(S);
        }

        /// <summary>The string's bytes in the system's ANSI code page; null for an empty string.</summary>
        public static byte[] BytesOf(string S)
        {
            return string.IsNullOrEmpty(S) ? null : global::System.Text.Encoding.Default.GetBytes(S);
        }
    }
}
