/*
 * Decides whether the current call chain passes through a permitted assembly. Assembly-level
 * instances of this attribute register name patterns into a shared static dictionary when
 * reflection constructs them. A fixed list is added first with its flag set, marking patterns that
 * may also match frames of this assembly itself. IsAllowedAssembly then walks the stack trace and
 * compares each frame's defining assembly full name against every pattern. Once at least one
 * attribute is found, the dictionary is cached in _tokens and later calls skip setup.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using C1.Util.Licensing;

namespace C1.Util.Licensing
{
	[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
	internal sealed class C1AllowedCallerAttribute : Attribute
	{
		/// <summary>
		/// Marked true by AddSelfChecked, so these patterns can match frames belonging to this
		/// assembly as well.
		/// </summary>
		private static readonly List<string> _allowedToSelfCheck = new List<string>()
		{
			"FarPoint.Win.Spread;PublicKeyToken=327c3516b1b18457",
			"FarPoint.Win.Spread;PublicKeyToken=a5fa960294d899e7",
            "GrapeCity.Spreadsheet.WinForms;PublicKeyToken=327c3516b1b18457",
            "GrapeCity.Spreadsheet.WinForms;PublicKeyToken=a5fa960294d899e7",
            "GrapeCity.Win.Spread;PublicKeyToken=327c3516b1b18457",
            "GrapeCity.Win.Spread;PublicKeyToken=a5fa960294d899e7",
            "FarPoint.SpreadDesigner;PublicKeyToken=327c3516b1b18457",
            "FarPoint.SpreadDesigner;PublicKeyToken=a5fa960294d899e7",
        };
		/// <summary>
		/// Stays null until FillTokens finds at least one attribute and a non-empty dictionary;
		/// while it is null, setup reruns on every call.
		/// </summary>
		private static IDictionary<string, bool> _tokens = null;
		private static IDictionary<string, bool> AllowedAssemblies { get; } = new Dictionary<string, bool>();

		/// <summary>
		/// Runs when GetCustomAttributes in FillTokens constructs each attribute; a pattern already
		/// present, even a self-check one, is reset to false.
		/// </summary>
		public C1AllowedCallerAttribute(params string[] tokens)
		{
			foreach (var token in tokens)
				AllowedAssemblies[token] = false;
		}

		internal static bool IsAllowedAssembly()
		{
			// Self-check entries must go in before FillTokens caches the dictionary, since both
			// steps return early once _tokens is set.
			AddSelfChecked();

			FillTokens();

			// optimization
			if (_tokens == null || _tokens.Count == 0) { return false; }

			// optimization
			string thisAssemblyQualifiedName = Assembly.GetExecutingAssembly().FullName;
			if (string.IsNullOrEmpty(thisAssemblyQualifiedName)) { return false; }

			// optimization
			string thisAssemblyToken = GetTokenFromAssemblyQualifiedName(thisAssemblyQualifiedName);
			if (string.IsNullOrEmpty(thisAssemblyToken)) { return false; }

			// optimization
			StackFrame[] stackFrames = new StackTrace().GetFrames();
			if (stackFrames == null || stackFrames.Length == 0) { return false; }

			// return result
			return stackFrames.Any(stackFrame => IsStackFrameAllowed(stackFrame, thisAssemblyQualifiedName, thisAssemblyToken));
		}

		private static void AddSelfChecked()
		{
			if (_tokens != null) return;

			foreach (var token in _allowedToSelfCheck)
				AllowedAssemblies[token] = true;
		}

		private static void FillTokens()
		{
            if (_tokens != null) return;

            C1AllowedCallerAttribute[] attributes = null;
            try
            {
                attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1AllowedCallerAttribute), false) as C1AllowedCallerAttribute[];
            }
            catch
            {
            }
			if (attributes == null || attributes.Length == 0) return;

			if (AllowedAssemblies.Count == 0) return;

			_tokens = AllowedAssemblies;
		}

		private static bool IsStackFrameAllowed(StackFrame stackFrame, string thisAssemblyQualifiedName, string thisAssemblyToken)
		{
			// get assembly name
			string stackFrameAssemblyQualifiedName = GetStackframeAssemblyName(stackFrame);
			if (string.IsNullOrEmpty(stackFrameAssemblyQualifiedName)) { return false; }
			string stackFrameToken = GetTokenFromAssemblyQualifiedName(stackFrameAssemblyQualifiedName);
			if (string.IsNullOrEmpty(stackFrameToken)) { return false; }
			// A frame counts as this assembly only when both its full name and its token part
			// equal those of the executing assembly.
			bool isThisAssembly = string.Equals(stackFrameAssemblyQualifiedName, thisAssemblyQualifiedName) && string.Equals(stackFrameToken, thisAssemblyToken);

			// return result
			return _tokens.Any(token => IsTokenAllowed(token.Key, stackFrameAssemblyQualifiedName, isThisAssembly, token.Value));
		}
		private static string GetStackframeAssemblyName(StackFrame stackFrame)
		{
			try
			{
				var method = stackFrame.GetMethod();
				if (method == null) return null;
				Type type = method.ReflectedType;
				if (type == null) return null;
				Assembly assembly = type.Assembly;
				if (assembly == null) return null;

				return assembly.FullName;
			}
			catch { }
			return null;
		}
		private static string GetTokenFromAssemblyQualifiedName(string assemblyQualifiedName)
		{
			const string tokenToken = "PublicKeyToken=";

			int tokenIndex = assemblyQualifiedName.LastIndexOf(tokenToken, StringComparison.OrdinalIgnoreCase);
			if (tokenIndex == -1) return null;
			return assemblyQualifiedName.Substring(tokenIndex);
		}
		private static bool IsTokenAllowed(string tokenString, string assemblyQualifiedName, bool isThisAssembly, bool checkThisAssembly)
		{
			// optimization
			if (isThisAssembly && !checkThisAssembly) return false;

			// optimization
			string[] tokens = tokenString.Split(';');
			if (tokens == null && tokens.Length == 0) return false;

			// get valid parts of assembly name
			int startAt = 0;
			// Each ';'-separated part must occur, ignoring case, after the end of the previous
			// one. For "X;PublicKeyToken=abc" against the name above, "X" is found at 0, the
			// search resumes at 1 and finds the token, so the result is true. A missing part
			// leaves startAt at -1.
			foreach (var token in tokens)
			{
				startAt = assemblyQualifiedName.IndexOf(token, startAt, StringComparison.OrdinalIgnoreCase);
				if (startAt == -1) break;
				startAt += token.Length;
			}

			// return result
			return startAt >= 0;
		}
	}
}
