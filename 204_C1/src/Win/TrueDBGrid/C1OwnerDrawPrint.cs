using System;

using C1.TalreNex;
using System.Drawing;
using System.Drawing.Printing;

namespace C1.Win.TrueDBGrid
{
	/// <summary>
	/// This object is provided for you for use during GridPrintInfo.OwnerDrawRow event,
	/// you can use it to draw any content like color or font into the row which is currently printed.
	/// Also it lets you read the height of owner draw area with HeightInch property type of
	///	Double. The height applies only to the current row.
	/// </summary>
	public class C1OwnerDrawPrint
	{
        /// <summary>
        /// The default height (1 inch) of row in owner draw area.
        /// </summary>
        private const double DefaultHeightInch = 1d;

		/// <summary>
		/// The 850x100 <see cref="PaperSize"/> object used for the owner draw area.
		/// </summary>
		private static readonly PageSettings _tunedPageSettings;

        /// <summary>
        /// Null until StartDrawing runs, so RenderDirectText and RenderDirectImage must only be
        /// called between StartDrawing and EndDrawing.
        /// </summary>
        private RenderObject _rootObject;
        private C1PrintDocument _doc;
        /// <summary>
        /// A fresh instance reports one inch until SetHeightInch is called.
        /// </summary>
        private double _height = DefaultHeightInch;

        /// <summary>
        /// Creates an instance for the specified print document.
        /// </summary>
        internal C1OwnerDrawPrint(C1PrintDocument doc)
        {
            _doc = doc;
        }

		/// <summary>
		/// Members initialization.
		/// </summary>
		static C1OwnerDrawPrint()
		{
			// Shared by every instance and built once; PaperSize is in hundredths of an inch, so
			// 850 x 100 is an 8.5 by 1 inch area with no margins.
			_tunedPageSettings = new PageSettings();
			// The height follows DefaultHeightInch: 1.0 inch times 100 rounds to 100 hundredths.
			_tunedPageSettings.PaperSize = new PaperSize("OwnerDrawArea",
                850, (int)Math.Round(DefaultHeightInch * 100d));
			_tunedPageSettings.Margins = new Margins(0, 0, 0, 0);
		}

		private PageSettings TunedPageSettings
		{
			get
			{
				return _tunedPageSettings;
			}
		}

        /// <summary>
        /// Sets a value that represents a height of the render area.
        /// </summary>
        /// <param name="value"> The double value that specifies a value (in inches) that
        /// represents a height of the render area.</param>
        internal void SetHeightInch(double value)
        {
            // Negative heights are clamped to zero, so HeightInch is never below 0; for example
            // -0.5 becomes 0.
            if (value >= 0d)
                _height = value;
            else
                _height = 0d;
        }

        /// <summary>
        /// Gets a value that represents a height of the owner-draw area of the
        /// C1TrueDBGrid, in inches.
        /// </summary>
        public double HeightInch
        {
            get
            {
                return _height;
            }
        }

        internal void StartDrawing()
        {
            // Each call replaces the root, dropping anything drawn for the previous row, so call
            // it once per row before drawing.
            _rootObject = new RenderArea(_doc);
            // Uses the height current at this moment; a later SetHeightInch does not resize an
            // area already started.
            _rootObject.Height = new Unit(_height, UnitTypeEnum.Inch);
        }

        internal void EndDrawing()
        {
        }

        internal RenderObject GetRootObject()
        {
            return _rootObject;
        }

