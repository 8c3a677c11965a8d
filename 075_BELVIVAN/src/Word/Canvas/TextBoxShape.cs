using System.Windows;
using BELVIVAN.Word.Objects;

namespace BELVIVAN.Word.Canvas
{
	/// <summary>
	/// Text box shape with inner margins, a text flow direction and an optional next box in a
	/// chain.
	/// </summary>
	internal class TextBoxShape : FilledShape
	{
		#region Ctors

		/// <summary>
		/// Creates an instance of the <see cref="TextBoxShape"/> class.
		/// </summary>
		public TextBoxShape()
			: this(null, null, 0, 0, -1, -1)
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="TextBoxShape"/> class.
		/// </summary>
		/// <param name="text">Text of the <see cref="TextBoxShape"/> object.</param>
		public TextBoxShape(string text)
			: this(null, text, 0, 0, -1, -1)
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="TextBoxShape"/> class.
		/// </summary>
		/// <param name="text">Text of the <see cref="TextBoxShape"/> object.</param>
		/// <param name="x">x-coordinate of the upper-left corner of the <see cref="TextBoxShape"/> object.</param>
		/// <param name="y">y-coordinate of the upper-left corner of the <see cref="TextBoxShape"/> object.</param>
		public TextBoxShape(string text, int x, int y)
			: this(null, text, x, y, -1, -1)
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="TextBoxShape"/> class.
		/// </summary>
		/// <param name="text">Text of the <see cref="TextBoxShape"/> object.</param>
		/// <param name="x">x-coordinate of the upper-left corner of the <see cref="TextBoxShape"/> object.</param>
		/// <param name="y">y-coordinate of the upper-left corner of the <see cref="TextBoxShape"/> object.</param>
		/// <param name="width">Width of the <see cref="TextBoxShape"/> object.</param>
		/// <param name="height">Height of the <see cref="TextBoxShape"/> object.</param>
		public TextBoxShape(string text, int x, int y, int width, int height)
			: this(null, text, x, y, width, height)
		{
		}
		/// <summary>
		/// Creates an instance of the <see cref="TextBoxShape"/> class.
		/// </summary>
		/// <param name="container">Containing <see cref="IShapeContainer"/> object.</param>
		/// <param name="text">Text of the <see cref="TextBoxShape"/> object.</param>
		/// <param name="x">x-coordinate of the upper-left corner of the <see cref="TextBoxShape"/> object.</param>
		/// <param name="y">y-coordinate of the upper-left corner of the <see cref="TextBoxShape"/> object.</param>
		/// <param name="width">Width of the <see cref="TextBoxShape"/> object.</param>
		/// <param name="height">Height of the <see cref="TextBoxShape"/> object.</param>
		public TextBoxShape(IShapeContainer container, string text, int x, int y, int width, int height)
			: base(container)
		{
			// get text to set and compute default size
			string text2set = (text != null) ? text : string.Empty;
			// A negative width or height is replaced by the measured size of the text in 10-point
			// Times New Roman. Null text is measured as an empty string.
			if (width < 0 || height < 0)
			{
				var font = new Font("Times New Roman", 10);
				var size = ElbeLioDocument.MeasureText(text2set, font);
				if (width < 0) width = (int)System.Math.Round(size.Width);
				if (height < 0) height = (int)System.Math.Round(size.Height);
			}

			// initialize rectangle
			this.Rectangle = new Rect(x, y, width, height);

			// initialize text properties
			_textLeft = 4500;
			// These defaults match the DefaultValue attributes on the margin properties. Keep the
			// two in step.
			_textTop = 2340;
			_textRight = 4500;
			_textBottom = 2340;
			_textFlow = RtfTextFlow.LeftToRight;
		}
		/// <summary>
		/// This constructor and the next one leave the margins at 0 and the text flow at the enum's
		/// zero value. They do not take the defaults set by the public constructor.
		/// </summary>
		internal TextBoxShape(IShapeContainer container)
			: base(container)
		{
		}
		internal TextBoxShape(IShapeContainer container, RtfParagraphContent content)
			: base(container)
		{
			this.Content = content;
		}
		#endregion Ctors

		#region Public Properties
		int _textLeft;
		int _textTop;
		int _textRight;
		int _textBottom;
		RtfTextFlow _textFlow;
		TextBoxShape _nextTextBox;

		/// <summary>
		/// Gets or sets the text flow of the <see cref="TextBoxShape"/> object.
		/// </summary>
		[System.ComponentModel.DefaultValue(RtfTextFlow.LeftToRight)]
		public RtfTextFlow TextFlow
		{
			get { return _textFlow; }
			set { _textFlow = value; }
		}

		/// <summary>
		/// Gets or sets the spacing between the inside left edge of the <see cref="TextBoxShape"/> object and the text.
		/// </summary>
		[System.ComponentModel.DefaultValue(4500)]
		public int TextMarginLeft
		{
			get { return _textLeft; }
			set { _textLeft = value; }
		}

		/// <summary>
		/// Gets or sets the spacing between the inside top edge of the <see cref="TextBoxShape"/> object and the text.
		/// </summary>
		[System.ComponentModel.DefaultValue(2340)]
		public int TextMarginTop
		{
			get { return _textTop; }
			set { _textTop = value; }
		}

		/// <summary>
		/// Gets or sets the spacing between the inside right edge of the <see cref="TextBoxShape"/> object and the text.
		/// </summary>
		[System.ComponentModel.DefaultValue(4500)]
		public int TextMarginRight
		{
			get { return _textRight; }
			set { _textRight = value; }
		}

		/// <summary>
		/// Gets or sets the spacing between the inside bottom edge of the <see cref="TextBoxShape"/> object and the text.
		/// </summary>
		[System.ComponentModel.DefaultValue(2340)]
		public int TextMarginBottom
		{
			get { return _textBottom; }
			set { _textBottom = value; }
		}

		/// <summary>
		/// Gets or sets the next <see cref="TextBoxShape"/> object in the chain.
		/// </summary>
		public TextBoxShape NextTextBox
		{
			get { return _nextTextBox; }
			set { _nextTextBox = value; }
		}
		#endregion Public Properties

		#region Internal
		internal override ShapeType ShapeType
		{
			get { return ShapeType.TextBox; }
		}

		internal override AnchorType AnchorType
		{
			get { return AnchorType.Default; }
		}
		#endregion Internal
	}
}
