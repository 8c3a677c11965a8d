using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Globalization;
using System.Collections.Generic;
using System.Text;
using C1.Win.C1Themes;
using C1.Win.C1SuperTooltip;
using C1.Util.Win;
using GardeRel;
using GardeRel.Classes;

namespace GardeRel.Utils
{
	public static class Utils
	{
		#region constants
		/// <summary>
		/// Width limit used by the four-argument SetTooltip overload; wider images are scaled down
		/// in proportion.
		/// </summary>
		private const int c_MaxTooltipImageWidth = 200;
		private const int c_MaxTooltipImageHeight = 150;
		/// <summary>
		/// Fallback base names used by CheckName and CheckDisplayName when the requested name is
		/// null or empty; a numeric suffix is still added on collision.
		/// </summary>
		private const string c_DefProp = "Prop";
		private const string c_DefDisplayName = "Prop";
		/// <summary>
		/// Pixel sizes of the metafile canvas for background and color previews; the same numbers
		/// are also passed to SetTooltip as the size limit.
		/// </summary>
		private const int c_TooltipBackgroundWidth = 200;
		private const int c_TooltipBackgroundHeight = 100;
		private const int c_TooltipColorWidth = 200;
		private const int c_TooltipColorHeight = 100;
		#endregion

		#region variables
		private static int _tooltipImageKey = 0;
		/// <summary>
		/// Assembly that GetImage reads from when the caller passes a null assembly.
		/// </summary>
		public static readonly Assembly GardeRelAssembly = typeof(DesignerData).Assembly;
		/// <summary>
		/// Read from resources when the type initializes; EmptyColorCaption is the default caption
		/// for empty colors in GetColorDisplayText and TryParseColorFromDisplayText.
		/// </summary>
		public static string TransparentColorCaption = Strings.TransparentColor;
		public static string EmptyColorCaption = Strings.EmptyColor;
		/// <summary>
		/// Message drawn by DrawInvalidBackground.
		/// </summary>
		static private string BackgroundNotCompletelyDefined = Strings.BackgroundNotCompletelyDefined;
		#endregion

		#region functions
		#region control extensions
		static private List<string> HiddenControls
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// A ProductPropBag counts as hidden when HiddenControls exists and holds its name;
		/// otherwise the item's own Hidden flag decides.
		/// </summary>
		public static bool IsHidden(ThemeItem ti)
		{
			if (ti is ProductPropBag && HiddenControls != null
				&& HiddenControls.Contains(ti.Name))
			{
				return true;
			}
			return ti.Hidden;
		}

		/// <summary>
		/// Walks up from the control itself, so a control that is already a T is returned as is;
		/// the first match going upward wins.
		/// </summary>
		public static T GetParentOfType<T>(Control control)
			where T : class
		{
			while (control != null)
			{
				if (control is T)
				{
					break;
				}
				control = control.Parent;
			}

			// When no match is found the loop ends with control null, and the cast yields null.
			return (control as T);
		}

		#endregion

		/// <summary>
		/// Depth-first search of descendants only; the starting control itself is never compared.
		/// Each child is checked before its own subtree, then the next sibling follows. Only
		/// controls whose handle already exists are compared, because reading Control.Handle would
		/// otherwise create one.
		/// </summary>
		public static Control FindChildControl(Control control, IntPtr childHandle)
		{
			if (!control.HasChildren)
			{
				return null;
			}

			for (int i = 0; i < control.Controls.Count; i++)
			{
				Control control2 = control.Controls[i];
				if (control2.IsHandleCreated && control2.Handle == childHandle)
				{
					return control.Controls[i];
				}

				Control control3 = FindChildControl(control2, childHandle);
				if (control3 != null)
				{
					return control3;
				}
			}

			return null;
		}

		/// <summary>
		/// Returns the deepest control whose bounds contain the screen point, or null when even the
		/// starting control misses. Children are tried in Controls order, so when siblings overlap
		/// the one at the lower index, which is the top of the z-order, wins.
		/// </summary>
		public static Control FindControl(Control control, int x, int y)
		{
			// RectangleToScreen maps the control's area into screen coordinates, so x and y must
			// be screen coordinates too.
			if (control.RectangleToScreen(new Rectangle(0, 0, control.Width, control.Height)).Contains(x, y) == false)
			{
				return null;
			}

			if (control.HasChildren)
			{
				for (int i = 0; i < control.Controls.Count; i++)
				{
					Control control2 = FindControl(control.Controls[i], x, y);
					if (control2 != null)
					{
						return control2;
					}
				}
			}

			// No child contains the point, so this control is the deepest hit.
			return control;
		}

		#region tooltips
		/// <summary>
		/// Paints a bordered swatch of the color into a new metafile and shows it as an image-only
		/// tooltip, with no caption.
		/// </summary>
		public static void SetColorTooltip(C1SuperTooltip tooltip, Control control, Color color)
		{
			// The screen DC only serves as the reference device for creating the metafile; it is
			// released straight away, and drawing then goes through a Graphics opened on the
			// metafile.
			IntPtr dc = Win32.GetDC(IntPtr.Zero);
			Rectangle r = new Rectangle(0, 0, c_TooltipColorWidth, c_TooltipColorHeight);
			Metafile image = new Metafile(dc, r, MetafileFrameUnit.Pixel, EmfType.EmfPlusOnly);
			Win32.ReleaseDC(IntPtr.Zero, dc);
			using (Graphics g = Graphics.FromImage(image))
			using (SolidBrush brush = new SolidBrush(color))
			{
				DrawColorMark(g, color, true, r);
			}

			SetTooltip(tooltip, control, null, image, c_TooltipColorWidth, c_TooltipColorHeight);
		}

