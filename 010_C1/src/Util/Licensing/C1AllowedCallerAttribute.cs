/*
 * Decides whether the current call stack contains an outside assembly that is listed as an allowed
 * caller. IsAllowedAssembly first gathers the token strings from every C1AllowedCallerAttribute on
 * the executing assembly into a static cache. It then walks the stack, skipping frames from this
 * assembly and from any assembly with the same public key token. It returns true for the first
 * remaining frame whose assembly full name matches a token. A token is a semicolon-separated list
 * of fragments that must appear in that name in order, compared case-insensitively.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Collections.Generic;
using SmartAssembly.Attributes;

namespace C1.Util.Licensing
{
	[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	sealed class C1AllowedCallerAttribute : Attribute
	{
		/// <summary>
		/// Static cache shared by every call. It stays null, and is re-read on each call, while no
		/// attribute is found on the assembly. An empty array means the attributes exist but list
		/// no tokens.
		/// </summary>
		static string[] tokens;
		public C1AllowedCallerAttribute(params string[] tokens)
		{
			AllowedAssemblies = tokens;
		}
		 string[] AllowedAssemblies { get; set; }

		 /// <summary>
		 /// Returns null when the frame has no method, the method has no reflected type, or reading
		 /// them throws. The caller skips such frames.
		 /// </summary>
		 static string GetStackframeAssemblyName(StackFrame sf)
		 {
			 string assemblyFullName = null;
			 try
			 {
				 // some methods like DynamicInvoke can throw exceptions 
				 MethodBase info = sf.GetMethod();
				 if (info != null)
				 {
					 Type t = info.ReflectedType;
					 if (t != null)
					 {
						 Assembly asm = t.Assembly;
						 if (asm != null)
						 {
							 assemblyFullName = asm.FullName;
						 }
					 }
				 }
			 }
			 catch
			 {
				 assemblyFullName = null;
			 }
			 return assemblyFullName;
		 }

		 internal static bool IsAllowedAssembly()
		 {
			 C1AllowedCallerAttribute[] atts = null;
			 if (tokens == null) 
			 {
				 try
				 {
					 atts = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1AllowedCallerAttribute), false) as C1AllowedCallerAttribute[];
				 }
				 catch { atts = null; }

				 if (atts != null && atts.Length > 0)
				 {
					 List<string> rets = new List<string>();
					 foreach (var att in atts) 
					 { 
						 var allowedAssemblies = att.AllowedAssemblies;
						 if (allowedAssemblies != null && allowedAssemblies.Length > 0)
						 {
							 rets.AddRange(allowedAssemblies);
						 }
					 }
					 if (rets.Count > 0)
					 {
						 tokens = rets.ToArray();
					 }
					 else 
					 {
						 tokens = new string[] { };
					 }
				 }
			 }

			 if (tokens != null && tokens.Length > 0)
			 {
				 // The key portion runs from the last "PublicKeyToken=" to the end of the full
				 // name. If the marker is not found, the method returns false without inspecting
				 // the stack.
				 string thisName = Assembly.GetExecutingAssembly().FullName;
				 int pos = thisName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
				 if (pos > 0)
				 {
					 string thisKey = thisName.Substring(pos);
					 StackTrace stackTrace = new StackTrace();
					 StackFrame[] frames = stackTrace.GetFrames();
					 if (frames != null && frames.Length > 0)
					 {
						 foreach (StackFrame sf in frames)
						 {
							 string sfName = GetStackframeAssemblyName(sf);
							 // Frames from this assembly are skipped, and so are frames from
							 // assemblies signed with the same key.
							 if (sfName == thisName) continue;
							 if (sfName == null) continue;
							 int spos = sfName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
							 if (sfName.Substring(spos) == thisKey)
							 {
								 continue;
							 }

							 foreach (string token in tokens)
							 {
								 // Each fragment is searched from just past the previous match.
								 // With token "Foo;Bar" and caller "Foo.Bar, Version=...", "Foo"
								 // is found at 0 and xpos becomes 3, then "Bar" is found at 4. A
								 // fragment that is missing sets xpos to -1, and the next token is
								 // tried.
								 string[] treeTokens = token.Split(';');
								 if (treeTokens != null && treeTokens.Length > 0)
								 {
									 int xpos = 0;
									 foreach (string treeToken in treeTokens)
									 {
										 xpos = sfName.IndexOf(treeToken, xpos, StringComparison.OrdinalIgnoreCase);
										 if (xpos < 0) 
											 break;
										 xpos += treeToken.Length;
									 }
									 // An empty fragment always matches, because IndexOf of an
									 // empty string returns the start index.
									 if (xpos >= 0)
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
