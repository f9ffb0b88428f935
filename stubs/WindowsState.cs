// Host-side, not Windows': the folder where the user32 stand-in (user32/user32.c) and the
// Registry stand-in record what the game gave them: window_title.txt, wallpaper.txt and
// registry.txt. It is the USER32_STATE_DIR environment variable, the current directory when unset.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Win32
{
    public static class WindowsState
    {
        [DllImport("user32.dll")]
        static extern void SetStateDirectory(string dir);

        /// <summary>
        /// Setting it sets the variable both for .NET and for the native library, whose getenv
        /// does not see Environment.SetEnvironmentVariable on Linux.
        /// </summary>
        public static string Directory
        {
            get { return Environment.GetEnvironmentVariable("USER32_STATE_DIR") ?? "."; }
            set
            {
                Environment.SetEnvironmentVariable("USER32_STATE_DIR", value);
                SetStateDirectory(value);
            }
        }
    }
}
