/*
 * Holds a column's style overrides as integer codes, where -1 means no override, next to copies of
 * the column's original values. Each Has* property tells whether an override is set, and the
 * matching value property decodes it. Callers should check the Has* property first, because an
 * unset visibility reads as false and an unset alignment reads as Near.
 */
namespace C1.Win.TrueDBGrid
{
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.ComponentModel.Design;
	

	internal class ColumnStyleInfo
	{
		/// <summary>
		/// -1 means no override; codes 0 to 4 are decoded by HAlign.
		/// </summary>
		internal int _useColumnStyleHAlign = (int)-1;
		internal bool _useColumnStyleDrop = false;
		internal int _useColumnStyleWidth = (int)-1;
		/// <summary>
		/// -1 means unset and 1 means visible; any other value reads as hidden in Visible.
		/// </summary>
		internal int _useColumnStyleVisible = (int)-1;
		internal bool _translate = false;

		// originals stored here
		internal string _originalCaption = string.Empty;
		internal string _originalFormat = string.Empty;
		internal string _originalEditMask = string.Empty;
		internal bool _originalDataTimeEditor = false;
		internal AlignHorzEnum _originalHAlign = AlignHorzEnum.General;
		internal int _originalWidth = (int)-1;
		internal bool _originalVisible = true;
		internal bool _originalTranslate = false;

		/// <summary>
		/// Sets overrides back to -1 or false and originals to their defaults; _originalTranslate
		/// keeps its value.
		/// </summary>
		public void Reset()
		{
			_useColumnStyleDrop = false;
			_translate = false;

			// cleared
			_useColumnStyleHAlign = (int)-1;
			_useColumnStyleWidth = (int)-1;
			_useColumnStyleVisible = (int)-1;

			// originals stored here
			_originalCaption = string.Empty;
			_originalFormat = string.Empty;
			_originalEditMask = string.Empty;
			
			// originals
			_originalDataTimeEditor = false;
			_originalHAlign = AlignHorzEnum.General;
			_originalWidth = -1;
			_originalVisible = true;
		}

		public bool HasVisible{
			get
			{
				return (_useColumnStyleVisible != (int)-1);
			}
		}

		public bool Visible{
			get
			{
				return (_useColumnStyleVisible == (int)1);
			}
		}

		public bool HasHAlign
		{
			get
			{
				return (_useColumnStyleHAlign != (int)-1);
			}
		}

		public AlignHorzEnum HAlign
		{
			get
			{
				AlignHorzEnum val = AlignHorzEnum.Near;

				// Codes outside 0 to 4, including -1, leave the Near default; for example, 2 gives
				// Center.
				switch (_useColumnStyleHAlign)
				{
					case (int)0:
					{
						val = AlignHorzEnum.General;
						break;
					}
					case (int)1:
					{
						val = AlignHorzEnum.Near;
						break;
					}
					case (int)2:
					{
						val = AlignHorzEnum.Center;
						break;
					}
					case (int)3:
					{
						val = AlignHorzEnum.Far;
						break;
					}
					case (int)4:
					{
						val = AlignHorzEnum.Justify;
						break;
					}
				}
				return val;
			}
		}

		public bool HasDropdown
		{
			get
			{
				return _useColumnStyleDrop;
			}
		}

		public bool HasWidth
		{
			get
			{
				return (_useColumnStyleWidth != (int)-1);
			}
		}

		public int Width
		{
			get
			{
				// Returns -1 when no width override is set.
				return _useColumnStyleWidth;
			}
		}
	}
}
