// Engine members 217's own input classes (RenderInputBase and its button, InputActionCollection, ActionHandlerBase)
// call and the engine (204's, read under this namespace) lacks, written from those callers: the
// document's look of its input controls and its notice of a changed input value, a style's font and colours as a
// control takes them, the engine's colour from a colour of the shared (WPF-capable) style code, a file link's target
// as a PDF link, and the reading of an object from the string form SerializeToString writes.
using System;
using System.Drawing;
using System.IO;
using System.Text;
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
	public partial class C1PrintDocument
	{
		private FormsStyleEnum _formsStyle = FormsStyleEnum.Acrobat;

		/// <summary>The look the document's input controls are drawn in.</summary>
		public FormsStyleEnum FormsStyle
		{
			get { return _formsStyle; }
			set { _formsStyle = value; }
		}

		/// <summary>Occurs when the value of an input field of the document changes (the sender is the field).</summary>
		public event EventHandler InputValueChanged;

		/// <summary>Raises <see cref="InputValueChanged"/> for <paramref name="input"/>.</summary>
		internal void OnInputValueChanged(RenderInputBase input)
		{
			EventHandler handler = InputValueChanged;
			if (handler != null)
				handler(input, EventArgs.Empty);
		}
	}

	public partial class Style
	{
		/// <summary>The style's font as a control takes it (the font stays the style's: disposing the reference leaves
		/// it alone).</summary>
		public FontRef GetFont(IScriptContext context)
		{
			return new FontRef((Font)GetPropValue(c_pidFont, context));
		}

		/// <summary>The effective text colour.</summary>
		public Color GetTextColor(IScriptContext context)
		{
			return (Color)GetPropValue(c_pidTextColor, context);
		}

		/// <summary>The effective background colour.</summary>
		public Color GetBackColor(IScriptContext context)
		{
			return (Color)GetPropValue(c_pidBackColor, context);
		}

		/// <summary>A reference to a style's font, released by Dispose.</summary>
		public sealed class FontRef : IDisposable
		{
			private Font _font;

			internal FontRef(Font font)
			{
				_font = font;
			}

			/// <summary>The font referred to.</summary>
			public Font Font
			{
				get { return _font; }
			}

			public static explicit operator Font(FontRef fontRef)
			{
				return fontRef._font;
			}

			public void Dispose()
			{
				_font = null;
			}
		}
	}

	public static partial class Utils
	{
		/// <summary>The engine's colour of a style colour: this edition's styles hold System.Drawing colours already.</summary>
		public static Color FromWpfColor(Color color)
		{
			return color;
		}
	}

	public partial class C1LinkTargetFile
	{
		/// <summary>The target as the URL of a PDF link: the file's name.</summary>
		internal string PdfURL
		{
			get { return FileName; }
		}
	}

	public abstract partial class SerializerBase
	{
		/// <summary>Reads the object <see cref="SerializeToString"/> wrote into <paramref name="s"/> (of
		/// <paramref name="type"/>, or of the stored type when null).</summary>
		public object DeserializeFromString(string s, Type type)
		{
			using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(s)))
			{
				_format = C1DocumentFormatEnum.C1d;
				_progressCur = 0;
				return InternalDeserialize(stream, null, type);
			}
		}
	}
}

namespace C1.FenleVel.Localization
{
	public partial class Strings
	{
		/// <summary>Texts of the input fields (the engine's).</summary>
		public class RenderInputBase
		{
			public class Errors
			{
				public const string SplittingNotSupported = C1.FenleVel.Strings.RenderInputBase.Errors.SplittingNotSupported;
			}
		}
	}
}
