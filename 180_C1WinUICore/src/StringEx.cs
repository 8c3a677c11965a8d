using System;
using System.Linq;
using System.Text;
using Microsoft.UI.Xaml;
using System.Security.Cryptography;


namespace C1.WinUI.Core
{
    internal static class StringEx
    {
        public static string SplitCamel(this string s, bool capitalizeFirst = true)
        {
            StringBuilder result = new StringBuilder();

            // Null or blank input returns an empty string, not the input.
            if (!string.IsNullOrWhiteSpace(s))
            {
                bool lastWasLower = false;

                for (int i = 0; i < s.Length; i++)
                {
                    char c = s[i];

                    // A space goes in only at a lower-to-upper change, so capital runs stay
                    // together: "myXMLFile" gives "My XMLFile".
                    if (char.IsUpper(c) && lastWasLower)
                    {
                        result.Append(' ');
                    }

                    // Taken from the character before it is capitalized, so "aB" still gives "A
                    // B".
                    lastWasLower = char.IsLower(c);

                    if (capitalizeFirst && result.Length == 0)
                    {
                        c = char.ToUpper(c);
                    }

                    result.Append(c);
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Converts Pascal case notation (the first letter is capitalized) to camel 
        /// case notation (the first letter is lower case).
        /// </summary>
        public static string ToCamel(this string s)
        {
            if (string.IsNullOrWhiteSpace(s) || !char.IsUpper(s[0]))
            {
                return s;
            }

            // Only the first character changes: "URLPath" becomes "uRLPath". Null, blank or
            // already lower-initial input is returned as is.
            return char.ToLowerInvariant(s[0]) + s.Substring(1);
        }

        /// <summary>
        /// Converts camel case notation (the first letter is lower case) to Pascal 
        /// case notation (the first letter is upper case).
        /// </summary>
        public static string ToPascal(this string s)
        {
            if (string.IsNullOrWhiteSpace(s) || !char.IsLower(s[0]))
            {
                return s;
            }

            return char.ToUpperInvariant(s[0]) + s.Substring(1);
        }
    }
}
