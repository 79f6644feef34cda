using System;
using System.Collections.Generic;
using System.Reflection;

namespace Borland.Delphi
{
    /// <summary>
    /// The methods every Delphi object has (TObject), for any .NET object; class methods take the
    /// metaclass as Self.
    /// </summary>
    [TUnitName("System")]
    public static class TObjectHelper
    {
        private const BindingFlags AnyMember = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        private static readonly Dictionary<KeyValuePair<Type, uint>, MethodInfo> FHandlers = new Dictionary<KeyValuePair<Type, uint>, MethodInfo>();

        public static void Free(this object Self)
        {
            IDisposable D = Self as IDisposable;
            if (D != null)
                D.Dispose();
        }

        public static ClassFactoryBase ClassType(object Self)
        {
            return Borland.Delphi.Units.System.GetClassOf(Self);
        }

        public static string ClassName(ClassFactoryBase Self)
        {
            return Self.InstanceType.Name;
        }

        public static bool ClassNameIs(ClassFactoryBase Self, string Name)
        {
            return string.Equals(ClassName(Self), Name, StringComparison.OrdinalIgnoreCase);
        }

        public static ClassFactoryBase ClassParent(ClassFactoryBase Self)
        {
            return Self.FClassParent ?? Borland.Delphi.Units.System.ClassOf(Self.InstanceType.BaseType);
        }

        public static Type ClassInfo(ClassFactoryBase Self)
        {
            return Self.InstanceType;
        }

        public static bool InheritsFrom(ClassFactoryBase Self, ClassFactoryBase AClass)
        {
            return AClass != null && AClass.InstanceType.IsAssignableFrom(Self.InstanceType);
        }

        /// <summary>The method of that name (any case) on the class or its ancestors, or null.</summary>
        public static MemberInfo MethodAddress(ClassFactoryBase Self, string AName)
        {
            for (Type T = Self.InstanceType; T != null; T = T.BaseType)
                foreach (MethodInfo M in T.GetMethods(AnyMember | BindingFlags.DeclaredOnly))
                    if (string.Equals(M.Name, AName, StringComparison.OrdinalIgnoreCase))
                        return M;
            return null;
        }

        public static string MethodName(ClassFactoryBase Self, MemberInfo ACode)
        {
            return ACode == null ? "" : ACode.Name;
        }

        /// <summary>The value of the instance field of that name (any case), or null.</summary>
        public static object FieldAddress(object Self, string AName)
        {
            for (Type T = Self.GetType(); T != null; T = T.BaseType)
                foreach (FieldInfo F in T.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    if (string.Equals(F.Name, AName, StringComparison.OrdinalIgnoreCase))
                        return F.GetValue(Self);
            return null;
        }

        /// <summary>
        /// Calls the method marked [MessageMethod(id)] for the message's id, searched from the
        /// object's class up; without one, the object's DefaultHandler. The id is the Msg of the
        /// message's TMessage (or the message's own Msg member). A handler whose parameter type
        /// differs from the message's gets it through Messages.ConvertMessage.
        /// </summary>
        public static void Dispatch(object Self, ref object Message)
        {
            if (Message == null)
                return;
            uint Id = MessageId(Message);
            MethodInfo Handler = FindHandler(Self.GetType(), Id);
            if (Handler != null)
            {
                Type ParamType = Handler.GetParameters()[0].ParameterType;
                if (ParamType.IsByRef)
                    ParamType = ParamType.GetElementType();
                object[] Args = { Message };
                bool Same = ParamType.IsInstanceOfType(Message);
                if (!Same)
                    Args[0] = Borland.Vcl.Units.Messages.ConvertMessage(Message, ParamType);
                Invoke(Handler, Self, Args);
                if (Same)
                    Message = Args[0];
                return;
            }
            MethodInfo Default = Self.GetType().GetMethod("DefaultHandler", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                null, new Type[] { typeof(object).MakeByRefType() }, null);
            if (Default != null)
            {
                object[] Args = { Message };
                Invoke(Default, Self, Args);
                Message = Args[0];
            }
        }

        /// <summary>A handler's exception comes out as it was raised, not wrapped by reflection.</summary>
        private static void Invoke(MethodInfo Method, object Self, object[] Args)
        {
            try
            {
                Method.Invoke(Self, Args);
            }
            catch (TargetInvocationException E)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(E.InnerException).Throw();
            }
        }

        private static uint MessageId(object Message)
        {
            Borland.Vcl.TMessage M = Borland.Vcl.Units.Messages.UnwrapMessage(Message);
            if (M != null)
                return unchecked((uint)M.Msg);
            Type T = Message.GetType();
            MemberInfo[] Members = T.GetMember("Msg", MemberTypes.Field | MemberTypes.Property, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            object Value = null;
            if (Members.Length > 0)
                Value = Members[0] is FieldInfo ? ((FieldInfo)Members[0]).GetValue(Message) : ((PropertyInfo)Members[0]).GetValue(Message, null);
            else
                foreach (FieldInfo F in T.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                    if (F.FieldType.IsPrimitive)
                    {
                        Value = F.GetValue(Message);
                        break;
                    }
            return Value == null ? 0u : unchecked((uint)Convert.ToInt64(Value));
        }

        private static MethodInfo FindHandler(Type AType, uint Id)
        {
            KeyValuePair<Type, uint> Key = new KeyValuePair<Type, uint>(AType, Id);
            lock (FHandlers)
            {
                MethodInfo Result;
                if (FHandlers.TryGetValue(Key, out Result))
                    return Result;
            }
            MethodInfo Found = null;
            for (Type T = AType; T != null && Found == null; T = T.BaseType)
                foreach (MethodInfo M in T.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    MessageMethodAttribute A = (MessageMethodAttribute)Attribute.GetCustomAttribute(M, typeof(MessageMethodAttribute), false);
                    if (A != null && A.Id == Id && M.GetParameters().Length == 1)
                    {
                        Found = M;
                        break;
                    }
                }
            lock (FHandlers)
                FHandlers[Key] = Found;
            return Found;
        }
    }
}
