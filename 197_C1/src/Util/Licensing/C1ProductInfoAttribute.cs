using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;

namespace C1.Util.Licensing
{
    /// <summary>
    /// This C1ProductInfoAttribure class is used to store the ProductCode/ProductGUID infor for each product.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class C1ProductInfoAttribute : Attribute
    {
        private string _productCode;
        private string _productGUID;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ProductInfoAttribute"/> class.
        /// </summary>
        /// <param name="productCode">C1 Product Code</param>
        /// <param name="productGUID">C1 Product GUID</param>
        public C1ProductInfoAttribute(string productCode, string productGUID)
        {
            _productCode = productCode;
            _productGUID = productGUID;
        }
        /// <summary>
        /// Gets Product Code
        /// </summary>
        public string ProductCode
        {
            get
            {
                return _productCode;
            }
        }
        /// <summary>
        /// Gets Product GUID
        /// </summary>
        public string ProductGUID
        {
            get
            {
                return _productGUID;
            }
        }

        /// <summary>
        /// Method of GetProductInfoAttributes
        /// </summary>
        /// <returns>the ProductCode and ProductGUID info</returns>
        public static C1ProductInfoAttribute[] GetProductInfoAttributes()
        {
            // Only attributes on this assembly are read, not on callers; the cast yields an array
            // of this attribute type.
            return Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1ProductInfoAttribute), false) as C1ProductInfoAttribute[];
        }
    }

    /// <summary>
    /// Use of this attribute tells the licensing code to trust the licences if the caller assembly is among the
    /// tokens specified. This is useful in scenario where license file is required to be distributed to the end 
    /// users which is to be used in read-only scenario.
    /// </summary>
    /// <example>
    /// [assembly: C1AllowedCaller("MyAssembly")] -- allows all assemblies whose full name contains "MyAssembly"
    /// [assembly: C1AllowedCaller("MyAssembly", "MyOtherAssembly")] -- allows 2 different assemblies.
    /// </example>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal sealed class C1AllowedCallerAttribute : Attribute
    {
        /// <summary>
        /// Tokens are cached in a static field shared by all instances and filled once on first
        /// check.
        /// </summary>
        private static string[] tokens = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1AllowedCallerAttribute"/> class.
        /// </summary>
        /// <param name="tokens">indicate an array of strings, like "MyAssembly", "MyOtherAssembly" etc. If callers's strong name assembly contains the token(s), the control or the component is opened without license file.</param>
        public C1AllowedCallerAttribute(params string[] tokens)
        {
            this.AllowedAssemblies = tokens;
        }

        private string[] AllowedAssemblies { get; set; }

        /// <summary>
        /// Returns the full name of the assembly declaring the frame's method, or null if any step
        /// is unavailable or throws.
        /// </summary>
        private static string GetStackframeAssemblyName(StackFrame sf)
        {
            string tfName = null;
            try
            {
                MethodBase method = sf.GetMethod();
                if (method != null)
                {
                    Type declaring = method.ReflectedType;
                    if (declaring != null)
                    {
                        Assembly callerAssembly = declaring.Assembly;
                        if (callerAssembly != null)
                        {
                            tfName = callerAssembly.FullName;
                        }
                    }
                }
            }
            catch
            {
                tfName = null;
            }
            return tfName;
        }

        /// <summary>
        /// Indicates if the current assembly is marked with this attribute and allows for the current stack trace.
        /// </summary>
        internal static bool IsAllowedAssembly()
        {
            C1AllowedCallerAttribute[] attributes = null;

            // The cache is only filled when at least one attribute exists; otherwise tokens stays
            // null and the attributes are read again on every call.
            if (tokens == null)
            {
                try
                {
                    attributes =
                        Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1AllowedCallerAttribute), false) as
                        C1AllowedCallerAttribute[];
                }
                catch
                {
                    attributes = null;
                }

                if (attributes != null && attributes.Length > 0)
                {
                    List<string> lst = new List<string>();
                    foreach (var att in attributes)
                    {
                        string[] arr = att.AllowedAssemblies;
                        if (arr != null && arr.Length > 0)
                            lst.AddRange(arr);
                    }
                    if (lst.Count > 0)
                        tokens = lst.ToArray();
                    else
                        tokens = new string[] { };
                }
            }

            if (tokens != null && tokens.Length > 0)
            {
                string entryFullName = Assembly.GetExecutingAssembly().FullName;
                // The public key token suffix identifies assemblies signed with the same key as
                // this one.
                int idx = entryFullName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
                // An assembly name without a key token never allows any caller.
                if (idx > 0)
                {
                    string keytoken = entryFullName.Substring(idx);
                    StackFrame[] stack = new StackTrace().GetFrames();
                    if (stack != null && stack.Length > 0)
                    {
                        foreach (StackFrame sf in stack)
                        {
                            string name = GetStackframeAssemblyName(sf);
                            // Frames from this assembly are skipped since it cannot authorise
                            // itself.
                            if (name != entryFullName && name != null)
                            {
                                idx = name.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
                                // Frames from other assemblies with the same key token are
                                // skipped, so only outside callers are matched.
                                if (name.Substring(idx) == keytoken)
                                {
                                    continue;
                                }

                                foreach (string s in tokens)
                                {
                                    // A token may hold several parts separated by ';', which must
                                    // all appear in the caller's name in that order, ignoring
                                    // case.
                                    string[] arr = s.Split(';');
                                    if (arr != null && arr.Length > 0)
                                    {
                                        bool match = true;
                                        int last = 0;
                                        foreach (string token in arr)
                                        {
                                            // Each search starts after the previous match, so
                                            // "A;B" matches "A.x.B" but not "B.x.A".
                                            last = name.IndexOf(token, last, StringComparison.OrdinalIgnoreCase);
                                            if (last < 0)
                                            {
                                                match = false;
                                                break;
                                            }
                                            else
                                            {
                                                last += token.Length;
                                            }
                                        }

                                        if (match)
                                        {
                                            // One matching frame anywhere on the stack is enough
                                            // to allow the call.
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
