using System;
using Microsoft.Win32;
using Borland.Delphi;

namespace Borland.Vcl
{
    /// <summary>
    /// Registry access over Microsoft.Win32.Registry: RootKey is the HKEY value of a root,
    /// OpenKey opens (or creates) a key below it, and the values are read and written there.
    /// </summary>
    [TUnitName("Borland.Vcl.Registry")]
    public class TRegistry
    {
        private uint FRootKey = 0x80000001;
        private RegistryKey FCurrentKey;

        public uint RootKey
        {
            get { return FRootKey; }
            set { CloseKey(); FRootKey = value; }
        }

        private RegistryKey Root()
        {
            switch (FRootKey)
            {
                case 0x80000000: return Microsoft.Win32.Registry.ClassesRoot;
                case 0x80000002: return Microsoft.Win32.Registry.LocalMachine;
                case 0x80000003: return Microsoft.Win32.Registry.Users;
                case 0x80000005: return Microsoft.Win32.Registry.CurrentConfig;
                default: return Microsoft.Win32.Registry.CurrentUser;
            }
        }

        /// <summary>
        /// Opens Key, relative to the open key unless it starts with a backslash; with CanCreate
        /// a missing key is created. False when the key cannot be opened.
        /// </summary>
        public bool OpenKey(string Key, bool CanCreate)
        {
            RegistryKey parent = Key.StartsWith("\\") || FCurrentKey == null ? Root() : FCurrentKey;
            string path = Key.TrimStart('\\');
            RegistryKey key;
            try
            {
                key = CanCreate ? parent.CreateSubKey(path) : parent.OpenSubKey(path, true);
            }
            catch (Exception)
            {
                return false;
            }
            if (key == null)
                return false;
            CloseKey();
            FCurrentKey = key;
            return true;
        }

        private void CloseKey()
        {
            if (FCurrentKey != null)
                FCurrentKey.Close();
            FCurrentKey = null;
        }

        /// <summary>
        /// The value Name of the open key as a string; empty when it does not exist.
        /// </summary>
        public string ReadString(string Name)
        {
            object value = (FCurrentKey ?? Root()).GetValue(Name);
            return value == null ? "" : value.ToString();
        }

        public void WriteString(string Name, string Value)
        {
            (FCurrentKey ?? Root()).SetValue(Name, Value, RegistryValueKind.String);
        }

        public void Free()
        {
            CloseKey();
        }
    }
}

namespace Borland.Vcl.Units
{
    [TUnitName("Borland.Vcl.Registry")]
    public sealed class Registry
    {
    }
}
