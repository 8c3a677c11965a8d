/*
 * Lets the assembly name caller patterns that are exempt from the license check. IsAllowedAssembly
 * reads the patterns from every instance of the attribute once and caches them in a static array.
 * It then walks the current call stack, skipping frames from this assembly and from assemblies
 * signed with the same public key token. It returns true as soon as any remaining caller's full
 * name contains every ';'-separated word of some pattern, in order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace C1.Util.Licensing
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    sealed class C1AllowedCallerAttribute : Attribute
    {
        /// <summary>
        /// Each token is a ';'-separated list of words that must appear, in order, in a caller's
        /// full assembly name.
        /// </summary>
        public C1AllowedCallerAttribute(params string[] tokens)
        {
            this.AllowedAssemblies = tokens;
        }

        /// <summary>
        /// Private, so it is read only through attribute instances inside IsAllowedAssembly.
        /// </summary>
        string[] AllowedAssemblies
        {
            get;
            set;
        }

        /// <summary>
        /// Resolves a frame to the full name of the assembly that holds its reflected type. A frame
        /// without a method or type, or any reflection exception, yields null, and the caller then
        /// skips that frame.
        /// </summary>
        private static string GetStackframeAssemblyName(StackFrame sf)
        {
            string asmName = null;
            try
            {
                MethodBase methodBase = sf.GetMethod();
                if (methodBase != null)
                {
                    Type declaringType = methodBase.ReflectedType;
                    if (declaringType != null)
                    {
                        Assembly asm = declaringType.Assembly;
                        if (asm != null)
                            asmName = asm.FullName;
                    }
                }
            }
            catch
            {
                asmName = null;
            }
            return asmName;
        }

        /// <summary>
        /// Process-wide cache: null means not loaded yet, and an empty array means loaded with no
        /// patterns. When no attribute is found, it stays null and the lookup repeats on each call.
        /// </summary>
        static string[] tokens;

        internal static bool IsAllowedAssembly()
        {
            C1AllowedCallerAttribute[] attrs = null;

            if(tokens == null)
            {
                try
                {
                    attrs = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1AllowedCallerAttribute), false) as C1AllowedCallerAttribute[];
                }
                catch
                {
                    attrs = null;
                }
                 
                if (attrs != null && attrs.Length > 0)
                {
                    List<string> lst = new List<string>();
                    foreach (var attr in attrs)
                    {
                        string[] piAttrs = attr.AllowedAssemblies;
                        if (piAttrs != null && piAttrs.Length > 0)
                        {
                            lst.AddRange(piAttrs);
                        }
                    }
                    if (lst.Count > 0)
                    {
                        tokens = lst.ToArray();
                    }
                    else
                    {
                        tokens = Array.Empty<string>();
                    }
                }
            }

            // With no patterns, no caller can be allowed.
            if (tokens != null && tokens.Length > 0)
            {
                string c1KeyToken;
                var declaringAssemblyName = Assembly.GetExecutingAssembly().FullName;

                int i = declaringAssemblyName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
                if (i > 0)
                {
                    c1KeyToken = declaringAssemblyName.Substring(i);
                }
                else
                {
                    return false;
                }

                // The captured stack includes this method itself; that frame is skipped by the
                // same-assembly test below.
                var stacks = (new StackTrace()).GetFrames();
                if (stacks != null && stacks.Length > 0)
                {
                    foreach (var frame in stacks)
                    {
                        var callerAssemblyName = GetStackframeAssemblyName(frame);

                        if (callerAssemblyName == declaringAssemblyName)
                            continue;

                        if (callerAssemblyName == null)
                            continue;

                        int j = callerAssemblyName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
                        // Callers signed with the same key token as this assembly are treated as
                        // its own family and never count as allowed callers.
                        if (callerAssemblyName.Substring(j) == c1KeyToken) continue;

                        // The first pattern that matches any frame wins.
                        foreach (var token in tokens)
                        {
                            var words = token.Split(';');
                            if (words != null && words.Length > 0)
                            {
                                // x carries the search start forward, so words must occur in
                                // order. For "App;PublicKeyToken=" against "App, Version=...,
                                // PublicKeyToken=...", "App" is found at 0, so x becomes 3, and
                                // the second word is then found further along. The match is
                                // case-insensitive.
                                int x = 0;
                                foreach (var word in words)
                                {
                                    x = callerAssemblyName.IndexOf(word, x, StringComparison.OrdinalIgnoreCase);
                                    if (x < 0) break;
                                    x += word.Length;
                                }
                                // x stays non-negative only when every word was found.
                                if (x >= 0)
                                {
                                   return true;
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
