/*
 * Assembly attribute that lists caller patterns, plus a static check that uses the current call
 * stack to decide whether a caller outside this assembly matches one of them. IsAllowedAssembly
 * reads the attributes on the executing assembly, merges their patterns into a static cache, then
 * walks the stack frames. Frames from this assembly, frames with no resolvable assembly, and
 * frames whose assembly has the same public key token are passed over. The first other frame that
 * matches any pattern gives true; otherwise the result is false.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;

namespace C1.Util.Licensing
{

    /// <summary>
    /// An attribute indicating which callers in the object's callstack are allowed to use it. 
    /// Specified in the main assembly of the component concerned.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal sealed class C1AllowedCallerAttribute : Attribute
    {
        /// <summary>
        /// Shared cache of the pattern strings from every attribute on the executing assembly. It
        /// is null until first filled, and an empty array when the attributes carry no patterns.
        /// </summary>
        static string[] tokens;

        /// <summary>
        /// Instantiates the object with an array of fully qualified assembly names.
        /// </summary>
        /// <param name="tokens">
        /// Fully qualified assembly names. A direct caller to the object whose assembly matches any of these names is allowed 
        /// (must include version, pubkey, etc.).
        /// </param>
        public C1AllowedCallerAttribute(params string[] tokens)
        {
            // The parameter hides the static field, so this sets only the instance list; the
            // shared cache is filled later by IsAllowedAssembly.
            AllowedAssemblies = tokens;
        }

        private string[] AllowedAssemblies { get; set; }

        /// <summary>
        /// Follows the frame's method to its reflected type's assembly and returns that assembly's
        /// full name, or null when any link in that chain is missing or the lookup throws.
        /// </summary>
        static string GetStackframeAssemblyName(StackFrame sf)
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
                        Assembly assy = t.Assembly;
                        if (assy != null)
                        {
                            name = assy.FullName;
                        }
                    }
                }
                return name;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Determine if an access is from a caller that is allowed by any C1AllowedCallerAttribute declared in the main assy of the calling assy.
        /// </summary>
        /// <returns>True iff the caller is deemed allowed by one of the attributes.</returns>
        internal static bool IsAllowedAssembly()
        {
            C1AllowedCallerAttribute[] attList = null;

            // Attributes are read only while the cache is null; once it is filled, even with an
            // empty array, later calls reuse it.
            if (tokens == null)
            {
                try
                {
                    attList = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1AllowedCallerAttribute), false) as C1AllowedCallerAttribute[];
                }
                catch
                {
                    attList = null;
                }
                if (attList != null && attList.Length > 0)
                {
                    List<string> attLst = new List<string>();
                    foreach (C1AllowedCallerAttribute att in attList)
                    {
                        string[] attTokens = att.AllowedAssemblies;
                        if (attTokens != null && attTokens.Length > 0)
                        {
                            attLst.AddRange(attTokens);
                        }
                    }
                    if (attLst.Count > 0)
                    {
                        tokens = attLst.ToArray();
                    }
                    else
                    {
                        tokens = Array.Empty<string>();
                    }
                }
            }
            if (tokens != null && tokens.Length > 0)
            {
                string assyName = Assembly.GetExecutingAssembly().FullName;
                // With no patterns, or when this assembly's full name has no PublicKeyToken part
                // after its start, the result is false. vcomppubkey holds the name's tail from
                // that key onward.
                int iToken = assyName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
                if (iToken > 0)
                {
                    string vcomppubkey = assyName.Substring(iToken);
                    StackTrace stackTrace = new StackTrace();
                    StackFrame[] stackframeLst = stackTrace.GetFrames();
                    if (stackframeLst != null && stackframeLst.Length > 0)
                    {
                        foreach (StackFrame sf in stackframeLst)
                        {
                            string sfa = GetStackframeAssemblyName(sf);
                            // Frames from this assembly and unresolved frames are skipped. Frames
                            // whose key tail equals this assembly's are also skipped, so only
                            // callers signed with a different key are checked against the
                            // patterns.
                            if (sfa != assyName && sfa != null)
                            {
                                iToken = sfa.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
                                if (sfa.Substring(iToken) != vcomppubkey)
                                {
                                    foreach (string att in tokens)
                                    {
                                        // Each pattern is split on ';', and its parts must occur
                                        // in sfa in that order, case-insensitively, with each
                                        // search starting after the previous match. For example,
                                        // pattern "A;B" matches "A, Version=1, B" but not "B, A".
                                        // v stays non-negative only if every part was found.
                                        string[] tokenLst = att.Split(';');
                                        if (tokenLst != null && tokenLst.Length > 0)
                                        {
                                            int v = 0;
                                            foreach (string t in tokenLst)
                                            {
                                                v = sfa.IndexOf(t, v, StringComparison.OrdinalIgnoreCase);
                                                if (v < 0)
                                                {
                                                    break;
                                                }
                                                v += t.Length;
                                            }
                                            if (v >= 0)
                                            {
                                                return true;
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
            // Reached when no frame matched, or when there were no patterns or no key token.
            return false;
        }

    }
}