		/// <summary>
		/// With a null background the tooltip's images and text are cleared, so no preview remains
		/// for the control.
		/// </summary>
		public static void SetBackgroundTooltip(C1SuperTooltip tooltip,
			Control control, ThemeBackground themeBackground)
		{
			if (themeBackground != null)
			{
				IntPtr dc = Win32.GetDC(IntPtr.Zero);
				Rectangle r = new Rectangle(0, 0, c_TooltipBackgroundWidth, c_TooltipBackgroundHeight);
				Metafile image = new Metafile(dc, r, MetafileFrameUnit.Pixel, EmfType.EmfPlusOnly);
				Win32.ReleaseDC(IntPtr.Zero, dc);
				using (Graphics g = Graphics.FromImage(image))
				{
					DrawBackground(g, themeBackground, r);
				}

				SetTooltip(tooltip, control, null, image, c_TooltipBackgroundWidth, c_TooltipBackgroundHeight);
			}
			else
			{
				tooltip.Images.Clear();
				tooltip.SetToolTip(control, null);
			}
		}

		/// <summary>
		/// Resets the tooltip first, then sets text only, or an image cell padded next to the text.
		/// When both the image and the text are missing, the tooltip stays cleared.
		/// </summary>
		public static void SetValueStateTooltip(Control control, C1SuperTooltip tooltip, Image image, string text)
		{
			tooltip.Images.Clear();
			tooltip.SetToolTip(control, null);
			if (image != null || !string.IsNullOrEmpty(text))
			{
				if (image == null)
				{
					tooltip.SetToolTip(control, string.Format("<table><tr><td>{0}</td></tr></table>", text));
				}
				else
				{
					// The key is taken from TooltipImageKey and then incremented, so the next
					// image gets a new key.
					tooltip.Images.Add(TooltipImageKey.ToString(), image);
					tooltip.SetToolTip(control,
						string.Format("<table><tr><td style=\"padding-right: 4px;\"><img src='res://{0}'></td><td>{1}</td></tr></table>",
						TooltipImageKey, text));
					TooltipImageKey++;
				}
			}
		}

		public static void SetTooltip(C1SuperTooltip tooltip,
			Control control, string caption, Image image)
		{
			SetTooltip(tooltip, control, caption, image, c_MaxTooltipImageWidth, 100);
		}

		/// <summary>
		/// Builds a one-column HTML table with an optional caption row and an optional image row.
		/// An image larger than maxWidth×maxHeight is shown scaled with its aspect ratio kept; a
		/// smaller one is shown at its own size.
		/// </summary>
		public static void SetTooltip(C1SuperTooltip tooltip,
			Control control, string caption, Image image, int maxWidth, int maxHeight)
		{
			StringBuilder sb = new StringBuilder("<table>");
			if (!string.IsNullOrEmpty(caption))
			{
				sb.Append(string.Format("<tr><td>{0}</td></tr>", caption));
			}

			if (image != null)
			{
				// Clearing first leaves only the current image in the tooltip's image collection.
				tooltip.Images.Clear();
				tooltip.Images.Add(_tooltipImageKey.ToString(), image);
				int w = image.Width;
				int h = image.Height;
				if ((w > maxWidth) || (h > maxHeight))
				{
					// Divides both sides by the larger overshoot ratio. For example, a 400×100
					// image with limits 200×100 gives d = max(2, 1) = 2, so it is shown at 200×50.
					double d = Math.Max(
						(double)w / (double)maxWidth,
						(double)h / (double)maxHeight);
					sb.Append(string.Format("<tr><td><img width=\"{0}\" height=\"{1}\" src='res://{2}'></td></tr>", (int)(w/d), (int)(h/d), _tooltipImageKey));
				}
				else
				{
					sb.Append(string.Format("<tr><td><img src='res://{0}'></td></tr>", _tooltipImageKey));
				}

				_tooltipImageKey++;
			}

			sb.Append("</table>");

			tooltip.SetToolTip(control, sb.ToString());
		}

		public static void SetTooltip(C1SuperTooltip tooltip,
			Control control, string caption, string text)
		{
		}
		#endregion

		#region control extensions
		/// <summary>
		/// True only for a strict ancestor, because the walk starts at control.Parent and so a
		/// control is never its own parent. With a null parent the walk always ends at null, so the
		/// result is true.
		/// </summary>
		public static bool IsParentFor(Control parent, Control control)
		{
			control = control.Parent;
			while (control != null && control != parent)
			{
				control = control.Parent;
			}

			return control == parent;
		}
		#endregion

		#region propertybag properties

