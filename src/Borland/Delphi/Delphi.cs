using System;
using System.Globalization;

namespace Borland.Delphi
{
    /// <summary>Marks a parameter or result whose declared Delphi type is an alias of the given type.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
    public class TAliasTypeAttribute : Attribute
    {
        public readonly Type AliasType;

        public TAliasTypeAttribute(Type AliasType)
        {
            this.AliasType = AliasType;
        }
    }

    /// <summary>Marks a static method that stands for a Delphi class method; Kind is its method kind.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public class TMethodAttribute : Attribute
    {
        public readonly uint Kind;

        public TMethodAttribute(uint Kind)
        {
            this.Kind = Kind;
        }
    }

    /// <summary>Names the element enumeration of a set type.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public class TSetElementTypeAttribute : Attribute
    {
        public readonly Type ElementType;

        public TSetElementTypeAttribute(Type ElementType)
        {
            this.ElementType = ElementType;
        }
    }

    /// <summary>Marks an enumeration that only stands for a subrange (MinValue..MaxValue).</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public class TSubrangeAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public class TUInt32SubrangeAttribute : Attribute
    {
        public readonly uint MinValue;
        public readonly uint MaxValue;
        public readonly Type BaseType;

        public TUInt32SubrangeAttribute(uint MinValue, uint MaxValue, Type BaseType)
        {
            this.MinValue = MinValue;
            this.MaxValue = MaxValue;
            this.BaseType = BaseType;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public class TInt32SubrangeAttribute : Attribute
    {
        public readonly int MinValue;
        public readonly int MaxValue;
        public readonly Type BaseType;

        public TInt32SubrangeAttribute(int MinValue, int MaxValue, Type BaseType)
        {
            this.MinValue = MinValue;
            this.MaxValue = MaxValue;
            this.BaseType = BaseType;
        }
    }

    /// <summary>Marks a parameter, field or result declared as Variant.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public class VariantAttribute : Attribute
    {
    }

    /// <summary>Marks a parameter declared as an interface reference (IInterface).</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public class IInterfaceAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a message handler: TObjectHelper.Dispatch calls the method for a message whose id is Id.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class MessageMethodAttribute : Attribute
    {
        public readonly uint Id;

        public MessageMethodAttribute(uint Id)
        {
            this.Id = Id;
        }
    }

    /// <summary>The Win32 BOOL: zero is false, any other value is true.</summary>
    [Serializable]
    public struct LongBool
    {
        public int Value;

        public static readonly LongBool False = new LongBool(0);
        public static readonly LongBool True = new LongBool(-1);

        public LongBool(int Value)
        {
            this.Value = Value;
        }

        public static explicit operator LongBool(int Value) { return new LongBool(Value); }
        public static explicit operator int(LongBool Value) { return Value.Value; }
        public static implicit operator LongBool(bool Value) { return Value ? True : False; }
        public static implicit operator bool(LongBool Value) { return Value.Value != 0; }

        /// <summary>Two values are equal when both are false or both are true.</summary>
        public static bool operator ==(LongBool A, LongBool B) { return (A.Value != 0) == (B.Value != 0); }
        public static bool operator !=(LongBool A, LongBool B) { return (A.Value != 0) != (B.Value != 0); }

        public override bool Equals(object obj) { return obj is LongBool && this == (LongBool)obj; }
        public override int GetHashCode() { return Value != 0 ? 1 : 0; }
        public override string ToString() { return (Value != 0).ToString(); }
    }

    /// <summary>
    /// A Delphi date and time: the whole part counts days since 30.12.1899, the fraction is the time of day.
    /// </summary>
    [Serializable]
    public struct TDateTime
    {
        private double FValue;

        public TDateTime(double Value)
        {
            FValue = Value;
        }

        public TDateTime(DateTime Value)
        {
            FValue = Value.ToOADate();
        }

        public double Value { get { return FValue; } }

        public DateTime ToDateTime() { return DateTime.FromOADate(FValue); }

        public static explicit operator TDateTime(DateTime Value) { return new TDateTime(Value); }
        public static explicit operator DateTime(TDateTime Value) { return Value.ToDateTime(); }
        public static explicit operator TDateTime(double Value) { return new TDateTime(Value); }
        public static explicit operator double(TDateTime Value) { return Value.FValue; }

        public static bool operator ==(TDateTime A, TDateTime B) { return A.FValue == B.FValue; }
        public static bool operator !=(TDateTime A, TDateTime B) { return A.FValue != B.FValue; }
        public static bool operator <(TDateTime A, TDateTime B) { return A.FValue < B.FValue; }
        public static bool operator >(TDateTime A, TDateTime B) { return A.FValue > B.FValue; }
        public static bool operator <=(TDateTime A, TDateTime B) { return A.FValue <= B.FValue; }
        public static bool operator >=(TDateTime A, TDateTime B) { return A.FValue >= B.FValue; }

        public override bool Equals(object obj) { return obj is TDateTime && ((TDateTime)obj).FValue == FValue; }
        public override int GetHashCode() { return FValue.GetHashCode(); }
        public override string ToString() { return ToDateTime().ToString(CultureInfo.CurrentCulture); }
    }
}
