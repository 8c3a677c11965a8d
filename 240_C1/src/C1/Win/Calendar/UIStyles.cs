/*
 * Holds the style and element types used to draw and drive calendar titles, month navigation and
 * in-place pickers. WeekTitleStyle, DayTitleStyle and MonthTitleStyle keep each property in the
 * BaseStyle store under a string key, using GetProperty and SetProperty, and pair each property
 * with ShouldSerialize and Reset methods that compare against a fixed default.
 * AccessibleButtonElement and ArrowElement expose themselves through IAccessibleElement so that an
 * ElementAccessibleObject can report a push-button role, a name and a "Click" action. ArrowElement
 * also reads theme styles and images through its owning MonthNavigationElement and moves that
 * navigator's owner forward or back one month. EditorControlHostElement hosts a WinForms control,
 * relays its focus, click and key events, and raises FinishedEdit. ListPicker shows the selected
 * entry of a key-to-text dictionary in a TextDropDownElement and toggles a popup form that lists
 * every entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using C1.Framework.Theming;
using C1.Win.Calendar.Localization;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using C1.Win.Themes;
using C1.Framework;

namespace C1.Win.Calendar
{
	namespace UI
	{
		/// <summary>
		/// <see cref="WeekTitleStyle"/> is used to define text font and color of CalendarTheme.<see cref="CalendarStyleTheme.WeekTitle"/>.
		/// </summary>
		public class WeekTitleStyle : BaseStyle, ITextStyle
		{
			/// <summary>
			/// Points subtracted from the fetched font size when the week title has no Font of its
			/// own; for example, 8.25pt becomes 6.25pt and 12pt becomes 10pt.
			/// </summary>
			internal const int FontSizeOffset = 2;

			/// <summary>
			/// Cache of the derived week-title font. Key is the font object that
			/// GetProperty("Font") returned when the cache was built, and Value is the smaller font
			/// created from it and owned by this style; null means nothing is cached.
			/// </summary>
			private KeyValuePair<Font, Font>? _customFont;

			/// <summary>
			/// Clean up any resources being used.
			/// </summary>
			/// <param name="disposing"><c>true</c> if managed resources should be disposed; otherwise, <c>false</c>.</param>
			protected override void Dispose(bool disposing)
			{
				// Only the derived font in Value is disposed; the Key font came from the property
				// store and is left alone.
				if (disposing)
				{
					if (_customFont.HasValue)
					{
						// Clearing the cache after disposing makes the next Font read build a
						// fresh derived font instead of handing out a disposed one.
						_customFont.Value.Value.Dispose();
						_customFont = null;
					}
				}
				base.Dispose(disposing);
			}

			/// <summary>
			/// Override. Applies style to <paramref name="dst"/> style.
			/// </summary>
			/// <param name="dst">The <see cref="Style"/> target for appliance.</param>
			/// <returns>Always <c>True</c>.</returns>
			public override bool ApplyToStyle(Style dst)
			{
				// The base result is not used; the method returns true whatever the base returned.
				bool res = base.ApplyToStyle(dst);
				// Reading through the Font getter means dst receives the reduced font whenever
				// this style has no Font set locally.
				dst.Font = Font;
				return true;
			}

			#region Font

			/// <summary>
			/// Gets or sets text font of WeekTitle element.
			/// </summary>
			[C1Description("WeekTitleStyle.Font", "Gets or sets text font of WeekTitle element.")]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
			public Font Font
			{
				get
				{
					// GetProperty may return a font that this style has not set itself; only the
					// IsInitialized check below decides whether the size reduction applies.
					Font fnt = (Font)GetProperty("Font");
					if (!IsInitialized("Font"))
					{
						if (_customFont.HasValue)
						{
							// The cache is reused only when GetProperty returns the very same Font
							// instance (reference equality), so assigning an equal but different
							// Font object rebuilds it.
							if (_customFont.Value.Key == fnt)
							{
								return _customFont.Value.Value;
							}
						}
						// Reaching this point means the cached Key no longer matches, so the old
						// derived font is disposed before a new one replaces it.
						if (_customFont.HasValue)
						{
							_customFont.Value.Value.Dispose();
							_customFont = null;
						}
						// Bold, Underline, Strikeout and Italic are copied one at a time, so the
						// derived font keeps exactly those flags of the source font.
						FontStyle fs = 0;
						// A null stored font falls back to SystemFonts.DefaultFont, so a size can
						// always be computed.
						if (fnt == null)
							fnt = SystemFonts.DefaultFont;
						if (fnt.Bold) fs |= FontStyle.Bold;
						if (fnt.Underline) fs |= FontStyle.Underline;
						if (fnt.Strikeout) fs |= FontStyle.Strikeout;
						if (fnt.Italic) fs |= FontStyle.Italic;
						// Math.Max keeps the size at least 1; for example, a 12pt bold font gives
						// 10pt bold, while a 2pt font gives max(1, 0) = 1pt.
						Font result = new Font(fnt.FontFamily, Math.Max(1, fnt.Size - FontSizeOffset), fs);
						// The key is fetched again instead of using fnt, because fnt may have been
						// swapped for DefaultFont. A null stored font is therefore cached under a
						// null key, and the next read with null still hits the cache at the
						// reference check above.
						_customFont = new KeyValuePair<Font, Font>((Font)GetProperty("Font"), result);
						return result;
					}
					// A Font set on this style is returned unchanged, with no size offset.
					return fnt;
				}
				set
				{
					SetProperty(value, "Font");
				}
			}

			/// <summary>
			/// Indicates whether property "Font" is serialized.
			/// </summary>
			/// <returns>True if property is serialized, otherwise false.</returns>
			public bool ShouldSerializeFont()
			{
				// Written by the designer only when the stored value differs from the default.
				return !IsDefaultProperty("Font");
			}

			/// <summary>
			/// Resets Font property to default value.
			/// </summary>
			public void ResetFont()
			{
				// The default font is SystemFonts.DefaultFont. With Font no longer set locally,
				// the getter then returns a size-reduced copy again.
				ResetProperty("Font", SystemFonts.DefaultFont);
			}

			#endregion

			#region ForeColor

			/// <summary>
			/// Gets or sets the <see cref="Color"/> used to paint the text of WeekTitle element.
			/// </summary>
			[C1Description("WeekTitleStyle.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text of WeekTitle element.")]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
			public Color ForeColor
			{
				get
				{
					// The unboxing cast requires the store to hold a Color under "ForeColor"; a
					// value of another type throws InvalidCastException.
					return (Color)GetProperty("ForeColor");
				}
				set
				{
					SetProperty(value, "ForeColor");
				}
			}

			/// <summary>
			/// The component model finds ShouldSerializeForeColor and ResetForeColor by name
			/// through reflection, which is why these internal methods have no direct callers.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1811:AvoidUncalledPrivateCode", Justification = "Using Reflection Call")]
			[Obfuscation(Exclude = true)]
			internal bool ShouldSerializeForeColor()
			{
				return !IsDefaultProperty("ForeColor");
			}

			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1811:AvoidUncalledPrivateCode", Justification = "Using Reflection Call")]
			[Obfuscation(Exclude = true)]
			internal void ResetForeColor()
			{
				// Black is the default that ShouldSerializeForeColor compares against.
				ResetProperty("ForeColor", Color.Black);
			}

			#endregion
		}

		/// <summary>
		/// <see cref="DayTitleStyle"/> is used to define font and color, backdround image of CalendarTheme.<see cref="CalendarStyleTheme.DayTitle"/>.
		/// </summary>
		public class DayTitleStyle : BaseStyle, ITextStyle
		{
			/// <summary>
			/// Style name that marks the root Day style, which has no parent.
			/// </summary>
			private const string c_parentName = "Day";

			/// <summary>
			/// Gets the Day style of the owning title theme, or null for the Day style itself.
			/// </summary>
			[C1.Win.Themes.StyledPropertyCollection.ExcludeFromStyledProperty()]
			protected override StyledPropertyCollection Parent
			{
				get
				{
					// The Day style itself and any style whose Owner is not a TitleTheme get no
					// parent. Every other day-title style of a TitleTheme links to that theme's
					// Day style, and the name check stops the Day style from becoming its own
					// parent.
					if (Name == c_parentName || !(Owner is TitleTheme))
						return null;
					TitleTheme tt = (TitleTheme)Owner;
					return tt.Day;
				}
			}

			#region Font

			/// <summary>
			/// Gets or sets text font of DayTitle element.
			/// </summary>
			[C1Description("DayTitleStyle.Font", "Gets or sets text font of DayTitle element.")]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
			public Font Font
			{
				get
				{
					// Unlike WeekTitleStyle, the fetched font is returned as-is, with no size
					// offset or caching.
					return (Font)GetProperty("Font");
				}
				set
				{
					SetProperty(value, "Font");
				}
			}

			/// <summary>
			/// Indicates whether property "Font" is serialized.
			/// </summary>
			/// <returns>True if property is serialized, otherwise false.</returns>
			public bool ShouldSerializeFont()
			{
				// Designer serialization happens only when Font differs from the default.
				return !IsDefaultProperty("Font");
			}

			/// <summary>
			/// Resets Font property to default value.
			/// </summary>
			public void ResetFont()
			{
				// Resets to SystemFonts.DefaultFont, the same default used by the other title
				// styles.
				ResetProperty("Font", SystemFonts.DefaultFont);
			}

			#endregion

			#region ForeColor

			/// <summary>
			/// Gets or sets the <see cref="Color"/> used to paint the text of DayTitle element.
			/// </summary>
			[C1Description("DayTitleStyle.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text of DayTitle element.")]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
			public Color ForeColor
			{
				get
				{
					// The unboxing cast requires the store to hold a Color under "ForeColor".
					return (Color)GetProperty("ForeColor");
				}
				set
				{
					SetProperty(value, "ForeColor");
				}
			}

			/// <summary>
			/// These two methods are located by name through reflection for designer serialization
			/// and reset.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1811:AvoidUncalledPrivateCode", Justification = "Using Reflection Call")]
			[Obfuscation(Exclude = true)]
			internal bool ShouldSerializeForeColor()
			{
				return !IsDefaultProperty("ForeColor");
			}

			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1811:AvoidUncalledPrivateCode", Justification = "Using Reflection Call")]
			[Obfuscation(Exclude = true)]
			internal void ResetForeColor()
			{
				// Black is the reset value and the default used for the comparison.
				ResetProperty("ForeColor", Color.Black);
			}

			#endregion

			#region BackImage

			/// <summary>
			/// Gets or sets the background image for the DayTitle element.
			/// </summary>
			[C1Description("DayTitleStyle.BackImage", "Gets or sets the background image for the DayTitle element.")]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
			public Image BackImage
			{
				get
				{
					// May return null; null is also the reset value, meaning no background image.
					return (Image)GetProperty("BackImage");
				}
				set
				{
					SetProperty(value, "BackImage");
				}
			}

			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1811:AvoidUncalledPrivateCode", Justification = "Using Reflection Call")]
			[Obfuscation(Exclude = true)]
			internal bool ShouldSerializeBackImage()
			{
				// An image is serialized only when one differs from the default of null.
				return !IsDefaultProperty("BackImage");
			}

			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1811:AvoidUncalledPrivateCode", Justification = "Using Reflection Call")]
			[Obfuscation(Exclude = true)]
			internal void ResetBackImage()
			{
				ResetProperty("BackImage", null);
			}

			#endregion

			#region BackImageAlignment

			/// <summary>
			/// Gets or sets the alignment used to render the background image of DayTitle element.
			/// </summary>
			[C1Description("DayTitleStyle.BackImageAlignment", "Gets or sets the alignment used to render the background image of DayTitle element.")]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
			public ImageAlignment BackImageAlignment
			{
				get
				{
					// The stored value must be an ImageAlignment, or the unboxing cast throws.
					return (ImageAlignment)GetProperty("BackImageAlignment");
				}
				set
				{
					SetProperty(value, "BackImageAlignment");
				}
			}

			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1811:AvoidUncalledPrivateCode", Justification = "Using Reflection Call")]
			[Obfuscation(Exclude = true)]
			internal bool ShouldSerializeBackImageAlignment()
			{
				return !IsDefaultProperty("BackImageAlignment");
			}

			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1811:AvoidUncalledPrivateCode", Justification = "Using Reflection Call")]
			[Obfuscation(Exclude = true)]
			internal void ResetBackImageAlignment()
			{
				// Left is the default alignment that serialization compares against.
				ResetProperty("BackImageAlignment", ImageAlignment.Left);
			}

			#endregion

			#region BackImageScaling

			/// <summary>
			/// Gets or sets the scaling used to render the background image of DayTitle element.
			/// </summary>
			[C1Description("DayTitleStyle.BackImageScaling", "Gets or sets the scaling used to render the background image of DayTitle element.")]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
			public ImageScaling BackImageScaling
			{
				get
				{
					// The stored value must be an ImageScaling, or the unboxing cast throws.
					return (ImageScaling)GetProperty("BackImageScaling");
				}
				set
				{
					SetProperty(value, "BackImageScaling");
				}
			}

			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1811:AvoidUncalledPrivateCode", Justification = "Using Reflection Call")]
			[Obfuscation(Exclude = true)]
			internal bool ShouldSerializeBackImageScaling()
			{
				return !IsDefaultProperty("BackImageScaling");
			}

			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1811:AvoidUncalledPrivateCode", Justification = "Using Reflection Call")]
			[Obfuscation(Exclude = true)]
			internal void ResetBackImageScaling()
			{
				// None is the default scaling used by reset and serialization.
				ResetProperty("BackImageScaling", ImageScaling.None);
			}

			#endregion
		}

		/// <summary>
		/// <see cref="MonthTitleStyle"/> is used to define text font and color of CalendarTheme.<see cref="CalendarStyleTheme.MonthTitle"/>.
		/// </summary>
		public class MonthTitleStyle : BaseStyle, ITextStyle
		{
			#region Font

			/// <summary>
			/// Gets or sets text font of MonthTitle element.
			/// </summary>
			[C1Description("MonthTitleStyle.Font", "Gets or sets text font of MonthTitle element.")]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
			public Font Font
			{
				get
				{
					// The month title font is returned as stored, with no derived size.
					return (Font)GetProperty("Font");
				}
				set
				{
					SetProperty(value, "Font");
				}
			}

			/// <summary>
			/// Indicates whether property "Font" is serialized.
			/// </summary>
			/// <returns>True if property is serialized, otherwise false.</returns>
			public bool ShouldSerializeFont()
			{
				// Serialized only when Font differs from the default.
				return !IsDefaultProperty("Font");
			}

			/// <summary>
			/// Resets Font property to default value.
			/// </summary>
			public void ResetFont()
			{
				// Resets to SystemFonts.DefaultFont.
				ResetProperty("Font", SystemFonts.DefaultFont);
			}

			#endregion

			#region ForeColor

			/// <summary>
			/// Gets or sets the <see cref="Color"/> used to paint the text of MonthTitle element.
			/// </summary>
			[C1Description("MonthTitleStyle.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text of MonthTitle element.")]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
			public Color ForeColor
			{
				get
				{
					// The unboxing cast requires a Color stored under "ForeColor".
					return (Color)GetProperty("ForeColor");
				}
				set
				{
					SetProperty(value, "ForeColor");
				}
			}

			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1811:AvoidUncalledPrivateCode", Justification = "Using Reflection Call")]
			[Obfuscation(Exclude = true)]
			internal bool ShouldSerializeForeColor()
			{
				return !IsDefaultProperty("ForeColor");
			}

			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1811:AvoidUncalledPrivateCode", Justification = "Using Reflection Call")]
			[Obfuscation(Exclude = true)]
			internal void ResetForeColor()
			{
				// Black is the default text color of the month title.
				ResetProperty("ForeColor", Color.Black);
			}

			#endregion

			#region Trimming

			/// <summary>
			/// Gets or sets how to trim characters that do not fit in the space available.
			/// </summary>
			[C1Description("MonthTitleStyle.Trimming", "Gets or sets how to trim characters that do not fit in the space available.")]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
			public StringTrimming Trimming
			{
				get
				{
					// Controls how GDI+ shortens month title text that does not fit its space; the
					// stored value must be a StringTrimming.
					return (StringTrimming)GetProperty("Trimming");
				}
				set
				{
					SetProperty(value, "Trimming");
				}
			}

			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1811:AvoidUncalledPrivateCode", Justification = "Using Reflection Call")]
			[Obfuscation(Exclude = true)]
			internal bool ShouldSerializeTrimming()
			{
				return !IsDefaultProperty("Trimming");
			}

			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1811:AvoidUncalledPrivateCode", Justification = "Using Reflection Call")]
			[Obfuscation(Exclude = true)]
			internal void ResetTrimming()
			{
				// StringTrimming.None is the default, so text is not trimmed unless this is set.
				ResetProperty("Trimming", StringTrimming.None);
			}

			#endregion

			#region BackImage

			/// <summary>
			/// Gets or sets the background image for the MonthTitle element.
			/// </summary>
			[C1Description("MonthTitleStyle.BackImage", "Gets or sets the background image for the MonthTitle element.")]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
			public Image BackImage
			{
				get
				{
					// Null means the month title has no background image.
					return (Image)GetProperty("BackImage");
				}
				set
				{
					SetProperty(value, "BackImage");
				}
			}

			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1811:AvoidUncalledPrivateCode", Justification = "Using Reflection Call")]
			[Obfuscation(Exclude = true)]
			internal bool ShouldSerializeBackImage()
			{
				return !IsDefaultProperty("BackImage");
			}

			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1811:AvoidUncalledPrivateCode", Justification = "Using Reflection Call")]
			[Obfuscation(Exclude = true)]
			internal void ResetBackImage()
			{
				ResetProperty("BackImage", null);
			}

			#endregion

			#region BackImageAlignment

			/// <summary>
			/// Gets or sets the alignment used to render the background image of MonthTitle element.
			/// </summary>
			[C1Description("MonthTitleStyle.BackImageAlignment", "Gets or sets the alignment used to render the background image of MonthTitle element.")]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
			public ImageAlignment BackImageAlignment
			{
				get
				{
					// Must hold an ImageAlignment value; Left is the default.
					return (ImageAlignment)GetProperty("BackImageAlignment");
				}
				set
				{
					SetProperty(value, "BackImageAlignment");
				}
			}

			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1811:AvoidUncalledPrivateCode", Justification = "Using Reflection Call")]
			[Obfuscation(Exclude = true)]
			internal bool ShouldSerializeBackImageAlignment()
			{
				return !IsDefaultProperty("BackImageAlignment");
			}

			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1811:AvoidUncalledPrivateCode", Justification = "Using Reflection Call")]
			[Obfuscation(Exclude = true)]
			internal void ResetBackImageAlignment()
			{
				ResetProperty("BackImageAlignment", ImageAlignment.Left);
			}

			#endregion

			#region BackImageScaling

			/// <summary>
			/// Gets or sets the scaling used to render the background image of MonthTitle element.
			/// </summary>
			[C1Description("MonthTitleStyle.BackImageScaling", "Gets or sets the scaling used to render the background image of MonthTitle element.")]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
			public ImageScaling BackImageScaling
			{
				get
				{
					// Must hold an ImageScaling value; None is the default.
					return (ImageScaling)GetProperty("BackImageScaling");
				}
				set
				{
					SetProperty(value, "BackImageScaling");
				}
			}

			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1811:AvoidUncalledPrivateCode", Justification = "Using Reflection Call")]
			[Obfuscation(Exclude = true)]
			internal bool ShouldSerializeBackImageScaling()
			{
				return !IsDefaultProperty("BackImageScaling");
			}

			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1811:AvoidUncalledPrivateCode", Justification = "Using Reflection Call")]
			[Obfuscation(Exclude = true)]
			internal void ResetBackImageScaling()
			{
				ResetProperty("BackImageScaling", ImageScaling.None);
			}

			#endregion
		}

		/// <summary>
		/// Button element that implements IAccessibleElement, so its ElementAccessibleObject can
		/// report a push-button role, a name and a "Click" default action to accessibility clients.
		/// </summary>
		internal class AccessibleButtonElement : ButtonElement, Framework.Accessibility.IAccessibleElement
		{
			private string _name;

			public AccessibleButtonElement(string content) : base(content)
			{
				// The accessible object is created once, here, and the getter-only property keeps
				// it for the element's lifetime.
				AccessibleObject = new Framework.Accessibility.ElementAccessibleObject(this);
			}

			/// <summary>
			/// The parameterless constructor chains to the content constructor with empty content.
			/// </summary>
			public AccessibleButtonElement() : this(string.Empty)
			{

			}

			public string Name
			{
				get
				{
					// An explicit non-empty name wins; a null or empty _name falls back to the
					// button's Text.
					if (!string.IsNullOrEmpty(_name))
					{
						return _name;
					}

					return Text;
				}

				set
				{
					_name = value;
				}
			}
			Framework.Element Framework.Accessibility.IAccessibleElement.Element
			{
				get
				{
					return this;
				}
			}

			public AccessibleObject AccessibleObject
			{
				get;
			}

			AccessibleRole Framework.Accessibility.IAccessibleElement.Role
			{
				get
				{
					return AccessibleRole.PushButton;
				}
			}
			string Framework.Accessibility.IAccessibleElement.Name
			{
				get
				{
					return Name;
				}
			}

			/// <summary>
			/// Auto-implemented storage only; nothing in this class reads or sets it.
			/// </summary>
			string Framework.Accessibility.IAccessibleElement.Value
			{
				get;
				set;
			}
			/// <summary>
			/// Reports Focusable whether or not the button currently has focus or is enabled.
			/// </summary>
			AccessibleStates Framework.Accessibility.IAccessibleElement.State
			{
				get
				{
					return AccessibleStates.Focusable;
				}
			}
			List<Framework.Accessibility.IAccessibleElement> Framework.Accessibility.IAccessibleElement.Children
			{
				get
				{
					// Null children mark the button as a leaf in the accessibility tree.
					return null;
				}
			}
			string Framework.Accessibility.IAccessibleElement.DefaultAction
			{
				get
				{
					return "Click";
				}
			}
			void Framework.Accessibility.IAccessibleElement.DoDefaultAction()
			{
				// The accessible default action takes the same OnClick path as a user click.
				OnClick();
			}
			void Framework.Accessibility.IAccessibleElement.Focus()
			{
				Focus();
			}
		}

		/// <summary>
		/// Navigation arrow inside a MonthNavigationElement. It pulls its style and image from the
		/// calendar theme reached through _owner.Owner and, on a left press, asks that owner for
		/// the next or previous month.
		/// </summary>
		internal class ArrowElement : ImageElement, Framework.Accessibility.IAccessibleElement
		{
			/// <summary>
			/// True for the forward (next) arrow, false for the backward one; it is fixed at
			/// construction.
			/// </summary>
			private bool _next;
			/// <summary>
			/// Last RightToLeft value seen, used by GetArrowName to mirror the horizontal glyphs.
			/// </summary>
			private bool _rtl;

			private MonthNavigationElement _owner;

			public ArrowElement(MonthNavigationElement owner, bool next = false)
			{
				AccessibleObject = new Framework.Accessibility.ElementAccessibleObject(this);
				_owner = owner;
				_next = next;
				// The element gets its own "Arrow" style with a separate Hot substyle, so the
				// theme values copied into both can differ between normal and hover.
				Style = new Style(this);
				Style.Name = "Arrow";
				Style.Hot = new Framework.Style();
				Style.ImageAlignment = ImageAlignment.Center;
				HitTestable = true;
				// _owner and _next must already be set, because UpdateStyles and UpdateImage read
				// the theme through _owner.Owner and pick the direction from _next.
				UpdateStyles();
				UpdateImage();
			}

			public override void OnMouseDown(MouseEventArgs e)
			{
				// Only the left button navigates; other buttons are ignored, and the base handler
				// is not called.
				if (e.Button == MouseButtons.Left)
				{
					if (_next)
					{
						_owner.Owner.NextMonth();
					}
					else
					{
						_owner.Owner.PrevMonth();
					}
				}
			}

			public override void OnMouseEnter(EventArgs e)
			{
				base.OnMouseEnter(e);
				// Entering and leaving change the hot state, so the image is rebuilt to switch
				// between the Hot and normal ForeColor.
				UpdateImage();
			}

			public override void OnMouseLeave(EventArgs e)
			{
				base.OnMouseLeave(e);
				UpdateImage();
			}

			protected override void OnRightToLeftChanged()
			{
				// The image is rebuilt only when the direction actually changes, which avoids
				// needless image generation.
				if (RightToLeft != _rtl)
				{
					_rtl = RightToLeft;
					UpdateImage();
				}
				base.OnRightToLeftChanged();
			}

			public void UpdateStyles()
			{
				// Reads the theme style for this arrow's direction: ArrowNext first, replaced by
				// ArrowPrevious for the back arrow.
				var themeStyle = _owner.Owner.Theme.NavigationButtons.ArrowNext.GetStyle();
				if (!_next)
				{
					themeStyle = _owner.Owner.Theme.NavigationButtons.ArrowPrevious.GetStyle();
				}
				UpdateStyle(Style, themeStyle);
				// The Hot substyle is filled from the theme style's Hot part, which UpdateImage
				// uses for the hover color.
				UpdateStyle(Style.Hot, themeStyle.Hot);
				UpdateImage();
			}

			public bool IsNext
			{
				get
				{
					return _next;
				}
			}

			public void UpdateImage()
			{
				// A theme image for this direction takes precedence. When one is set, it is shown
				// as-is regardless of hover, enabled state or RightToLeft.
				var themeImage = _owner.Owner.Theme.NavigationButtons.ImageArrowNext;
				if (!_next)
				{
					themeImage = _owner.Owner.Theme.NavigationButtons.ImageArrowPrevious;
				}
				if (themeImage != null)
				{
					Image = themeImage;
				}
				else
				{

					var color = System.Drawing.Color.Black;
					// Enabled is refreshed from the navigator each time a generated image is made,
					// so the hot check below sees the current state.
					Enabled = IsArrowEnabled;
					// The hover color is used only when the arrow is both hot and enabled; a
					// disabled arrow under the mouse keeps the normal ForeColor.
					if (IsHot && IsEnabled)
					{
						color = Style.Hot.ForeColor;
					}
					else
					{
						color = Style.ForeColor;
					}

					// The glyph is generated by the owning calendar from a direction name and the
					// chosen color.
					Image = _owner.Owner.GetArrowImage(GetArrowName(), color);
				}
			}

			private bool IsArrowEnabled
			{
				get
				{
					return _owner.Owner.IsArrowEnabled(_next);
				}
			}

			private string GetArrowName()
			{
				// Right-to-left swaps only the horizontal glyphs. For example, the next arrow in a
				// horizontal right-to-left layout is ArrowLeft, while vertical layouts keep next
				// as ArrowDown and previous as ArrowUp in both directions.
				if (_rtl)
				{
					if (_next)
					{
						if (_owner.IsHorizontal)
						{
							return "ArrowLeft";
						}
						else
						{
							return "ArrowDown";
						}
					}
					else
					{
						if (_owner.IsHorizontal)
						{
							return "ArrowRight";
						}
						else
						{
							return "ArrowUp";
						}
					}
				}
				else
				{
					if (_next)
					{
						if (_owner.IsHorizontal)
						{
							return "ArrowRight";
						}
						else
						{
							return "ArrowDown";
						}
					}
					else
					{
						if (_owner.IsHorizontal)
						{
							return "ArrowLeft";
						}
						else
						{
							return "ArrowUp";
						}
					}
				}
			}

			/// <summary>
			/// Copies styles to style.
			/// </summary>
			/// <param name="style">Style to be updated.</param>
			/// <param name="themeStyle">Style that provide settings.</param>
			private static void UpdateStyle(Style style, Style themeStyle)
			{
				// Only the properties listed here are copied. Values set directly on the element's
				// style, such as ImageAlignment = Center in the constructor, are not taken from
				// the theme.
				style.HorizontalAlignment = themeStyle.HorizontalAlignment;
				style.VerticalAlignment = themeStyle.VerticalAlignment;
				style.Border = themeStyle.Border;
				style.BorderColor = themeStyle.BorderColor;
				style.BackImage = themeStyle.BackImage;
				style.BackImageAlignment = themeStyle.BackImageAlignment;
				style.BackImageScaling = themeStyle.BackImageScaling;
				style.BorderEdges = themeStyle.BorderEdges;
				style.ForeColor = themeStyle.ForeColor;
				style.Padding = themeStyle.Padding;
				style.Margins = themeStyle.Margins;
			}
			Framework.Element Framework.Accessibility.IAccessibleElement.Element
			{
				get
				{
					return this;
				}
			}

			public AccessibleObject AccessibleObject
			{
				get;
			}

			AccessibleRole Framework.Accessibility.IAccessibleElement.Role
			{
				get
				{
					return AccessibleRole.PushButton;
				}
			}
			string Framework.Accessibility.IAccessibleElement.Name
			{
				get
				{
					if (!_next)
					{
						// The accessible names are fixed strings chosen only by direction.
						return "Arrow Prev";
					}

					return "Arrow Next";
				}
			}

			string Framework.Accessibility.IAccessibleElement.Value
			{
				get;
				set;
			}
			AccessibleStates Framework.Accessibility.IAccessibleElement.State
			{
				get
				{
					return AccessibleStates.Focusable;
				}
			}
			List<Framework.Accessibility.IAccessibleElement> Framework.Accessibility.IAccessibleElement.Children
			{
				get
				{
					return null;
				}
			}
			string Framework.Accessibility.IAccessibleElement.DefaultAction
			{
				get
				{
					return "Click";
				}
			}
			void Framework.Accessibility.IAccessibleElement.DoDefaultAction()
			{
				// The accessible default action goes through OnMouseDown as a simulated left press
				// at the element's Location, so it moves to the next or previous month like a
				// click.
				OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, Location.X, Location.Y, 1));
			}
			void Framework.Accessibility.IAccessibleElement.Focus()
			{
				Focus();
			}
		}
	}
}

namespace C1.Win.Calendar.UI
{
	internal partial class EditorControlHostElement : Framework.Element, Framework.IControlHostElement
	{
		#region ** fields
		/// <summary>
		/// The hosted WinForms control, or null. The Control setter wires and unwires its events
		/// and uses its Tag as a back-reference to this element.
		/// </summary>
		private Control _control;
		/// <summary>
		/// Reset to Empty whenever a new control is attached.
		/// </summary>
		private Rectangle _lastBounds;
		/// <summary>
		/// Cleared to false whenever a new control is attached.
		/// </summary>
		private bool _hiddenFocus;
		#endregion

		/// <summary>
		/// The host is focusable so that focus can move between it and its control; it starts with
		/// an empty style of its own.
		/// </summary>
		public EditorControlHostElement()
		{
			Focusable = true;
			Style = new Framework.Style();
		}

		public System.Windows.Forms.Control Control
		{
			get { return _control; }
			set
			{
				// Assigning the current control again does nothing, so its handlers are not
				// attached twice.
				if (value != _control)
				{
					if (_control != null)
					{
						// The outgoing control is hidden, its Tag link is cleared, and every
						// handler added below is removed. Removal with new delegate instances
						// works because delegates compare equal when target and method match.
						_control.Visible = false;
						_control.Tag = null;
						_control.Enter  -= new EventHandler(_ctlGotFocus);
                        _control.Leave  -= new EventHandler(_ctlLostFocus);
                        _control.Click      -= new EventHandler(_ctlClick);
						_control.DoubleClick -= new EventHandler(_ctlDoubleClick);
						_control.KeyDown -= new KeyEventHandler(_ctlKeyDown);
                        _control.Validated -= new EventHandler(_ctlValidated);
					}

					_control = value;
					if (_control != null)
					{
						// The new control is parked far off-screen until Render positions it
						// through UpdateControlBounds.
						_control.Location = new Point(-32000, -32000);
						// Tag points back to this host so code holding only the control can find
						// the element.
						_control.Tag = this;
                        _control.Enter += new EventHandler(_ctlGotFocus);
                        _control.Leave += new EventHandler(_ctlLostFocus);
						_control.Click += new EventHandler(_ctlClick);
						_control.DoubleClick += new EventHandler(_ctlDoubleClick);
						_control.KeyDown += new KeyEventHandler(_ctlKeyDown);
                        _control.Validated += new EventHandler(_ctlValidated);
						_lastBounds = Rectangle.Empty;
						_hiddenFocus = false;

						// With AutoSize, the element takes the control's size grown by the render
						// style; for example, a 100x20 control plus 2px padding on each side gives
						// 104x24.
						if (AutoSize)
						{
                            System.Drawing.Rectangle rc = base.ContentBounds;
                            rc.Size = _control.Size;
							rc = RenderStyle.Inflate(rc);
							SetSize(rc.Size);
						}
					}
				}
			}
		}

		public override void Render(Graphics g, Rectangle r)
		{
			base.Render(g, r);
			// Control bounds are updated after each base render, so the hosted control follows the
			// element's layout.
			UpdateControlBounds();
		}

		#region ** Events
		public event CancelEventHandler FinishedEdit;

		/// <summary>
		/// Raised with Cancel false to accept an edit and with Cancel true when Escape abandons it.
		/// </summary>
		protected void OnFinishedEdit(CancelEventArgs e)
		{
			if (FinishedEdit != null)
			{
				FinishedEdit(this, e);
			}
		}

		private void _ctlValidated(object sender, EventArgs e)
		{
            // Leaving the control after successful validation is treated as accepting the edit.
            OnFinishedEdit(new CancelEventArgs());
		}

		private void _ctlGotFocus(object sender, EventArgs e)
		{
			OnGotFocus(e);
		}

		private void _ctlLostFocus(object sender, EventArgs e)
		{
			OnLostFocus(e);
		}

		private void _ctlKeyDown(object sender, KeyEventArgs e)
		{
			// KeyData includes modifiers, so only a bare Enter or Escape ends the edit;
			// Shift+Enter, for example, matches neither case.
			switch (e.KeyData)
			{
				case Keys.Enter:
					OnFinishedEdit(new CancelEventArgs());
					break;
				case Keys.Escape:
					OnFinishedEdit(new CancelEventArgs() { Cancel = true });
					break;
			}
		}

		private void _ctlClick(object sender, EventArgs e)
		{
			OnClick(e);
		}

		private void _ctlDoubleClick(object sender, EventArgs e)
		{
			OnDoubleClick(e);
		}
		#endregion
	}
}

namespace C1.Win.Calendar.UI
{
	/// <summary>
	/// Horizontal stack panel that shows the text of the selected Collection entry in a
	/// TextDropDownElement and, on StartEdit, toggles a ListPickerPopupForm around a
	/// ScrolledListPickerDropDownPane holding one ListElement per entry.
	/// </summary>
	internal class ListPicker : Framework.StackPanel, IDisposable
	{
		private ListPickerPopupForm	_popupForm;
		/// <summary>
		/// The defaults are 9 and 4; the setters below invalidate the picker only when a value
		/// changes.
		/// </summary>
		private int _visibleItems = 9;
		private int _indentItemsCount = 4;
		private Dictionary<int, string> _collection;
		/// <summary>
		/// While true, Rebuild returns at once, so several changes between BeginUpdate and
		/// EndUpdate cause a single rebuild.
		/// </summary>
		private bool _inUpdate;

		public ListPicker()
		{
			Orientation = Orientation.Horizontal;

			Focusable = true;
			ShowFocusRectangle = false;
			HitTestable = true;

			// Both the text element and the drop-down pane are created here, but only the text
			// element becomes a child of the panel; the pane is handed to the popup form.
			TextElement = new TextDropDownElement(this);
			DropDownPane = new ScrolledListPickerDropDownPane(this);

			Children.Add(TextElement);
		}

		/// <summary>
		/// Setting this directly neither updates the text nor raises SelectedIndexChanged;
		/// OnSelectedIndexChanged does both steps that it covers.
		/// </summary>
		public int SelectedIndex { get; set; }

		public virtual int SelectedKey
		{
			get
			{
				// The key is looked up by position among the pane's items, so SelectedIndex counts
				// entries in the pane's item order.
				return DropDownPane.GetKeyByIndex(SelectedIndex);
			}
		}

		public int VisibleItems
		{
			get
			{
				return _visibleItems;
			}
			set
			{
				if (_visibleItems != value)
				{
					_visibleItems = value;
					Invalidate();
				}
			}
		}

		public int IndentItemsCount
		{
			get
			{
				return _indentItemsCount;
			}
			set
			{
				if (_indentItemsCount != value)
				{
					_indentItemsCount = value;
					Invalidate();
				}
			}
		}

		internal Dictionary<int, string> Collection
		{
			get
			{
				return _collection;
			}
			set
			{
				// The check uses reference equality. Changing the contents of the same dictionary
				// does not rebuild, but EndUpdate forces a rebuild.
				if (_collection != value)
				{
					_collection = value;
					Rebuild();
				}
			}
		}

		protected TextDropDownElement TextElement { get; private set; }

		protected virtual void UpdateText()
		{
			// The selected key must exist in Collection, or the Dictionary indexer throws
			// KeyNotFoundException.
			TextElement.Text = Collection[SelectedKey];
		}

		protected virtual void Rebuild()
		{
			if (_inUpdate)
				return;
			UpdateText();
			DropDownPane.ClearItems();
			// Items are added in the dictionary's enumeration order, each ListElement carrying its
			// text and key.
			foreach (int key in Collection.Keys)
			{
				DropDownPane.AddChild(new ListElement(
					Collection[key],
					key));
			}
		}

		internal void BeginUpdate()
		{
			_inUpdate = true;
		}

		/// <summary>
		/// The flag is cleared before Rebuild, since Rebuild does nothing while _inUpdate is true.
		/// </summary>
		internal void EndUpdate()
		{
			_inUpdate = false;
			Rebuild();
		}

		#region ** Drop Down
		internal ScrolledListPickerDropDownPane DropDownPane { get; private set; }

		/// <summary>
		/// Powerful API to access popup editor via code.
		/// </summary>
		internal bool IsDroppedDown
		{
			get
			{
				// The picker counts as dropped down only when the popup form exists and is
				// visible.
				return	_popupForm != null && 
						_popupForm.Visible;
			}
			set
			{
				if (value != IsDroppedDown)
				{
					if (value)
					{
						// The popup form is created on the first open and reused for later
						// openings.
						if (_popupForm == null)
						{
							_popupForm = new ListPickerPopupForm(this);
							if (_popupForm == null)
								return;
						}
						// A disposed form is not reopened; the request is silently ignored.
						if (_popupForm.IsDisposed)
							return;

						// The text element shows its pressed state while the popup is open;
						// OnCloseUp clears it.
						TextElement.IsPressed = true;
						_popupForm.OpenPopup();
					}
					else if (_popupForm != null)
					{
						_popupForm.ClosePopup();
					}
				}
			}
		}
		#endregion

		#region ** BEPopupPanel interaction

		/// <summary>
		/// Element to position popup below. Popup is positioned below this part of editor area.
		/// </summary>
		internal Element ContentElement
		{
			get
			{
				return TextElement;
			}
		}

		internal virtual	void		StartEdit()
		{
			// Each call toggles the popup, and ScrollToIndentItem runs on both opening and
			// closing.
			IsDroppedDown = !IsDroppedDown;
			DropDownPane.ScrollToIndentItem();
		}
		#endregion

		#region Event
		/// <summary>
		/// Occurs when the selected item has changed.
		/// </summary>
		internal event EventHandler SelectedIndexChanged;

		internal virtual void OnSelectedIndexChanged(int index)
		{
			// The index is stored before the event fires, so handlers read the new SelectedIndex.
			// The event arguments are null, so handlers must not dereference them.
			SelectedIndex = index;
			if (SelectedIndexChanged != null)
			{
				SelectedIndexChanged(this, null);
			}
		}

		internal void OnCloseUp()
		{
			TextElement.IsPressed = false;
		}
		#endregion

		#region mouse handling

		/// <summary>
		/// The base picker ignores the wheel and reports false; derived pickers may override this.
		/// </summary>
		internal virtual bool HandleMouseWheel(MouseEventArgs e)
		{
			return false;
		}
		#endregion

		#region ** Untility
		/// <summary>
		/// Checks whether the editor wants Mnemonic characters.
		/// </summary>
		/// <param name="charCode">[in] Character to test.</param>
		/// <returns><c>False</c> to allow processing of the characters such as cursor movement.</returns>
		internal virtual bool WantsMnemonic(char charCode)
		{
			// The base picker takes no mnemonic characters.
			return false;
		}

		/// <summary>
		/// Processes a Mnemonic character.
		/// </summary>
		/// <param name="charCode">Character to test.</param>
		/// <returns>True to allow processing of the character.</returns>
		internal virtual bool ProcessMnemonic(char charCode)
		{
			return false;
		}

		#endregion

		#region ** Dispose
		void IDisposable.Dispose()
		{
			// The explicit IDisposable method forwards to the internal virtual Dispose, so
			// overrides also run through using blocks and IDisposable callers.
			Dispose();
		}

		internal virtual void Dispose()
		{
			if (_popupForm != null)
			{
				// The popup form is disposed and released. The drop-down pane is only dereferenced
				// below, not disposed here.
				_popupForm.Dispose();
				_popupForm = null;
			}

			if (DropDownPane != null)
			{
				DropDownPane = null;
			}
		} 
		#endregion
	}

	internal class TextDropDownElement : TextElement
	{
		/// <summary>
		/// The owning picker, which receives StartEdit when the text is left-clicked.
		/// </summary>
		protected ListPicker _owner;

		internal TextDropDownElement(ListPicker owner)
		{
			Style = new Framework.Style();
			// Fixed margins and font padding give the text element its layout inside the picker.
			Style.Margins = new Thickness(0, 4, 0, 3);
			Style.FontPadding = true;
			HitTestable = true;

			_owner = owner;
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				// A left press toggles the owner's popup; other buttons do nothing, and the base
				// handler is not called.
				_owner.StartEdit();
			}
		}
	}
}