		/// <summary>
		/// Turns display text into an identifier. Letters, digits and underscores are kept; every
		/// other character is dropped; a character right after a space is upper-cased; and an
		/// underscore is prefixed when the first character is not a letter or an underscore. "my
		/// prop-2" gives "myProp2", and "3 d" gives "_3D".
		/// </summary>
		public static string NameFromDisplayName(string displayName)
		{
			if (string.IsNullOrEmpty(displayName))
			{
				return string.Empty;
			}

			StringBuilder sb = new StringBuilder();
			if (!char.IsLetter(displayName[0]) && (displayName[0] != '_'))
			{
				sb.Append("_");
			}

			// Only a space sets raise; any other dropped character clears it, so "a-b" gives "ab"
			// rather than "aB". The first character is never upper-cased.
			bool raise = false;

			for (int i = 0; i < displayName.Length; i++)
			{
				if (char.IsLetterOrDigit(displayName[i]) || (displayName[i] == '_'))
				{
					if (raise)
					{
						sb.Append(char.ToUpper(displayName[i]));
					}
					else
					{
						sb.Append(displayName[i]);
					}

					raise = false;
				}
				else
				{
					if (displayName[i] == ' ')
					{
						raise = true;
					}
					else
					{
						raise = false;
					}
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Inserts a space before every upper-case letter after the first character. "BackColor"
		/// becomes "Back Color", and a run of capitals is split too, so "HTMLText" becomes "H T M L
		/// Text".
		/// </summary>
		public static string DisplayNameFromName(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return string.Empty;
			}

			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < name.Length; i++)
			{
				if (i == 0)
				{
					sb.Append(name[i]);
				}
				else if (char.IsUpper(name[i]))
				{
					sb.Append(" ");
					sb.Append(name[i]);
				}
				else
				{
					sb.Append(name[i]);
				}
			}

			return sb.ToString();
		}
		#endregion

		/// <summary>
		/// Returns a new list of the non-null items that have no ancestor elsewhere in the list.
		/// Identical duplicates are both kept, because IndexOfThemeItemParent ignores the item
		/// itself. The cost is quadratic in the list length.
		/// </summary>
		public static List<ThemeItem> SelectTopParents(IList<ThemeItem> list)
		{
			List<ThemeItem> result = new List<ThemeItem>();
			foreach (ThemeItem ti in list)
			{
				if (ti == null)
				{
					continue;
				}

				if (IndexOfThemeItemParent(list, ti) == -1)
				{
					result.Add(ti);
				}
			}

			return result;
		}

		/// <summary>
		/// Works in place from the end, so RemoveAt never shifts an entry that is still to be
		/// visited. It removes nulls, and any entry that equals or descends from an earlier
		/// non-null entry. Only earlier entries are compared, so [A, child of A, A] becomes [A],
		/// while [child of A, A] is left unchanged.
		/// </summary>
		public static void SelectTopParents2(List<ThemeItem> list)
		{
			for (int i = list.Count - 1; i >= 0; i--)
			{
				ThemeItem ti = list[i];
				if (ti != null)
				{
					bool bFound = false;
					for (int j = 0; j < i; j++)
					{
						if ((list[j] != null)
							&& ((list[j] == ti) || ti.IsChildFor(list[j])))
						{
							bFound = true;
							break;
						}
					}

					if (!bFound)
					{
						continue;
					}
				}

				// Reached for null entries and for entries covered by an earlier one.
				list.RemoveAt(i);
			}
		}

		/// <summary>
		/// Index of the first non-null entry that is the item itself or one of its ancestors, as
		/// IsChildFor reports; -1 when none matches.
		/// </summary>
		public static int IndexOfThemeItem(IList<ThemeItem> list, ThemeItem themeItem)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] == null)
				{
					continue;
				}

