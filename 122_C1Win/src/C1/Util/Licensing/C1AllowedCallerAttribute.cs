/*
 * Assembly-level attribute listing caller-name patterns, plus a static check that walks the
 * current call stack to see whether some calling assembly matches one of them. On first use,
 * IsAllowedAssembly gathers the patterns from all such attributes on the executing assembly into
 * the static tokens cache. It then compares the full name of each stack frame's assembly against
 * those patterns. Frames from this assembly, or from assemblies with its public key token, are
 * passed over and never make the check succeed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace C1.Util.Licensing
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal sealed class C1AllowedCallerAttribute : Attribute
    {
        /// <summary>
        /// Shared cache of all patterns. It stays null while no attribute is found, so loading is
        /// retried on each call. Once attributes exist but carry no patterns it becomes an empty
        /// array, and every later check returns false.
        /// </summary>
        private static string[] tokens;

        /// <summary>
        /// The parameter hides the static field of the same name, so this stores only the
        /// per-attribute list.
        /// </summary>
        public C1AllowedCallerAttribute(params string[] tokens)
        {
            AllowedAssemblies = tokens;
        }

        private string[] AllowedAssemblies { get; set; }

        /// <summary>
        /// Maps the frame's method to the full name of the assembly of its reflected type; any
        /// missing link or exception gives null, and such frames are ignored.
        /// </summary>
        private static String GetStackframeAssemblyName(StackFrame sf)
        {
            String asmName = null;
            try
            {
                MethodBase mb = sf.GetMethod();
                if (mb != null)
                {
                    Type t = mb.ReflectedType;
                    if (t != null)
                    {
                        var asm = t.Assembly;
                        if (asm != null)
                        {
                            asmName = asm.FullName;
                        }
                    }
                }
            }
            catch
            {
                asmName = null;
            }
            return asmName;
        }

        internal static bool IsAllowedAssembly()
        {
            C1AllowedCallerAttribute[] allowedCaller = null;
            if (tokens == null)
            {
                try
                {
                    var assembly = Assembly.GetExecutingAssembly();
                    allowedCaller = assembly.GetCustomAttributes(typeof(C1AllowedCallerAttribute), false)
                    as C1AllowedCallerAttribute[];
                }
                catch
                {
                    allowedCaller = null;
                }

                if (allowedCaller != null && allowedCaller.Length > 0)
                {
                    var list = new List<string>();
                    foreach (C1AllowedCallerAttribute a in allowedCaller)
                    {
                        var t = a.AllowedAssemblies;
                        if (t != null && t.Length > 0)
                        {
                            list.AddRange(t);
                        }
                    }

                    if (list.Count > 0)
                    {
                        tokens = list.ToArray();
                    }
                    else
                    {
                        tokens = new string[] { };
                    }
                }
            }

            if (tokens != null && tokens.Length > 0)
            {
                var selfAssembly = Assembly.GetExecutingAssembly().FullName;
                // The part of the full name from 'PublicKeyToken=' to the end is what other frames
                // are compared against; if it is not found after the start, no frame is examined
                // and the result is false.
                var selfTokenIndex = selfAssembly.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
                if (selfTokenIndex > 0)
                {
                    var selfAssemblyToken = selfAssembly.Substring(selfTokenIndex);
                    var stack = new StackTrace();
                    var stackFrames = stack.GetFrames();
                    if (stackFrames != null && stackFrames.Length > 0)
                    {
                        foreach (StackFrame sf in stackFrames)
                        {
                            var assemblyName = GetStackframeAssemblyName(sf);
                            if (assemblyName != null && assemblyName != selfAssembly)
                            {
                                var tokenIndex = assemblyName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
                                // Assemblies with the same token are skipped, not counted as
                                // allowed.
                                if (assemblyName.Substring(tokenIndex) != selfAssemblyToken)
                                {
                                    foreach (var path in tokens)
                                    {
                                        // Each entry is a ';'-separated list of fragments that
                                        // must all occur in the assembly name, in order, ignoring
                                        // case. Example: 'Alpha;Beta' against 'Alpha.Beta,
                                        // Version=...' finds 'Alpha' at 0, moves index to 5, then
                                        // finds 'Beta' at 6. A missing fragment sets index to -1
                                        // and stops the scan.
                                        var paths = path.Split(new char[] { ';' });
                                        if (paths != null)
                                        {
                                            int index = 0;
                                            foreach (var item in paths)
                                            {
                                                if ((index = assemblyName.IndexOf(item, index, StringComparison.OrdinalIgnoreCase)) == -1)
                                                {
                                                    break;
                                                }
                                                else
                                                {
                                                    index += item.Length;
                                                }
                                            }

                                            // Index is non-negative here only when every fragment
                                            // matched; the first matching frame and entry ends the
                                            // whole check.
                                            if (index >= 0)
                                                return true;
                                        }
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
