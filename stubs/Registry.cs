// Stands in for Microsoft.Win32.Registry and RegistryKey: only what WallpaperController calls
// (Registry.CurrentUser.OpenSubKey(name, writable), RegistryKey.SetValue, RegistryKey.Close).
// Values are kept in registry.txt, one "HKCU\Control Panel\Desktop\Name=Value" a line, in
// WindowsState.Directory.
// The game's build drops the framework's Microsoft.Win32.Registry so this one is used.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Win32
{
    public static class Registry
    {
        private static readonly RegistryKey currentUser = new RegistryKey("HKCU");

        public static RegistryKey CurrentUser
        {
            get { return currentUser; }
        }
    }

    public class RegistryKey
    {
        private string name;

        internal RegistryKey(string name)
        {
            this.name = name;
        }

        public RegistryKey OpenSubKey(string name, bool writable)
        {
            return new RegistryKey(this.name + "\\" + name);
        }

        /// <summary>
        /// Replaces the line for this name, or adds one, and writes the file at once.
        /// </summary>
        public void SetValue(string name, object value)
        {
            string path = Path.Combine(WindowsState.Directory, "registry.txt");
            string prefix = this.name + "\\" + name + "=";
            List<string> lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path)) : new List<string>();

            lines.RemoveAll(line => line.StartsWith(prefix, StringComparison.Ordinal));
            lines.Add(prefix + value);
            File.WriteAllLines(path, lines);
        }

        /// <summary>Each value is written at once, so there is nothing left to flush.</summary>
        public void Close()
        {
        }
    }
}
