/*
 * Formats diagnostic messages with optional time, calling method and indentation, and sends them
 * to the system trace listeners or to an in-memory buffer. Methods marked Conditional("TRACE") and
 * their call sites are dropped when the TRACE symbol is not defined. The WriteLine variants funnel
 * into WriteLine(string, TraceMessageParameters), which builds the text and passes it to
 * WriteToOutput. Indent is shared static state, raised and lowered in pairs by WriteAll or by
 * callers, and nothing is synchronized.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using SmartAssembly.Attributes;

namespace C1.LiveLinq
{
	[DoNotObfuscateType]
	internal static class Trace
	{
		private static TextWriter _bufferWriter;
		private static StringBuilder _buffer;
		private const int methodNameLength = 70;
		private static int _indent;
		private const int IndentSize = 4;

		/// <summary>
		/// Walks the stack from the innermost frame and returns the first method that is not
		/// declared in a type named Trace, not in the assemblies of int or StringBuilder, and not
		/// named DynamicCall; returns null if none qualifies.
		/// </summary>
		private static MethodBase FindCallingMethod()
		{
			StackFrame[] frames = new StackTrace().GetFrames();
			if (frames == null)
				return null;
			foreach (StackFrame frame in frames)
			{
				MethodBase method = frame.GetMethod();
				if (method.DeclaringType.Name != "Trace" && method.DeclaringType.Assembly != (typeof(int)).Assembly && method.DeclaringType.Assembly != (typeof(StringBuilder)).Assembly && method.Name != "DynamicCall")
				{
					return method;
				}
			}
			return null;
		}

		[Conditional("TRACE")]
		public static void WriteLine(string message, TraceMessageParameters parameters)
		{
			// Message length plus 30 is only an initial capacity; the builder grows as needed.
			var builder = new StringBuilder(message.Length + 30);
			if ((parameters & TraceMessageParameters.ShowTime) == TraceMessageParameters.ShowTime)
				builder.Append(DateTime.Now.ToLongTimeString()).Append('\t');
			// Default is tested as a bit pattern, so it matches whenever all its flags are set in
			// parameters.
			if ((parameters & TraceMessageParameters.Default) == TraceMessageParameters.Default)
			{
				int defaultInfoStartPoint = builder.Length;
				MethodBase info = FindCallingMethod();
				// Pads the Type.Method text to 70 columns so messages line up; longer names get no
				// padding.
				builder.Append(info.DeclaringType.Name).Append('.').Append(info.Name);
				int count = builder.Length - defaultInfoStartPoint;
				if (count < methodNameLength)
					builder.Append(' ', methodNameLength - count);
			}
			// Indent counts levels and AppendIndent multiplies by IndentSize, so level 2 yields 8
			// spaces.
			AppendIndent(builder, Indent);
			int offset = builder.Length;
			int next = 0;
			int current;
			// Splits at each Environment.NewLine: each segment is copied, ended with a newline and
			// followed by indentation for the next; text after the last separator is appended
			// after the loop.
			while ((current = message.IndexOf(Environment.NewLine, next)) != -1)
			{
				builder.Append(message, next, current - next);
				builder.AppendLine();
				AppendIndent(builder, offset);
				next = current + Environment.NewLine.Length;
			}
			builder.Append(message, next, message.Length - next);
			WriteToOutput(builder.ToString());
		}

		private static void AppendIndent(StringBuilder msg, int indent)
		{
			msg.Append(' ', indent * IndentSize);
		}

		private static void WriteToOutputOmittingBuffering(string msg)
		{
			System.Diagnostics.Trace.WriteLine(msg);
		}

		private static void WriteToOutput(string msg)
		{
			// UseBuffer is read at every write, so switching it redirects only later messages.
			if (!UseBuffer)
			{
				WriteToOutputOmittingBuffering(msg);
				return;
			}
			// The buffer is created lazily on the first buffered write; until then the buffer
			// helpers below do nothing or return empty text.
			if (_bufferWriter == null)
			{
				_buffer = new StringBuilder();
				_bufferWriter = new StringWriter(_buffer);
			}
			_bufferWriter.WriteLine(msg);
		}

		public static bool UseBuffer
		{
			get;
			set;
		}

		[DoNotObfuscate]
		public static void FlushBuffer()
		{
			// Writes all buffered text as one trace message and leaves the buffer intact;
			// ClearBuffer empties it.
			if (_buffer == null)
				return;
			WriteToOutputOmittingBuffering(_buffer.ToString());
		}

		public static void ClearBuffer()
		{
			if (_buffer == null)
				return;
			_buffer.Remove(0, _buffer.Length);
		}

		public static void CopyBufferTo(TextWriter destination)
		{
			if (_buffer == null)
				return;
			destination.Write(_buffer.ToString());
		}

		public static string BufferAsString()
		{
			if (_buffer == null)
				return String.Empty;
			return _buffer.ToString();
		}

		[Conditional("TRACE")]
		public static void WriteLineIf(bool condition, string message)
		{
			if (condition)
				WriteLine(message);
		}

		[Conditional("TRACE")]
		public static void WriteLineIf(bool condition, string format, params object[] args)
		{
			// The format is expanded with the invariant culture only when the condition holds.
			if (condition)
				WriteLine(format.InvariantFormat(args));
		}

		[Conditional("TRACE")]
		public static void WriteLine(string format, params object[] args)
		{
			WriteLine(format.InvariantFormat(args));
		}

		[Conditional("TRACE")]
		public static void WriteLine(string message)
		{
			  // Plain messages get the caller prefix through the Default parameters.
			  WriteLine(message, TraceMessageParameters.Default);
		}

		[Conditional("TRACE")]
		public static void WriteLine(object obj, TraceMessageParameters parameters)
		{
			WriteLine(Convert.ToString(obj), parameters);
		}

		[Conditional("TRACE")]
		public static void WriteAllIf(bool condition, string header, IEnumerable items)
		{
			if(condition)
				WriteAll(header, items);
		}

		[Conditional("TRACE")]
		public static void WriteAll(string header, IEnumerable items)
		{
			WriteAll(header, items, TraceMessageParameters.Default);
		}

		[Conditional("TRACE")]
		public static void WriteAll(string header, IEnumerable items, TraceMessageParameters parameters)
		{
			if (!String.IsNullOrEmpty(header))
			{
				WriteLine(header, parameters);
				IncrementIndent();
			}

			using (IDisposable enumerator = items.GetEnumerator() as IDisposable)
			{
			}

			// The enumerator is walked by hand, with a finally that disposes it if it implements
			// IDisposable, as foreach would.
			IEnumerator itemEnumerator = items.GetEnumerator();
			try
			{
				int i = 0;
				while (itemEnumerator.MoveNext())
				{
					// Each item prints as index, value and runtime type name, such as "0. abc:
					// String", without caller prefix since parameters is None.
					WriteLine(itemEnumerator.Current == null ? i + ". null" : i + ". " + itemEnumerator.Current + ": " + itemEnumerator.Current.GetType().Name, TraceMessageParameters.None);
					i++;
				}
			}
			finally
			{
				var disposable = itemEnumerator as IDisposable;
				if (disposable != null)
					disposable.Dispose();
			}
			// The separator uses the default parameters, so it carries the caller prefix, and is
			// written before the indent is lowered.
			WriteLine("---------");

			// The indent is lowered only if it was raised; an exception during enumeration skips
			// this step and leaves the level raised.
			if (!String.IsNullOrEmpty(header))
				DecrementIndent();
		}

		private static int Indent
		{
			get { return _indent; }
			set
			{
				_indent = value;
			}
		}

		[Conditional("TRACE")]
		public static void IncrementIndent()
		{
			Indent++;
		}

		[Conditional("TRACE")]
		public static void DecrementIndent()
		{
			Indent--;
		}

		public static void WriteCallStack()
		{
			// Joins Type.Method of each method from GetCallStack with " <-- " and writes the chain
			// as one line.
			WriteLine(ReflectionExtensions.GetCallStack().ConcatString(m => m.DeclaringType.Name + "." + m.Name, " <-- "));
		}

		/// <summary>
		/// Checks a BooleanSwitch named after the type, without the generic arity suffix, then
		/// recurses into base and declaring types until one is enabled; List`1 is checked under the
		/// name List.
		/// </summary>
		public static bool IsEnabledFor(Type type)
		{
			if (type.IsGenericType)
				type = type.GetGenericTypeDefinition();
			string typeName = type.Name;
			if (type.IsGenericTypeDefinition)
			{
				int end = typeName.LastIndexOf('`');
				if (end != -1)
					typeName = typeName.Substring(0, end);
			}
			// A new BooleanSwitch is built on every call, and its Enabled value comes from the
			// switch configuration.
			if (new BooleanSwitch(typeName, "Tracing in the {0} type".InvariantFormat(typeName)).Enabled)
				return true;
			return type.BaseType != null && IsEnabledFor(type.BaseType) || type.DeclaringType != null && IsEnabledFor(type.DeclaringType);
		}
	}
}
