using System;
using Microsoft.Win32;

namespace TordeRix
{
    internal class RegistryOps
    {
        internal static void CreateRegEntry(string name, string dir)
        {
            try
            {
                // On 64-bit machines the value goes under the Wow6432Node path, so both 32-bit and
                // 64-bit views of the key are handled the same way.
                var s = CheckIf64() ? "SOFTWARE\\Wow6432Node\\VelteNor" : "SOFTWARE\\VelteNor";

                if (Microsoft.Win32.Registry.LocalMachine.OpenSubKey(s) == null)
                {
                    Microsoft.Win32.Registry.LocalMachine.CreateSubKey(s);
                }
                // Writing to HKLM needs admin rights. Any failure is dropped and the value is
                // simply not written.
                Microsoft.Win32.Registry.LocalMachine.OpenSubKey(s, true).SetValue(name, dir);
            }
            catch
            {
                return;
            }

        }
        /// <summary>
        /// Same test as Program.CheckIf64. Here an exception from a missing Identifier is caught by
        /// CreateRegEntry's catch, so nothing is written.
        /// </summary>
        internal static bool CheckIf64()
        {
            var s = false;
            string models = "Identifier";
            using (RegistryKey rkOperatingSystem = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"HARDWARE\DESCRIPTION\System\CentralProcessor\0", false))
            {
                if (rkOperatingSystem == null)
                    return false;

                var envelope = rkOperatingSystem.GetValue(models);
                s = !envelope.ToString().Contains("x86");
            }
            return s;
        }
    }
}
