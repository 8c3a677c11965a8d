using System.Drawing.Drawing2D;
using System.Windows.Forms.VisualStyles;
using System.Security.Permissions;

namespace C1.Win.C1Ribbon
{
	#region OfficeColors

	/// <summary>
	/// Indicates the theme color scheme of a <see cref="C1Ribbon"/> control utilizing the VisualStyle.Office2007 visual style.
	/// </summary>
	public enum ThemeColor
	{
		/// <summary>
		/// Azure theme color.
		/// </summary>
		Azure = 0,

		/// <summary>
		/// Blue theme color.
		/// </summary>
		Blue = 1,

		/// <summary>
		/// Green theme color.
		/// </summary>
		Green = 2,

		/// <summary>
		/// Orange theme color.
		/// </summary>
		Orange = 3,

		/// <summary>
		/// Orchid theme color.
		/// </summary>
		Orchid = 4,

		/// <summary>
		/// Red theme color.
		/// </summary>
		Red = 5,

		/// <summary>
		/// Teal theme color.
		/// </summary>
		Teal = 6,

		/// <summary>
		/// Violet theme color.
		/// </summary>
		Violet = 7
	}

	/// <summary>
	/// Indicates the theme color lightness of a <see cref="C1Ribbon"/> control utilizing the VisualStyle.Office2007 visual style.
	/// </summary>
	public enum ThemeLightness
	{
		/// <summary>
		/// Dark gray theme color.
		/// </summary>
		DarkGray = 0,

		/// <summary>
		/// Light gray theme color.
		/// </summary>
		LightGray = 1,

		/// <summary>
		/// White theme color.
		/// </summary>
		White = 2
	}

	/// <summary>
	/// Describes the visual styles supported by the <see cref="C1Ribbon"/> control.
	/// </summary>
	public enum VisualStyle
	{
		/// <summary>
		/// Custom style.
		/// </summary>
		Custom = 0,

		/// <summary>
		/// The Office 2007 black visual style.
		/// </summary>
		Office2007Black = 1,

		/// <summary>
		/// The Office 2007 blue visual style.
		/// </summary>
		Office2007Blue = 2,

		/// <summary>
		/// The Office 2007 silver visual style.
		/// </summary>
		Office2007Silver = 3,

		/// <summary>
		/// The Office 2010 black visual style.
		/// </summary>
		Office2010Black = 4,

		/// <summary>
		/// The Office 2010 blue visual style.
		/// </summary>
		Office2010Blue = 5,

		/// <summary>
		/// The Office 2010 silver visual style.
		/// </summary>
		Office2010Silver = 6,

		/// <summary>
		/// The Windows 7 visual style.
		/// </summary>
		Windows7 = 7
	}

	#endregion
}
