using System;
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
        public static global::System.Exception __n27183e02080b4dd4d85181a9;
    }
}
