using System;
using System.ComponentModel;
using System.Text;
using Borland.Delphi;
using Borland.Vcl.Units;

namespace Borland.Vcl
{
    /// <summary>
    /// Base of TReader and TWriter: the stream the defined properties of a component are read from
    /// or written to. The format: each property is its name followed by its data; an empty name
    /// ends the component. Values carry a one-byte tag.
    /// </summary>
    [TUnitName("Borland.Vcl.Classes")]
    public abstract class TFiler
    {
        protected const byte vaNull = 0, vaList = 1, vaInt32 = 2, vaString = 3;

        protected readonly TStream FStream;
        public Component Root;
        /// <summary>The matching component of the ancestor being compared against while writing, or null.</summary>
        public object Ancestor;

        protected TFiler(TStream Stream)
        {
            FStream = Stream;
        }

        public TStream Stream { get { return FStream; } }

        public abstract void DefineProperty(string Name, TReaderProc ReadData, TWriterProc WriteData, bool HasData);
    }

    [TUnitName("Borland.Vcl.Classes")]
    public class TReader : TFiler
    {
        private string FPropName;
        private bool FPropFound;

        public TReader(TStream Stream) : base(Stream)
        {
        }

        /// <summary>Reads the component's properties, each through the DefineProperty call of the same name.</summary>
        public void ReadData(Component Instance)
        {
            if (Root == null)
                Root = Instance;
            IPersistent P = Instance as IPersistent;
            for (string Name = ReadName(); Name != ""; Name = ReadName())
            {
                FPropName = Name;
                FPropFound = false;
                if (P != null)
                    P.DefineProperties(this);
                FPropName = null;
                if (!FPropFound)
                    throw new EReadError(RTLConsts.SInvalidProperty);
            }
        }

        public override void DefineProperty(string Name, TReaderProc ReadData, TWriterProc WriteData, bool HasData)
        {
            if (FPropName != null && !FPropFound && ReadData != null && string.Equals(Name, FPropName, StringComparison.OrdinalIgnoreCase))
            {
                FPropFound = true;
                ReadData(this);
            }
        }

        private byte ReadTag()
        {
            int B = FStream.ReadByte();
            if (B < 0)
                throw new EReadError(RTLConsts.SReadError);
            return (byte)B;
        }

        private void CheckTag(byte Tag)
        {
            if (ReadTag() != Tag)
                throw new EReadError(RTLConsts.SInvalidProperty);
        }

        public void ReadListBegin()
        {
            CheckTag(vaList);
        }

        public void ReadListEnd()
        {
            CheckTag(vaNull);
        }

        public int ReadInteger()
        {
            CheckTag(vaInt32);
            int Value = 0;
            FStream.ReadBuffer(ref Value, 4);
            return Value;
        }

        private string ReadName()
        {
            CheckTag(vaString);
            int Len = 0;
            FStream.ReadBuffer(ref Len, 4);
            byte[] Bytes = new byte[Len];
            FStream.ReadBuffer(Bytes, Len);
            return Encoding.UTF8.GetString(Bytes);
        }
    }

    [TUnitName("Borland.Vcl.Classes")]
    public class TWriter : TFiler
    {
        public TWriter(TStream Stream) : base(Stream)
        {
        }

        /// <summary>Writes the component's defined properties that have data, then the end mark.</summary>
        public void WriteData(Component Instance)
        {
            if (Root == null)
                Root = Instance;
            IPersistent P = Instance as IPersistent;
            if (P != null)
                P.DefineProperties(this);
            WriteName("");
        }

        public override void DefineProperty(string Name, TReaderProc ReadData, TWriterProc WriteData, bool HasData)
        {
            if (HasData && WriteData != null)
            {
                WriteName(Name);
                WriteData(this);
            }
        }

        public void WriteListBegin()
        {
            FStream.WriteByte(vaList);
        }

        public void WriteListEnd()
        {
            FStream.WriteByte(vaNull);
        }

        public void WriteInteger(int Value)
        {
            FStream.WriteByte(vaInt32);
            FStream.WriteBuffer(Value, 4);
        }

        private void WriteName(string Name)
        {
            byte[] Bytes = Encoding.UTF8.GetBytes(Name);
            FStream.WriteByte(vaString);
            FStream.WriteBuffer(Bytes.Length, 4);
            FStream.WriteBuffer(Bytes, Bytes.Length);
        }
    }
}
