/*
 * Checks whether any method on the current call stack comes from an assembly named in this
 * attribute, applied one or more times to the executing assembly. IsAllowedAssembly reads the
 * attributes once and caches their strings in the static tokens array. It then walks the stack
 * frames and skips any frame whose assembly is the executing one, cannot be resolved, or carries
 * the same PublicKeyToken part. Each remaining frame's assembly full name is matched against the
 * tokens. A token is a semicolon-separated list of fragments that must all appear, in order and
 * ignoring case.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Collections.Generic;

namespace C1.Util.Licensing
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal sealed class C1AllowedCallerAttribute : Attribute
    {
        /// <summary>
        /// Cached allowed-caller strings from all attributes. It stays null when the assembly has
        /// no such attribute, so in that case the lookup is repeated on every call.
        /// </summary>
        static string[] tokens;

        public C1AllowedCallerAttribute(params string[] tokens)
        {
            this.AllowedAssemblies = tokens;
        }

        private string[] AllowedAssemblies
        {
            get;
            set;
        }

        /// <summary>
        /// Resolves a frame to the full name of its method's ReflectedType assembly. It returns
        /// null when the method, type or assembly is missing, or when any step throws.
        /// </summary>
        private static string GetStackframeAssemblyName(StackFrame sf) {
            string assemblyName = null;

            try {
                MethodBase method = sf.GetMethod();

                if ( method != null ) {
                    Type type = method.ReflectedType;

                    if ( type != null ) {
                        Assembly asm = type.Assembly;
                        if ( asm != null ) {
                            assemblyName = asm.FullName;
                        }
                    }
                }
            }
            catch {
                assemblyName = null;
            }

            return assemblyName;
        }

        internal static bool IsAllowedAssembly() {
            C1AllowedCallerAttribute[] att = null;

            if ( tokens == null ) {
                try {
                    att = Assembly.GetExecutingAssembly().GetCustomAttributes( typeof( C1AllowedCallerAttribute ), false ) as C1AllowedCallerAttribute[];
                }
                catch {
                    att = null;
                }

                if ( att != null && att.Length > 0 ) {
                    List<string> tok = new List<string>();

                    // Merges every attribute's strings into one list. For example, attributes
                    // ("A") and ("B;C") give tokens {"A", "B;C"}.
                    for ( int i = 0; i < att.Length; i++ ) {

                        string[] allowedAsms = att[i].AllowedAssemblies;
                        if ( allowedAsms != null && allowedAsms.Length > 0 ) {
                            tok.AddRange( allowedAsms );
                        }
                    }

                    if ( tok.Count > 0 ) {
                        tokens = tok.ToArray();
                    }
                    else {
                        tokens = Array.Empty<string>();
                    }
                }
            }

            if (tokens != null && tokens.Length > 0 )
            {
                string controlAssemblyFullName = Assembly.GetExecutingAssembly().FullName;
                // Takes the executing assembly's name from the last "PublicKeyToken=" to the end.
                // If that text is absent or sits at index 0, no frame is checked and the method
                // returns false.
                int pos = controlAssemblyFullName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
                if (pos > 0)
                {
                    string str = controlAssemblyFullName.Substring(pos);
                    StackFrame[] sf = new StackTrace().GetFrames();
                    if (sf != null && sf.Length > 0)
                    {
                        for (int i = 0; i < sf.Length; i++)
                        {
                            StackFrame sframe = sf[i]; 
                            string stackframeAsmName = GetStackframeAssemblyName(sframe);
                            if ( controlAssemblyFullName == stackframeAsmName || stackframeAsmName == null )
                                continue;
                            int pos1 = stackframeAsmName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
                            string str1 = stackframeAsmName.Substring( pos1 );
                            // A caller signed with the same key token as the executing assembly is
                            // skipped rather than matched.
                            if ( str1 == str )
                                continue;
                            for (int j = 0; j < tokens.Length; j++)
                            {
                                string[] t = tokens[j].Split(';');
                                if (t != null && t.Length > 0)
                                {
                                    int startIndex = 0;
                                    for (int ii = 0; ii < t.Length; ii++)
                                    {
                                        startIndex = stackframeAsmName.IndexOf(t[ii], startIndex, StringComparison.OrdinalIgnoreCase);
                                        if (startIndex == -1)
                                            break;
                                        startIndex += t[ii].Length;
                                    }
                                    // startIndex is non-negative only if every fragment was found
                                    // in order. The first frame that matches any token ends the
                                    // search with true.
                                    if (startIndex != -1)
                                        return true;
                                }
                            }

                        }
                    }
                }
            }
            // Reached when there are no tokens, the key token part is missing, or no outside frame
            // matches.
            return false;
        }
    }
}
