/*
 * Lets listed caller assemblies skip license validation. Patterns come from every instance of this
 * assembly-level attribute on the executing assembly, and they are collected once into a static
 * cache. IsAllowedAssembly then walks the current call stack. It skips frames from this assembly,
 * frames it cannot name, and frames whose assembly ends with the same public key token. Any other
 * frame whose full assembly name contains all the ';'-separated parts of some pattern, in order,
 * makes the check succeed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace C1.Util.Licensing
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
    [System.Reflection.Obfuscation(Exclude = true)]
    internal sealed class C1AllowedCallerAttribute : System.Attribute
    {
        /// <summary>
        /// Static cache of all patterns. It stays null while no attribute can be read, so a later
        /// call tries again; an empty array means attributes were found but held no patterns, and
        /// then the check always fails.
        /// </summary>
        private static string[] tokens;
        public C1AllowedCallerAttribute(params string[] tokens)
        {
            AllowedAssemblies = tokens;
        }

        private string[] AllowedAssemblies { get; set; }

        /// <summary>
        /// Returns the full name of the frame method's declaring type's assembly, or null when any
        /// part is missing or reading it throws.
        /// </summary>
        private static string GetStackframeAssemblyName(StackFrame sf)
        {
            string name = null;
            try
            {
                MethodBase mb = sf.GetMethod();
                if (mb != null)
                {
                    Type t = mb.ReflectedType;
                    if (t != null)
                    {
                        Assembly a = t.Assembly;
                        if (a != null)
                        {
                            name = a.FullName;
                        }
                    }
                }
            }
            catch
            {
                name = null;
            }
            return name;
        }
        internal static bool IsAllowedAssembly()
        {
            if (tokens == null)
            {
                C1AllowedCallerAttribute[] caas = null;
                try
                {
                    caas = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1AllowedCallerAttribute), false) as C1AllowedCallerAttribute[];
                }
                catch
                {
                    caas = null;
                }

                if (caas != null && caas.Length > 0)
                {
                    List<string> allStrings = new List<string>();
                    foreach (var caa in caas)
                    {

                        // This local hides the static cache; patterns reach the cache only through
                        // allStrings.
                        string[] tokens = caa.AllowedAssemblies;
                        if (tokens != null && tokens.Length > 0)
                        {
                            allStrings.AddRange(tokens);
                        }
                    }

                    if (allStrings.Count > 0)
                    {
                        tokens = allStrings.ToArray();
                    }
                    else
                    {
                        tokens = Array.Empty<string>();
                    }
                }
            }

            if (tokens != null && tokens.Length > 0)
            {
                string fullName = Assembly.GetExecutingAssembly().FullName;
                int pktIndex = fullName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
                if (pktIndex > 0)
                {
                    // The own token is taken as the suffix from the last "PublicKeyToken=" onward
                    // and compared as plain text with each caller's suffix.
                    string selfPkt = fullName.Substring(pktIndex);
                    var traces = new StackTrace().GetFrames();
                    if (traces != null && traces.Length > 0)
                    {
                        foreach (var f in traces)
                        {
                            string fileName = GetStackframeAssemblyName(f);

                            // Frames from this assembly itself, and frames whose assembly cannot
                            // be named, are never treated as callers.
                            if (fileName == fullName || fileName == null)
                                continue;

                            int pktIdx = fileName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);

                            string callerPkt = fileName.Substring(pktIdx);

                            // Assemblies sharing this assembly's public key token are skipped, so
                            // only outside callers can match a pattern.
                            if (callerPkt == selfPkt)
                                continue;

                            foreach (string assemblyToken in tokens)
                            {
                                string[] parts = assemblyToken.Split(';');
                                if (parts != null && parts.Length > 0)
                                {
                                    int startIndex = 0;
                                    foreach (string part in parts)
                                    {
                                        // Each part is searched case-insensitively from where the
                                        // last one ended. For pattern "Alpha;Beta" on "Alpha.Lib,
                                        // ..., PublicKeyToken=Beta", "Alpha" is found at 0, the
                                        // search moves to 5, and "Beta" is found later, so the
                                        // pattern matches.
                                        startIndex = fileName.IndexOf(part, startIndex, StringComparison.OrdinalIgnoreCase);
                                        if (startIndex < 0)
                                        {
                                            break;
                                        }
                                        startIndex += part.Length;
                                    }
                                    // A part that is not found leaves startIndex at -1; otherwise
                                    // every part was found in order, and one matching frame is
                                    // enough.
                                    if (startIndex >= 0)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }
    }
}
