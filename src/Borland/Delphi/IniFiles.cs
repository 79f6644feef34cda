using System;
using System.Collections.Generic;
using System.IO;
using Borland.Delphi;

namespace Borland.Vcl
{
    /// <summary>
    /// A plain INI file of [section] headers and ident=value lines, changed in place on disk.
    /// </summary>
    [TUnitName("Borland.Vcl.IniFiles")]
    public class TIniFile
    {
        private readonly string FFileName;

        public TIniFile(string FileName)
        {
            FFileName = FileName;
        }

        /// <summary>
        /// Sets Ident in Section to Value: replaces the value of an existing key, else adds the key
        /// at the end of the section, else adds the section at the end of the file. Section and
        /// key names match without regard to case (an existing key keeps its spelling); the file is created when missing.
        /// </summary>
        public void WriteString(string Section, string Ident, string Value)
        {
            List<string> lines = File.Exists(FFileName) ? new List<string>(File.ReadAllLines(FFileName)) : new List<string>();
            int section = -1, insertAt = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    if (section >= 0)
                        break;
                    if (string.Equals(line.Substring(1, line.Length - 2).Trim(), Section, StringComparison.OrdinalIgnoreCase))
                        section = insertAt = i + 1;
                }
                else if (section >= 0 && line != "")
                {
                    int eq = line.IndexOf('=');
                    if (eq >= 0 && string.Equals(line.Substring(0, eq).Trim(), Ident, StringComparison.OrdinalIgnoreCase))
                    {
                        lines[i] = line.Substring(0, eq).Trim() + "=" + Value;
                        File.WriteAllLines(FFileName, lines.ToArray());
                        return;
                    }
                    insertAt = i + 1;
                }
            }
            if (section < 0)
            {
                if (lines.Count > 0 && lines[lines.Count - 1].Trim() != "")
                    lines.Add("");
                lines.Add("[" + Section + "]");
                insertAt = lines.Count;
            }
            lines.Insert(insertAt, Ident + "=" + Value);
            File.WriteAllLines(FFileName, lines.ToArray());
        }

        public void Free()
        {
        }
    }
}

namespace Borland.Vcl.Units
{
    [TUnitName("Borland.Vcl.IniFiles")]
    public sealed class IniFiles
    {
    }
}
