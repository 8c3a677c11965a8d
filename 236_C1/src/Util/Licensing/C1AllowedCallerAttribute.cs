using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Linq;

namespace C1.Util.Licensing
{
#if !MOBILE
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#endif
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
    internal sealed class C1AllowedCallerAttribute : Attribute
    {
        #region "private assembly attribute."
        private static string[] tokens = null;

        public C1AllowedCallerAttribute(params string[] tokens)
        {
            this.AllowedAssemblies = tokens;
        }
        private string[] AllowedAssemblies { get; set; }

        #endregion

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
                        Assembly asm = t.Assembly;
                        if (asm != null)
                        {
                            name = asm.FullName;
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

        // reads the allowed assembly names from this assembly's attributes
        // and checks the callers on the stack against them.
        internal static bool IsAllowedAssembly()
        {
            C1AllowedCallerAttribute[] ca = null;

            if (tokens == null)
            {
                try
                {
                    Assembly asm = Assembly.GetExecutingAssembly();
                    ca = asm.GetCustomAttributes(typeof(C1AllowedCallerAttribute), false) as C1AllowedCallerAttribute[];
                }
                catch
                {
                    // ignore
                    ca = null;
                }


                // convert to the token array.
                if ((ca != null) && (ca.Length > 0))
                {
                    List<string> list = new List<string>();

                    // we have multi-attrib applied.
                    foreach (C1AllowedCallerAttribute attrib in ca)
                    {
                        string[] names = attrib.AllowedAssemblies;
                        if (names != null && names.Length > 0)
                        {
                            list.AddRange(names);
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
                string asmname = Assembly.GetExecutingAssembly().FullName;

                int at1 = asmname.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
                if (at1 > 0)
                {
                    string key1 = asmname.Substring(at1);

                    // walk the stack frames to find an allowed caller.
                    StackTrace st = new StackTrace();
                    StackFrame[] sfs = st.GetFrames();
                    if (sfs != null && sfs.Length > 0)
                    {
                        foreach (StackFrame sf in sfs)
                        {
                            // own frames are ignored.
                            string asmname2 = GetStackframeAssemblyName(sf);

                            if (asmname2 == asmname)
                                continue;

                            if (asmname2 == null)
                                continue;

                            // callers with the same public key token are skipped.
                            int at2 = asmname2.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
                            string key2 = asmname2.Substring(at2);
                            if (key1 == key2)
                                continue;

                            // match the caller name against the allowed names.
                            foreach (string tag in tokens)
                            {
                                string[] names = tag.Split(';');
                                if (names != null && names.Length > 0)
                                {
                                    int at = 0;
                                    foreach (string name in names)
                                    {
                                        at = asmname2.IndexOf(name, at, StringComparison.OrdinalIgnoreCase);

                                        // mismatched, go on with the next tag string.
                                        if (at < 0)
                                            break;

                                        // the next search starts after this match.
                                        at += name.Length;
                                    }

                                    if (at >= 0)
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
