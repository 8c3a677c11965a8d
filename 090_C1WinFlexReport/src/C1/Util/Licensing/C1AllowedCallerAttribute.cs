/*
 * Decides whether the current call chain comes from an assembly that an assembly-level attribute
 * lists as allowed to skip license validation. Each attribute instance carries its own tokens, and
 * IsAllowedAssembly gathers the tokens of every applied instance into a static cache. It then
 * walks the stack, skipping frames from this assembly or from assemblies with the same public key
 * token. It tests each remaining caller's full assembly name against every token, and the first
 * full match returns true.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace C1.Util.Licensing
{
    /// <summary>Allow specific code to bypass validation by apply C1AllowedCallerAttribute to Assembly.</summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal sealed class C1AllowedCallerAttribute : Attribute
    {
        /// <summary>
        /// Static cache shared by all instances, filled on the first IsAllowedAssembly call that
        /// finds attributes; while no attribute is applied it stays null and the lookup is repeated
        /// on each call.
        /// </summary>
        private static string[] tokens;
        /// <summary>Allow specific code to bypass validation.</summary>
        /// <param name="tokens">
        /// An array of tokens.
        /// This method will split each item by semicolon ';' as one "keys".
        /// In the "keys", every keyword must be matched with the StackTrace.
        /// The method will return true if any "keys" mathches.
        /// </param>
        public C1AllowedCallerAttribute(params string[] tokens)
        {
            this.AllowedAssemblies = tokens;
        }

        /// <summary>
        /// Holds only this instance's tokens; IsAllowedAssembly merges them with those of the other
        /// applied instances.
        /// </summary>
        private string[] AllowedAssemblies
        {
            get;
            set;
        }
        /// <summary>
        /// Returns the full name of the assembly that declares the frame's method. It returns null
        /// when the method, its reflected type or its assembly is missing, or when reflection
        /// throws; the caller skips such frames.
        /// </summary>
        private static string GetStackframeAssemblyName(StackFrame sf)
        {
            string assemblyName = null;
            try
            {
                var mInfo = sf.GetMethod();
                if (mInfo != null)
                {
                    var type = mInfo.ReflectedType;
                    if (type != null)
                    {
                        var asm = type.Assembly;
                        if (asm != null)
                        {
                            assemblyName = asm.FullName;
                        }
                    }
                }
            }
            catch
            {
                assemblyName = null;
            }
            return assemblyName;
        }

        internal static bool IsAllowedAssembly()
        {
            C1AllowedCallerAttribute[] attributes = null;
            if (tokens == null)
            {
                try
                {
                    attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1AllowedCallerAttribute), false)
                    as C1AllowedCallerAttribute[];
                }
                catch
                {
                    attributes = null;
                }

                // AllowMultiple lets several attributes sit on one assembly, so their token lists
                // are concatenated into one cache.
                if (attributes != null && attributes.Length > 0)
                {
                    var temp = new List<string>();
                    foreach (var attr in attributes)
                    {
                        var tks = attr.AllowedAssemblies;
                        if (tks != null && tks.Length > 0)
                        {
                            temp.AddRange(tks);
                        }
                    }

                    if (temp.Count > 0)
                    {
                        tokens = temp.ToArray();
                    }
                    else
                    {
                        tokens = Array.Empty<string>();
                    }
                }
            }

            if (tokens != null && tokens.Length > 0)
            {
                string strExecuting = System.Reflection.Assembly.GetExecutingAssembly().FullName;
                // The comparison key is the suffix from "PublicKeyToken=" to the end of the full
                // name; if that text is not found past the start, the check ends with false.
                var idx = strExecuting.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
                if (idx > 0)
                {
                    string keyToken = strExecuting.Substring(idx);
                    var sfs = new StackTrace().GetFrames();
                    if (sfs != null && sfs.Length > 0)
                    {
                        foreach (var sf in sfs)
                        {
                            var strCaller = GetStackframeAssemblyName(sf);
                            if (strCaller == strExecuting ||  // self skip
                                strCaller == null)
                                continue;

                            // A caller with the same key suffix as this assembly is skipped, so
                            // only frames from differently signed assemblies can grant the bypass.
                            var calleeKeyToken = strCaller.Substring(strCaller.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase));
                            if (calleeKeyToken == keyToken)  // caller signed with the same key, ignore
                                continue;

                            foreach (var token in tokens)
                            {
                                string[] keys = token.Split(';');
                                if (keys != null && keys.Length > 0)
                                {
                                    var pos = 0;
                                    foreach (var key in keys)
                                    {
                                        pos = strCaller.IndexOf(key, pos, StringComparison.OrdinalIgnoreCase);
                                        if (pos < 0)
                                            break;

                                        pos += key.Length;
                                    }

                                    // pos stays non-negative only if every key was found in
                                    // sequence; a missing key breaks the loop with a negative pos.
                                    if (pos >= 0)
                                    {
                                        //Allowed token, we can return.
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