		/// <summary>
		/// Adds the text to the specified area of the owner draw row.
		/// </summary>
		/// <param name="x">A <see cref="RenderObject.X"/> property of the rendered text;
		/// object should be parsed into the valid Unit constructor.</param>
		/// <param name="y">A <see cref="RenderObject.Y"/> property of the rendered text;
		/// object should be parsed into the valid Unit constructor.</param>
		/// <param name="text">A <see cref="RenderText.Text"/> property of the rendered text.</param>
		/// <param name="width">A <see cref="RenderObject.Width"/> property of the rendered text;
		/// object should be parsed into the valid Unit constructor.</param>
		/// <param name="font">The font of the rendered text.</param>
		/// <param name="textColor">The text color of the rendered text.
		/// </param>
		/// <param name="horzAlign">A <see cref="AlignHorzEnum"/> used for rendered text object.</param>
		public void RenderDirectText(object x, object y, string text, object width, Font font,
            Color textColor, AlignHorzEnum horzAlign)
		{
			RenderText newText = new RenderText(_doc);

			// Left is the fallback, so Near and any value not listed below give left-aligned text.
			newText.Style.TextAlignHorz = C1.TalreNex.AlignHorzEnum.Left;
            switch (horzAlign)
			{
				case AlignHorzEnum.Far:
					{
                        newText.Style.TextAlignHorz = C1.TalreNex.AlignHorzEnum.Right;
					}
					break;
				case AlignHorzEnum.Center:
					{
                        newText.Style.TextAlignHorz = C1.TalreNex.AlignHorzEnum.Center;
					}
					break;
				case AlignHorzEnum.Justify:
					{
                        newText.Style.TextAlignHorz = C1.TalreNex.AlignHorzEnum.Justify;
					}
					break;
			}

            // Grid tags are replaced only in non-empty text; a null text throws here before any
            // object is added.
            if (text.Length > 0)
            {
                // Tags are expanded against the document, so the text is final before it is
                // assigned to the render object.
                text = C1PrintTrueDBGridNew.ReplaceGridTags(_doc, text);
            }

            newText.Text = text;
			newText.Style.Font = font;
			newText.Style.TextColor = textColor;

			// Positions and width go through their string form, so a number, a string such as
			// "1in", or anything whose ToString the Unit constructor accepts will work; a null
			// argument throws before the object is added.
			newText.Width = new Unit(width.ToString());
			newText.X = new Unit(x.ToString());
			newText.Y = new Unit(y.ToString());

            // Added to the current row's root only; nothing is drawn if StartDrawing has not run.
            _rootObject.Children.Add(newText);
        }

		/// <summary>
		/// Adds the image to the specified area of the owner draw row.
		/// </summary>
		/// <param name="x">A <see cref="RenderObject.X"/> property of the rendered text;
		/// object should be parsed into the valid Unit constructor.</param>
		/// <param name="y">A <see cref="RenderObject.Y"/> property of the rendered text;
		/// object should be parsed into the valid Unit constructor.</param>
		/// <param name="image">The image to be rendered.</param>
		/// <param name="width">A <see cref="RenderObject.Width"/> property of the rendered text;
		/// object should be parsed into the valid Unit constructor.</param>
		/// <param name="height">A <see cref="RenderObject.Height"/> property of the rendered text;
		/// object should be parsed into the valid Unit constructor.</param>
		/// <param name="imageAlign">A <see cref="BackgroundPictureDrawModeEnum"/> of the rendered
		/// image.</param>
		public void RenderDirectImage(object x, object y, Image image, object width, object height,
			BackgroundPictureDrawModeEnum imageAlign)
		{
			RenderImage newImage = new RenderImage(_doc);
			newImage.Image = image;

			// check image align
			switch (imageAlign)
			{
				// A draw mode not handled below keeps the RenderImage style defaults.
				case BackgroundPictureDrawModeEnum.Center:
					{
						newImage.Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;
						newImage.Style.ImageAlign.AlignVert = ImageAlignVertEnum.Center;
					}
					break;
				case BackgroundPictureDrawModeEnum.Stretch:
					{
						newImage.Style.ImageAlign.StretchHorz = true;
						newImage.Style.ImageAlign.StretchVert = true;
					}
					break;
				case BackgroundPictureDrawModeEnum.Tile:
					{
						newImage.Style.ImageAlign.TileHorz = true;
						newImage.Style.ImageAlign.TileVert = true;
					}
					break;
				// Fill combines centring with best fit and kept aspect ratio, so the image grows
				// to the area without distortion rather than stretching freely as Stretch does.
				case BackgroundPictureDrawModeEnum.Fill:
					{
						newImage.Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;
						newImage.Style.ImageAlign.AlignVert = ImageAlignVertEnum.Center;

						newImage.Style.ImageAlign.BestFit = true;
						newImage.Style.ImageAlign.KeepAspectRatio = true;

						newImage.Style.ImageAlign.StretchHorz = true;
						newImage.Style.ImageAlign.StretchVert = true;
					}
					break;
			}

			// As for text, units come from ToString, so width and height accept any value the Unit
			// constructor can parse.
			newImage.Width = new Unit(width.ToString());
			newImage.Height = new Unit(height.ToString());
			newImage.X = new Unit(x.ToString());
			newImage.Y = new Unit(y.ToString());

			_rootObject.Children.Add(newImage);
		}

        /// <summary>
        /// Reserved for adding a line to the specified area of the owner draw row;
        /// currently draws nothing.
        /// </summary>
        /// <param name="fromX">An x-coordinate of the start point of the line.</param>
        /// <param name="fromY">An y-coordinate of the start point of the line.</param>
        /// <param name="toX">An x-coordinate of the end point of the line.</param>
        /// <param name="toY">An y-coordinate of the end point of the line.</param>
        /// <param name="color">The color of the line.</param>
        /// <param name="width">The thickness of the line.</param>
        public void RenderDirectLine(object fromX, object fromY, object toX, object toY,
            Color color, double width)
        {
        }
	}
}
