/*
 * Reads one current-user registry value as a boolean; an absent key, absent value or any exception
 * gives false.
 */
using System;
using Microsoft.Win32;

namespace GrapeCity.Tools.VelteNorUsageDataCollector.Operations
{
	internal static class RegistryOps
	{
        internal static bool CheckIfLoggable()
        {
            try
            {
                string keyPath = "Software\\VelteNor\\UserExperience";
                RegistryKey key = Registry.CurrentUser.OpenSubKey(keyPath, false);
                if (key != null)
                {
                    // Nonzero numbers mean true; strings other than True or False throw, landing
                    // in the catch.
                    return Convert.ToBoolean(key.GetValue("UserExperience"));
                }
            }
            catch { }
            return false;
        }
	}
}