				if ((themeItem == list[i]) || themeItem.IsChildFor(list[i]))
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Like IndexOfThemeItem, but the item itself does not count, so only a true ancestor
		/// matches.
		/// </summary>
		public static int IndexOfThemeItemParent(IList<ThemeItem> list, ThemeItem themeItem)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] == null)
				{
					continue;
				}

				if ((themeItem != list[i]) && themeItem.IsChildFor(list[i]))
				{
					return i;
				}
			}

			return -1;
		}

		public static string GetItemDescription(ThemeItem themeItem)
		{
			return themeItem.Description;
		}

		/// <summary>
		/// DisplayName wins unless it is null or empty; then Name is used.
		/// </summary>
		public static string GetItemDisplayName(ThemeItem themeItem)
		{
			if (!string.IsNullOrEmpty(themeItem.DisplayName))
			{
				return themeItem.DisplayName;
			}

			return themeItem.Name;
		}

		/// <summary>
		/// Builds a backslash-separated path of display names, from the item up to but not
		/// including the root, the first ancestor with no parent. For Root &gt; Buttons &gt;
		/// Normal, it starts at "Normal", prepends "Buttons\" because Buttons has a parent, then
		/// stops at Root, giving "Buttons\Normal".
		/// </summary>
		public static string GetItemFullDisplayName(ThemeItem themeItem)
		{
			StringBuilder sb = new StringBuilder(GetItemDisplayName(themeItem));
			while (true)
			{
				themeItem = themeItem.Parent;
				if ((themeItem != null) && (themeItem.Parent != null))
				{
					sb.Insert(0, "\\");
					sb.Insert(0, GetItemDisplayName(themeItem));
				}
				else
				{
					break;
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Linear scan with string.Compare, which is culture-sensitive and case-sensitive; the
		/// first match wins, and null is returned when nothing matches.
		/// </summary>
		public static ThemeItem FindThemeItemByDisplayName(ThemeItemCollection tic, string displayName)
		{
			foreach (ThemeItem ti in tic)
			{
				if (string.Compare(GetItemDisplayName(ti), displayName) == 0)
				{
					return ti;
				}
			}

			return null;
		}

		/// <summary>
		/// Returns the name unchanged when no child of parent uses it. Otherwise it strips the
		/// trailing digits and counts up from their value until a free name appears: a taken "Prop"
		/// tries "Prop1", "Prop2", and so on, and a taken "Item09" tries "Item10". A digit run
		/// beyond the int range makes int.Parse throw.
		/// </summary>
		public static string CheckDisplayName(ThemeItem parent, string displayName)
		{
			if (string.IsNullOrEmpty(displayName))
			{
				displayName = c_DefDisplayName;
			}

			if (!parent.HasChildren || (FindThemeItemByDisplayName(parent.Children, displayName) == null))
			{
				return displayName;
			}

			// Afterwards i is the index of the last non-digit character, or -1 when the whole name
			// is digits. For example, "123" gives a prefix of "" and id 123, so the first try is
			// "124".
			int i = displayName.Length - 1;
			for (; i >= 0; i--)
			{
				if (char.IsDigit(displayName, i) == false)
				{
					break;
				}
			}

			int id = 0;
			if (i != displayName.Length - 1)
			{
				id = int.Parse(displayName.Substring(i + 1));
			}

			string ss = displayName.Substring(0, i + 1);
			while (true)
			{
				id++;
				if (FindThemeItemByDisplayName(parent.Children, ss + id.ToString()) == null)
				{
					return ss + id.ToString();
				}
			}
		}

		/// <summary>
		/// Same suffix scheme as CheckDisplayName, but it checks Children.Contains on the name. A
		/// null or childless parent returns the name unchanged.
		/// </summary>
		public static string CheckName(ThemeItem parent, string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				name = c_DefProp;
			}

			if ((parent == null) || !parent.HasChildren || !parent.Children.Contains(name))
			{
				return name;
			}

			int i = name.Length - 1;
			for (; i >= 0; i--)
			{
				if (char.IsDigit(name, i) == false)
				{
					break;
				}
			}

			int id = 0;
			if (i != name.Length - 1)
			{
				id = int.Parse(name.Substring(i + 1));
			}

			string ss = name.Substring(0, i+1);
			while (true)
			{
				id++;
				if (parent.Children.Contains(ss + id.ToString()) == false)
				{
					return ss + id.ToString();
				}
			}
		}

		#region static functions
		/// <summary>
		/// Returns null when the resource is missing, and a null assembly falls back to
		/// GardeRelAssembly. The stream is left open, which Image.FromStream needs for the life of
		/// the image.
		/// </summary>
		public static Image GetImage(Assembly assembly, string resourceName)
		{
			if (assembly == null)
			{
				assembly = GardeRelAssembly;
			}
			Stream s = assembly.GetManifestResourceStream(resourceName);
			if (s == null)
			{
				return null;
			}

			return Image.FromStream(s);
		}

		public static Image GetImage(string resourceName)
		{
			return GetImage(null, resourceName);
		}

		/// <summary>
		/// The message is a composite format string filled from args and shown under the
		/// application caption; literal braces in it must be doubled.
		/// </summary>
		public static DialogResult MMessage(IWin32Window owner, string message, MessageBoxButtons buttons, MessageBoxIcon icon, params object[] args)
		{
			return MessageBox.Show(owner, string.Format(message, args), Strings.ApplicationCaption, buttons, icon);
		}

		public static void MError(IWin32Window owner, string message, params object[] args)
		{
			MMessage(owner, message, MessageBoxButtons.OK, MessageBoxIcon.Error, args);
		}
		#endregion

		/// <summary>
		/// The filter offers both theme extensions and defaults to "c1themez". The caller owns the
		/// returned dialog and must dispose it.
		/// </summary>
		public static OpenFileDialog CreateThemeOpenDialog()
		{
			return new OpenFileDialog()
			{
				Title = Strings.OpenThemeDialogCaption,
				DefaultExt = "c1themez",
				Filter = string.Format(Strings.ThemeDialogFilter, "c1theme", "c1themez")
			};
		}

		/// <summary>
		/// Compares exact Type identity, so nullable forms such as int? give false.
		/// </summary>
		public static bool IsIntType(Type type)
		{
			return (type == typeof(byte)) || (type == typeof(int)) || (type == typeof(short))
				|| (type == typeof(long)) || (type == typeof(uint))
				|| (type == typeof(ushort)) || (type == typeof(ulong));
		}

		/// <summary>
		/// Checks the boxed runtime type; null gives false. This set matches the cases in AsDecimal
		/// and AsNumber, so a true result here means neither of them throws InvalidCastException.
		/// </summary>
		public static bool IsNumber(object obj)
		{
			return (obj is byte) || (obj is int) || (obj is short) || (obj is long)
				|| (obj is uint) || (obj is ushort) || (obj is ulong) || (obj is decimal)
				|| (obj is float) || (obj is double);
		}

		/// <summary>
		/// Unboxes to the exact boxed type before widening, since unboxing to any other type
		/// throws. A float or double that is NaN, infinite or outside the decimal range throws
		/// OverflowException on conversion; null and non-numeric input reach the final throw.
		/// </summary>
		public static decimal AsDecimal(object obj)
		{
			if (obj is byte)
			{
				return (byte)obj;
			}

			if (obj is int)
			{
				return (int)obj;
			}

			if (obj is short)
			{
				return (short)obj;
			}

			if (obj is long)
			{
				return (long)obj;
			}

			if (obj is uint)
			{
				return (uint)obj;
			}

			if (obj is ushort)
			{
				return (ushort)obj;
			}

			if (obj is ulong)
			{
				return (ulong)obj;
			}

			if (obj is decimal)
			{
				return (decimal)obj;
			}

			if (obj is float)
			{
				return (decimal)(float)obj;
			}

			if (obj is double)
			{
				return (decimal)(double)obj;
			}

			throw new InvalidCastException();
		}

		/// <summary>
		/// Like AsDecimal, but converts to double; large long, ulong and decimal values can lose
		/// precision.
		/// </summary>
		public static double AsNumber(object obj)
		{
			if (obj is byte)
			{
				return (byte)obj;
			}

			if (obj is int)
			{
				return (int)obj;
			}

			if (obj is short)
			{
				return (short)obj;
			}

			if (obj is long)
			{
				return (long)obj;
			}

			if (obj is uint)
			{
				return (uint)obj;
			}

			if (obj is ushort)
			{
				return (ushort)obj;
			}

			if (obj is ulong)
			{
				return (ulong)obj;
			}

			if (obj is decimal)
			{
				return (double)(decimal)obj;
			}

			if (obj is float)
			{
				return (float)obj;
			}

			if (obj is double)
			{
				return (double)obj;
			}

			throw new InvalidCastException();
		}

		/// <summary>
		/// Produces the text that TryParseColorFromDisplayText reads back. An empty color gives the
		/// caption, a named color gives its name, and any other color gives "R; G; B", or "A; R; G;
		/// B" when not opaque; for example, FromArgb(128, 255, 0, 0) gives "128; 255; 0; 0".
		/// </summary>
		public static string GetColorDisplayText(Color c, string emptyColorCaption)
		{
			if (string.IsNullOrEmpty(emptyColorCaption))
			{
				emptyColorCaption = EmptyColorCaption;
			}

			if (c.IsEmpty)
			{
				return emptyColorCaption;
			}

			if (c.IsNamedColor)
			{
				return c.Name;
			}

			if (c.A == 255)
			{
				return string.Format("{0}; {1}; {2}", c.R, c.G, c.B);
			}
			else
			{
				return string.Format("{0}; {1}; {2}; {3}", c.A, c.R, c.G, c.B);
			}
		}

		/// <summary>
		/// Accepts the empty-color caption, #RRGGBB or #AARRGGBB, 0x[AA]BBGGRR, a plain Win32
		/// integer, a KnownColor name, and "r;g;b" or "a;r;g;b" in decimal. The caption is compared
		/// before trimming, so caption text padded with spaces does not match it. On false, value
		/// is Color.Empty.
		/// </summary>
		public static bool TryParseColorFromDisplayText(string s, string emptyColorCaption, out Color value)
		{
			if (string.IsNullOrEmpty(emptyColorCaption))
			{
				emptyColorCaption = EmptyColorCaption;
			}

			value = Color.Empty;

			if (s == emptyColorCaption)
			{
				return true;
			}

			s = s.Trim();
			int i, a, r, g, b;
			// Each channel is two hex digits, so every value stays within 0..255. For example,
			// "#80FF0000" gives a = 0x80, r = 0xFF, g = 0 and b = 0.
			if (s.StartsWith("#"))
			{
				// #AARRGGBB
				if ((s.Length != 7) && (s.Length != 9))
				{
					return false;
				}

				i = 1;
				if (s.Length == 9)
				{
					if (!int.TryParse(s.Substring(i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out a))
					{
						return false;
					}
					i += 2;
				}
				else
				{
					a = 255;
				}

				if (!int.TryParse(s.Substring(i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out r))
				{
					return false;
				}
				i += 2;

				if (!int.TryParse(s.Substring(i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out g))
				{
					return false;
				}
				i += 2;

				if (!int.TryParse(s.Substring(i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b))
				{
					return false;
				}

				value = Color.FromArgb(a, r, g, b);
				return true;
			}
			else if (s.StartsWith("0x"))
			{
				// 0xAABBGGRR
				if ((s.Length != 8) && (s.Length != 10))
				{
					return false;
				}

				i = 2;
				if (s.Length == 10)
				{
					if (!int.TryParse(s.Substring(i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out a))
					{
						return false;
					}
					i += 2;
				}
				else
				{
					a = 255;
				}

				if (!int.TryParse(s.Substring(i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b))
				{
					return false;
				}
				i += 2;

				if (!int.TryParse(s.Substring(i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out g))
				{
					return false;
				}
				i += 2;

				if (!int.TryParse(s.Substring(i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out r))
				{
					return false;
				}

				value = Color.FromArgb(a, r, g, b);
				return true;
			}
			else
			{
				// ColorTranslator.FromWin32 reads the integer as a COLORREF with red in the low
				// byte, so "255" gives red.
				if (int.TryParse(s, out i))
				{
					value = ColorTranslator.FromWin32(i);
					return true;
				}
				else
				{
					string[] strings = s.Split(';');

					if (strings.Length == 1)
					{
						if (string.IsNullOrEmpty(strings[0]))
						{
							return false;
						}

						try
						{
							// The name is matched case-insensitively; a failed parse throws, and
							// that exception is turned into false.
							KnownColor kc = (KnownColor)Enum.Parse(typeof(KnownColor), strings[0], true);
							value = Color.FromKnownColor(kc);
							return true;
						}
						catch
						{
							return false;
						}
					}
					else if (strings.Length == 3)
					{
						// r;g;b
						i = 0;

						if (!int.TryParse(strings[i++].Trim(), out r) || (r < 0) || (r > 255))
						{
							return false;
						}

						if (!int.TryParse(strings[i++].Trim(), out g) || (g < 0) || (g > 255))
						{
							return false;
						}

						if (!int.TryParse(strings[i++].Trim(), out b) || (b < 0) || (b > 255))
						{
							return false;
						}

						value = Color.FromArgb(r, g, b);
						return true;
					}
					else if (strings.Length == 4)
					{
						// a;r;g;b
						i = 0;

						if (!int.TryParse(strings[i++].Trim(), out a) || (a < 0) || (a > 255))
						{
							return false;
						}

						if (!int.TryParse(strings[i++].Trim(), out r) || (r < 0) || (r > 255))
						{
							return false;
						}

						if (!int.TryParse(strings[i++].Trim(), out g) || (g < 0) || (g > 255))
						{
							return false;
						}

						if (!int.TryParse(strings[i++].Trim(), out b) || (b < 0) || (b > 255))
						{
							return false;
						}

						value = Color.FromArgb(a, r, g, b);
						return true;
					}
					else
					{
						return false;
					}
				}
			}
		}

		/// <summary>
		/// Draws an optional two-pixel frame, dark gray outside and white inside, and fills the
		/// rest. An empty color gets a gray-and-white hatch, Transparent gets white with a red
		/// diagonal, and a color with alpha below 255 is drawn over white so its translucency shows
		/// against a fixed base.
		/// </summary>
		public static void DrawColorMark(Graphics g, Color color, bool showBorder, Rectangle r)
		{
			Rectangle rc = r;
			if (showBorder)
			{
				g.DrawRectangle(Pens.DarkGray, r.X, r.Y, r.Width - 1, r.Height - 1);
				g.DrawRectangle(Pens.White, r.X + 1, r.Y + 1, r.Width - 3, r.Height - 3);
				rc = Rectangle.Inflate(r, -2, -2);
			}

			if (color.IsEmpty)
			{
				using (HatchBrush hb = new HatchBrush(HatchStyle.WideDownwardDiagonal, Color.Gray, Color.White))
				{
					// Anchoring the hatch origin to the rectangle's corner keeps the pattern the
					// same wherever the swatch is drawn.
					g.RenderingOrigin = new Point(r.X, r.Y);
					g.FillRectangle(hb, rc);
				}
			}
			else if (color == Color.Transparent)
			{
				using (Pen pen = new Pen(Color.Red, 3))
				{
					g.FillRectangle(Brushes.White, rc);

					// Graphics.Clip returns a copy of the clip region. The line is clipped to the
					// inner rectangle so it cannot cross the frame, then the saved region is put
					// back and disposed.
					Region region = g.Clip;
					g.IntersectClip(rc);
					g.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Top);
					g.Clip = region;
					region.Dispose();
				}
			}
			else
			{
				if (color.A < 255)
				{
					g.FillRectangle(Brushes.White, rc);
				}

				using (SolidBrush brush = new SolidBrush(color))
				{
					g.FillRectangle(brush, rc);
				}
			}
		}

		/// <summary>
		/// Copies in 16 KB chunks until Read returns 0; neither stream is rewound or closed.
		/// </summary>
		public static void CopyStream(Stream source, Stream dest)
		{
			byte[] buffer = new byte[16384];
			int c;
			while ((c = source.Read(buffer, 0, buffer.Length)) != 0)
			{
				dest.Write(buffer, 0, c);
			}
		}

		/// <summary>
		/// Reads the whole file into memory so the file is closed once the image exists, and the
		/// MemoryStream stays alive for the image. Any failure, including a missing file or bad
		/// image data, returns null after disposing the buffer.
		/// </summary>
		public static Image LoadImage(string fileName)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				return null;                
			}

			MemoryStream ms = null;
			try
			{
				using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					ms = new MemoryStream();
					Utils.CopyStream(fs, ms);
					return Image.FromStream(ms);
				}
			}
			catch (Exception)
			{
				if (ms != null)
				{
					ms.Dispose();
				}
				return null;
			}
		}

		/// <summary>
		/// Format is "Name; Size[; Style]" with the size in invariant culture and two decimals, so
		/// Arial 9pt Bold gives "Arial; 9.00; Bold". Combined styles print as "Bold, Italic", which
		/// has no semicolon, so StringToFont can read it back.
		/// </summary>
		public static string FontToString(Font font)
		{
			string s = string.Format("{0}; {1}",
				font.Name,
				font.Size.ToString("0.00", CultureInfo.InvariantCulture));

			FontStyle fs = font.Style;
			if (fs != FontStyle.Regular)
			{
				s += ("; " + font.Style.ToString());
			}

			return s;
		}

		/// <summary>
		/// Needs at least name and size; a bad size or style returns null. Parts after the third
		/// are ignored, and the style text may be a comma-separated flag list.
		/// </summary>
		public static Font StringToFont(string s)
		{
			string[] strings = s.Split(';');
			if (strings.Length < 2)
			{
				return null;
			}

			float f;
			if (!float.TryParse(strings[1].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out f))
			{
				return null;
			}

			FontStyle fs = FontStyle.Regular;
			if (strings.Length > 2)
			{
				try
				{
					fs = (FontStyle)Enum.Parse(typeof(FontStyle), strings[2].Trim());
				}
				catch
				{
					return null;
				}
			}

			return new Font(strings[0].Trim(), f, fs);
		}

		/// <summary>
		/// Values that the C1 theme utilities treat as null give the empty-value text; colors and
		/// fonts use this class's own text formats, and everything else uses ToString.
		/// </summary>
		public static string ObjectToString(object obj)
		{
			if (global::C1.Win.C1Themes.Utils.Utils.IsNull(obj))
			{
				return Strings.EmptyValue;
			}

			if (obj is Color)
			{
				return Utils.GetColorDisplayText((Color)obj, null);
			}

			if (obj is Font)
			{
				return Utils.FontToString((Font)obj);
			}

			return obj.ToString();
		}

		/// <summary>
		/// The caption goes in bold inside a table and the text goes in an indented div; the other
		/// parm elements are left empty.
		/// </summary>
		public static string GetRibbonTooltip(string caption, string text)
		{
			return string.Format(
				"<table><tr><td><parm></parm></td>" +
				"<td><b><parm>{0}</parm></b></td></tr></table>" +
				"<parm></parm>" +
				"<div style='margin:1 12'><parm>{1}</parm></div>" +
				"<parm></parm>" +
				"<table><tr><td><parm></parm></td>" +
				"<td><b><parm></parm></b></td></tr></table>",
				caption, text);
		}

		/// <summary>
		/// Returns true when something was drawn. A solid brush that is Transparent or empty is
		/// drawn as a frameless color mark. Any other brush is painted over white so its
		/// translucency shows against a fixed base, and it is then disposed. A null background, a
		/// null brush, or a null GDI brush from GetBrush draws nothing and returns false.
		/// </summary>
		public static bool DrawBackground(Graphics g, ThemeBackground tb, Rectangle bounds)
		{
			if (tb != null)
			{
                Brush br;
				ThemeBrushBase b = tb.GetBrush();
				ThemeSolidBrush tsb = b as ThemeSolidBrush;
				if (tsb != null)
				{
                    if (tsb.Color == Color.Transparent || tsb.Color.IsEmpty)
                    {
                        DrawColorMark(g, tsb.Color, false, bounds);
                        return true;
                    }

				}

				if ((b != null) && ((br = b.GetBrush(bounds)) != null))
                {
                    g.FillRectangle(Brushes.White, bounds);
					g.FillRectangle(br, bounds);
                    br.Dispose();
                    return true;
			}
			}

			return false;
		}

		/// <summary>
		/// Fills the area, then centers the wrapped message vertically. Measuring with the bounds'
		/// width and WordBreak gives the wrapped height, so bounds 100 tall and text 30 tall put
		/// the text box at Top + 35.
		/// </summary>
		public static void DrawInvalidBackground(Graphics graphics, Rectangle bounds, Color backColor, Color foreColor, Font font)
		{
			using (Brush b = new SolidBrush(backColor))
			{
				graphics.FillRectangle(b, bounds);
			}

			Size size = TextRenderer.MeasureText(BackgroundNotCompletelyDefined, font,
				new Size(bounds.Width, 0), TextFormatFlags.WordBreak);

			Rectangle r = new Rectangle(
				bounds.Left, bounds.Top + (bounds.Height - size.Height) / 2,
				bounds.Width, size.Height);

			TextRenderer.DrawText(
				graphics, BackgroundNotCompletelyDefined, font,
				r, foreColor, Color.Transparent,
				TextFormatFlags.HorizontalCenter | TextFormatFlags.WordBreak);
		}

		/// <summary>
		/// Draws a one-pixel dim gray frame and the background inside it. bounds is a value copy,
		/// so Inflate does not change the caller's rectangle.
		/// </summary>
		public static void DrawBackgroundMark(Graphics g, ThemeBackground tb, Rectangle bounds)
		{
			g.DrawRectangle(Pens.DimGray, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
			bounds.Inflate(-1, -1);
			DrawBackground(g, tb, bounds);
		}

		/// <summary>
		/// gc is in percent of the inner area. With an inner width of 50 and gc.X = 100, x lands on
		/// Right, which is one past the last pixel, so it is pulled back by one. A three-pixel
		/// cross is then drawn there.
		/// </summary>
		public static void DrawGradientCenterMark(Graphics g, Point gc, Rectangle bounds)
		{
			g.DrawRectangle(Pens.Black, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
			bounds.Inflate(-1, -1);
			g.FillRectangle(Brushes.White, bounds);
			int x = bounds.Left + (int)Math.Round((float)(gc.X * bounds.Width / 100f));
			if (x == bounds.Right)
			{
				x--;
			}
			int y = bounds.Top + (int)Math.Round((float)(gc.Y * bounds.Height / 100f));
			if (y == bounds.Bottom)
			{
				y--;
			}
			g.DrawLine(Pens.Gray, x, y - 1, x, y + 1);
			g.DrawLine(Pens.Gray, x - 1, y, x + 1, y);
		}

		/// <summary>
		/// A solid background with a set color shows that color's text, and a solid background
		/// without one shows a generic caption. Gradients show their type name, and null or any
		/// other type gives an empty string.
		/// </summary>
		public static string GetThemeBackgroundCaption(ThemeBackground tb)
		{
			if (tb == null)
			{
				return string.Empty;
			}

			Color color;
			switch (tb.BackgroundType)
			{
			case ThemeBackgroundType.Solid:
				if (((ThemeSolidBackground)tb).Color.TryGetValue(out color))
				{
					return Utils.GetColorDisplayText(color, null);
				}
				else
				{
					return Strings.Background.SolidBackground;
				}
			case ThemeBackgroundType.TwoColorLinear:
				return Strings.Background.TwoColorLinear;
			case ThemeBackgroundType.TwoColorRadial:
				return Strings.Background.TwoColorRadial;
			case ThemeBackgroundType.MultiColorLinear:
				return Strings.Background.MultiColorLinear;
			case ThemeBackgroundType.MultiColorRadial:
				return Strings.Background.MultiColorRadial;
			}

			return string.Empty;
		}

		/// <summary>
		/// Null-safe equality: two nulls are equal, and exactly one null is not.
		/// </summary>
		public static bool IsThemeBlendSame(ThemeBlend v1, ThemeBlend v2)
		{
			if ((v1 == null) && (v2 == null))
			{
				return true;
			}

			return ((v1 != null) && (v2 != null) && v1.Equals(v2));
		}

		/// <summary>
		/// Two frames, black then white, shrink the area by two pixels a side. Then a left-to-right
		/// gradient from startColor to endColor is drawn with tb's blend factors. A null or invalid
		/// blend fills white instead.
		/// </summary>
		public static void DrawThemeBlendMark(Graphics g, ThemeBlend tb, Color startColor, Color endColor, Rectangle bounds)
		{
			g.DrawRectangle(Pens.Black, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
			bounds.Inflate(-1, -1);
			g.DrawRectangle(Pens.White, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
			bounds.Inflate(-1, -1);

			if ((tb != null) && tb.Valid)
			{
				using (LinearGradientBrush brush = new LinearGradientBrush(bounds, startColor, endColor, 0f))
				{
					brush.Blend = tb.ToBlend();
					g.FillRectangle(brush, bounds);
				}
			}
			else
			{
				g.FillRectangle(Brushes.White, bounds);
			}
		}

		/// <summary>
		/// None for null, the point count for a valid blend, and an invalid-blend message
		/// otherwise.
		/// </summary>
		public static string GetThemeBlendCaption(ThemeBlend tb)
		{
			if (tb == null)
			{
				return Strings.None;
			}

			if (tb.Valid)
			{
				return string.Format(Strings.Background.CustomBlendFmt, tb.Count);
			}

			return Strings.Background.InvalidBlend;
		}

		public static string GetThemeColorBlendCaption(ThemeColorBlend tcb)
		{
			if (tcb == null)
			{
				return Strings.None;
			}

			if (tcb.Valid)
			{
				return string.Format(Strings.Background.CustomColorBlendFmt, tcb.Count);
			}

			return Strings.Background.InvalidColorBlend;
		}

		/// <summary>
		/// Same frame and fallback as DrawThemeBlendMark. Setting InterpolationColors makes tcb's
		/// color blend define every color along the gradient, in place of the two constructor
		/// colors.
		/// </summary>
		public static void DrawThemeColorBlendMark(Graphics g, ThemeColorBlend tcb, Rectangle bounds)
		{
			g.DrawRectangle(Pens.Black, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
			bounds.Inflate(-1, -1);
			g.DrawRectangle(Pens.White, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
			bounds.Inflate(-1, -1);

			if ((tcb != null) && tcb.Valid)
			{
				using (LinearGradientBrush brush = new LinearGradientBrush(bounds, Color.White, Color.Black, 0f))
				{
					brush.InterpolationColors = tcb.ToColorBlend();
					g.FillRectangle(brush, bounds);
				}
			}
			else
			{
				g.FillRectangle(Brushes.White, bounds);
			}
		}

		#region properties
		/// <summary>
		/// Public access to the shared key counter. SetValueStateTooltip advances it through this
		/// property, and setting it also changes the next key SetTooltip uses.
		/// </summary>
		public static int TooltipImageKey
		{
			get 
			{ 
				return _tooltipImageKey; 
			}

			set 
			{ 
				_tooltipImageKey = value; 
			}
		}
		#endregion
		#endregion
	}
}
