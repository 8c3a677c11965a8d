/*
 * Builds a link annotation from its PDF dictionary: the constructor takes an action from /A, else
 * a destination from /Dest, maps the /H name to a highlighting mode and copies /QuadPoints into a
 * double array, all kept in fields behind settable properties.
 */
using System;
using System.Collections.Generic;

namespace C1.Pdf.Reader
{
	internal class PdfLink : PdfAnnotationBase
	{
		#region ctors

		public PdfLink(PdfObject pdfObject) : base(pdfObject)
		{
			Dictionary<string, object> actionDict = this.PdfObject.GetDictionary("/A");
			// Only one of the two is parsed: when /A exists, /Dest is never read and Dest stays
			// null.
			if (actionDict != null)
			{
				this._action = PdfActionBase.Parse(this.Parser, actionDict);
			}
			else
			{
				this._dest = PdfDest.Parse(this.Parser, this.PdfObject.GetValue("/Dest"));
			}
			string highlight = this.PdfObject.GetString("/H");
			switch (highlight)
			{
				case "/I":
					this._highlightingMode = PdfLinkHighlightingMode.Invert;
					break;
				case "/O":
					this._highlightingMode = PdfLinkHighlightingMode.Outline;
					break;
				case "/P":
					this._highlightingMode = PdfLinkHighlightingMode.Push;
					break;
				// A missing /H (null string) or any unrecognized name falls through to None.
				default:
					this._highlightingMode = PdfLinkHighlightingMode.None;
					break;
			}
			List<object> quadPoints = this.PdfObject.GetList("/QuadPoints");
			if (quadPoints != null && quadPoints.Count > 0)
			{
				this._quadPoints = new double[quadPoints.Count];
				for (int i = 0; i < quadPoints.Count; i++)
				{
					double val;
					// Entries that fail to parse stay 0, so the array keeps the list's length and
					// positions; for example [1, x, 3] gives {1, 0, 3}.
					if (Util.TryParseDouble(quadPoints[i], out val))
					{
						this._quadPoints[i] = val;
					}
				}
			}
		}

		#endregion

		#region fields

		PdfActionBase _action;
		PdfDest _dest;
		PdfLinkHighlightingMode _highlightingMode;
		/// <summary>
		/// Stays null when /QuadPoints is absent or empty.
		/// </summary>
		double[] _quadPoints;

		#endregion

		#region public

		public PdfActionBase Action
		{
			get
			{
				return this._action;
			}
			set
			{
				this._action = value;
			}
		}

		public PdfDest Dest
		{
			get
			{
				return this._dest;
			}
			set
			{
				this._dest = value;
			}
		}

		public PdfLinkHighlightingMode HighlightingMode
		{
			get
			{
				return this._highlightingMode;
			}
			set
			{
				this._highlightingMode = value;
			}
		}

		public double[] QuadPoints
		{
			get
			{
				return this._quadPoints;
			}
			set
			{
				this._quadPoints = value;
			}
		}

		#endregion
	}
}
