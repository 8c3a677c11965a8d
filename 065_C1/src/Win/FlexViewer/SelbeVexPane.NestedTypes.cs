/*
 * Renders page thumbnails in the background one at a time, and defines the pane's nested helper
 * types. OnDoWork takes a pending thumb from _thumbsToDraw under _extraSync, preferring one that
 * is visible in the thumbnail viewer. It draws the thumb with a graphics object that is created on
 * first use and disposed in OnRunWorkerCompleted. BusySection scopes the Busy flag, and
 * DocumentTypeConverter lets a designer pick a C1DocumentSource by its site name. Style holds
 * indexed bitmaps, colors and effects for the outline expand and collapse buttons; changing a
 * color discards the effects that depend on it, so they are rebuilt with the new color.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.DxToolkit;
using C1.Win.Document;
using C1.Util.DX;
using C1.Util.DX.WIC;
using D2D = C1.Util.DX.Direct2D;
using D2DW = C1.Util.DX.Direct2D.Wpf;
using DWrite = C1.Util.DX.DirectWrite;
using WIC = C1.Util.DX.WIC;
using Doc = C1.Win.Document;
using C1.Win.FlexViewer.Localization;
using C1.Win.Document.Util;
using C1.Win.Ribbon;
using C1.Win.Themes.Shared;

namespace C1.Win.FlexViewer
{
	/// <summary>
	/// Represents a control showing the preview of the associated document.
	/// </summary>
	public partial class SelbeVexPane : DxControl, ISupportInitialize, INotifyPropertyChanged, IC1HighlightingManager, IC1ThemeControl
	{
		#region ** runtime

		/// <summary>
		/// Draws at most one thumb per call. Returns false only when the queue was empty, and true
		/// after a thumb has been rendered.
		/// </summary>
		protected override bool OnDoWork()
		{
			var thumb = default(ThumbElement);
			lock (_extraSync)
			{
				// try to get the thumb of the visible page
				var vw = _thumbViewer.Width;
				var vh = _thumbViewer.Height;
				// The loop rotates the queue at most Count times and stops at the first thumb
				// whose bounds overlap the viewer area (0..vw, 0..vh). If none overlaps, the last
				// pass takes the head again. For queue A,B,C with nothing visible, the queue goes
				// B,C,A, then C,A,B, then A,B,C, and A is dequeued, so the oldest request is
				// drawn. When the queue is empty, n is -1 and the loop does not run.
				var n = _thumbsToDraw.Count - 1;
				for (var i = 0; i <= n; i++)
				{
					thumb = _thumbsToDraw.Dequeue();

					var bounds = default(RectF);
					// A thumb counts as visible when the viewer reports bounds for it and those
					// bounds intersect the viewer on both axes. If GetChildBounds fails, the thumb
					// goes back into the queue.
					if (_thumbViewer.GetChildBounds(thumb.PagePreview, false, out bounds) && bounds.Bottom > 0f && bounds.Y < vh && bounds.Right > 0 && bounds.X < vw)
						break;

					_thumbsToDraw.Enqueue(thumb);
					if (i == n)
						thumb = _thumbsToDraw.Dequeue();
				}
			}
			// Null here only when the queue held no thumbs, because every loop pass leaves one
			// dequeued.
			if (thumb == null) // no any page
				return false;

			// create and draw thumb
			if (_thumbExtraGraphics == null)
			{
				// Built from the host's extra Direct2D device and factory plus its WIC and
				// DirectWrite factories. It is kept across calls until the worker completes.
				IDxHostControl hostControl = this;
				_thumbExtraGraphics = new C1DXGraphics(null, hostControl.D2DExtraDevice, hostControl.D2DExtraFactory, hostControl.WICFactory, (DWrite.Factory)hostControl.DWFactory);
			}

			// Rendering happens outside the lock, so other code can still use the queue while the
			// image is drawn.
			thumb.PagePreview.UpdateThumbImage();

			lock (_extraSync)
			{
				// remove to draw
				_thumbIndices.Remove(thumb.PageHolder.PageIndex);
			}

			// Flags that the thumbnail panel needs invalidating now that a new image exists.
			_invalidateThumbPanel = true;
			return true;
		}

		protected override void OnRunWorkerCompleted()
		{
			// Releases the graphics at the end of each run. The next OnDoWork call recreates it.
			if (_thumbExtraGraphics != null)
			{
				_thumbExtraGraphics.Dispose();
				_thumbExtraGraphics = null;
			}
		}
		#endregion

		#region ** classes

		/// <summary>
		/// Represents an active section where Busy flag is enabled and Busy message is displayed.
		/// </summary>
		public class BusySection : IDisposable
		{
			SelbeVexPane _pane;

			/// <summary>
			/// Sets Busy on creation and clears it on Dispose, for use in a using block. Sections
			/// are not counted, so disposing any one of them sets Busy to false.
			/// </summary>
			public BusySection(SelbeVexPane pane)
			{
				pane.Busy = true;
				_pane = pane;
			}

			#region ** IDisposable Members

			public void Dispose()
			{
				_pane.Busy = false;
			}
			#endregion
		}

		/// <summary>
		/// Displays a list of document sources in a drop-down listbox.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class DocumentTypeConverter : TypeConverter
		{
			/// <summary>
			/// Gets a value indicating whether the type of converter is valid for the specified context and type.
			/// </summary>
			/// <param name="context">A ITypeDescriptorContext object.</param>
			/// <param name="o">The Object to test for validity.</param>
			/// <returns>True if the specified value is valid for this object; otherwise, false.</returns>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool IsValid(ITypeDescriptorContext context, object o)
			{
				return o is C1DocumentSource;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
			{
				if (type == typeof(string))
				{
					return true;
				}
				return base.CanConvertFrom(context, type);
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
			{
				if (type == typeof(string))
				{
					return true;
				}
				return base.CanConvertTo(context, type);
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object o)
			{
				// A string is resolved by matching it against the site names of the container's
				// components. The None display string, and any name that matches no component,
				// both give null.
				if (o.GetType() == typeof(string))
				{
					string s = (string)o;
                    if (s == DesignStrings.None)
					{
						return null;
					}
					foreach (System.ComponentModel.IComponent c in context.Container.Components)
					{
						if (c.Site != null && c.Site.Name == s)
						{
							return c;
						}
					}
					return null;
				}
				return base.ConvertFrom(context, culture, o);
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object o, Type type)
			{
				// Non-string targets go to the base converter. Null or a non-Component gives None,
				// a sited component gives its site name, and an unsited one gives Unknown.
				if (type != typeof(string))
				{
					return base.ConvertTo(context, culture, o, type);
				}
				if (o == null)
				{
					return DesignStrings.None;
				}
				Component component = o as Component;
				if (component == null)
				{
					return DesignStrings.None;
				}
				if (component.Site != null)
				{
					return component.Site.Name;
				}
				return DesignStrings.Unknown;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				ArrayList arrayList = new ArrayList();
				// The leading null entry supplies the "none" choice. It is still returned when
				// there is no context or container.
				arrayList.Add(null);
				if (context == null)
				{
					return new TypeConverter.StandardValuesCollection(arrayList);
				}
				IContainer container = context.Container;
				if (container == null)
				{
					return new TypeConverter.StandardValuesCollection(arrayList);
				}
				foreach (object o in container.Components)
				{
					// Only C1DocumentSource instances pass IsValid, so the list holds null plus
					// the document sources in the container.
					if (this.IsValid(context, o))
					{
						arrayList.Add(o);
					}
				}
				return new TypeConverter.StandardValuesCollection(arrayList);
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			{
				// Exclusive, so the designer offers only the listed values and no free text.
				return true;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
			{
				return true;
			}
		}

		#endregion

		#region +++ nested types (Style and its relatives)

		internal enum StyleBitmap
		{
			OutlineButtons = 0,
		}

		/// <summary>
		/// Nine colors, a fore, border and back color for each of the normal, hot and pressed
		/// states.
		/// </summary>
		internal enum StyleColor
		{
			OutlineButtonBackNormal = 0,
			OutlineButtonBorderNormal, 
			OutlineButtonForeNormal,
			OutlineButtonBackHot,
			OutlineButtonBorderHot,
			OutlineButtonForeHot,
			OutlineButtonBackPressed,
			OutlineButtonBorderPressed,
			OutlineButtonForePressed,
		}

		/// <summary>
		/// Six effects, expand and collapse for each state. Their numeric order 0 to 5 is relied on
		/// by the bitmap reset action in Initialize.
		/// </summary>
		internal enum StyleEffect
		{
			OutlineButtonExpandNormal = 0,
			OutlineButtonExpandHot,
			OutlineButtonExpandPressed,
			OutlineButtonCollapseNormal,
			OutlineButtonCollapseHot,
			OutlineButtonCollapsePressed,
		}

		/// <summary>
		/// The style of the <see cref="SelbeVexPane"/> or <see cref="SelbeVex"/> controls.
		/// </summary>
		internal class Style : DxStyle
		{
			#region +++ beginning

			static int _bitmapCount;
			static int _colorCount;
			static int _effectCount;
			/// <summary>
			/// Counts come from the enum names, so adding an enum member automatically enlarges the
			/// collections the constructor allocates.
			/// </summary>
			static Style()
			{
				_bitmapCount = Enum.GetNames(typeof(StyleBitmap)).Length;
				_colorCount = Enum.GetNames(typeof(StyleColor)).Length;
				_effectCount = Enum.GetNames(typeof(StyleEffect)).Length;
			}

			#endregion

			#region +++ new members

			/// <summary>
			/// Allocates one slot per enum member; the slots are filled by Initialize.
			/// </summary>
			public Style()
			{
				_bitmaps = new Bitmaps(this, _bitmapCount);
				_colors = new Colors(this, _colorCount);
				_effects = new Effects(this, _effectCount);
			}

			public D2D.Bitmap this[StyleBitmap styleBitmap]
			{
				get { return _bitmaps[(int)styleBitmap]; }
			}

			public ColorF this[StyleColor styleColor]
			{
				get { return _colors[(int)styleColor]; }
				set { _colors[(int)styleColor] = value; }
			}

			public IEffect this[StyleEffect styleEffect]
			{
				get { return _effects[(int)styleEffect]; }
			}

			#endregion

			#region +++ overrides

			internal override Bitmaps GetBitmaps()
			{
				return _bitmaps;
			}

			internal override Colors GetColors()
			{
				return _colors;
			}

			internal override Effects GetEffects()
			{
				return _effects;
			}

			/// <summary>
			/// Each color gets a value and an update action. The action discards the expand and
			/// collapse effects of the same state, so a color change forces those two effects to be
			/// recreated. Pressed uses the normal fore color.
			/// </summary>
			protected override void Initialize()
			{
				var foreNormal = ColorF.FromArgb(64, 64, 64);
				var backNormal = ColorF.White;
				var borderNormal = ColorF.White;
				var foreFoot = foreNormal;
				var backFoot = backNormal;
				var borderFoot = borderNormal;
				var foreHot = foreNormal;
				var backHot = ColorF.LightBlue;
				var borderHot = ColorF.White;
				var backPressed = ColorF.SkyBlue;
				var borderPressed = ColorF.White;

				this[StyleColor.OutlineButtonForeNormal] = foreNormal;
				_colors.SetUpdateAction((int)StyleColor.OutlineButtonForeNormal, (style) => style.GetEffects().Discard((int)StyleEffect.OutlineButtonExpandNormal, (int)StyleEffect.OutlineButtonCollapseNormal));

				this[StyleColor.OutlineButtonBackNormal] = backNormal;
				_colors.SetUpdateAction((int)StyleColor.OutlineButtonBackNormal, (style) => style.GetEffects().Discard((int)StyleEffect.OutlineButtonExpandNormal, (int)StyleEffect.OutlineButtonCollapseNormal));

				this[StyleColor.OutlineButtonBorderNormal] = borderNormal;
				_colors.SetUpdateAction((int)StyleColor.OutlineButtonBorderNormal, (style) => style.GetEffects().Discard((int)StyleEffect.OutlineButtonExpandNormal, (int)StyleEffect.OutlineButtonCollapseNormal));

				this[StyleColor.OutlineButtonForeHot] = foreHot;
				_colors.SetUpdateAction((int)StyleColor.OutlineButtonForeHot, (style) => style.GetEffects().Discard((int)StyleEffect.OutlineButtonExpandHot, (int)StyleEffect.OutlineButtonCollapseHot));

				this[StyleColor.OutlineButtonBackHot] = backHot;
				_colors.SetUpdateAction((int)StyleColor.OutlineButtonBackHot, (style) => style.GetEffects().Discard((int)StyleEffect.OutlineButtonExpandHot, (int)StyleEffect.OutlineButtonCollapseHot));

				this[StyleColor.OutlineButtonBorderHot] = borderHot;
				_colors.SetUpdateAction((int)StyleColor.OutlineButtonBorderHot, (style) => style.GetEffects().Discard((int)StyleEffect.OutlineButtonExpandHot, (int)StyleEffect.OutlineButtonCollapseHot));

				this[StyleColor.OutlineButtonForePressed] = foreFoot;
				_colors.SetUpdateAction((int)StyleColor.OutlineButtonForePressed, (style) => style.GetEffects().Discard((int)StyleEffect.OutlineButtonExpandPressed, (int)StyleEffect.OutlineButtonCollapsePressed));

				this[StyleColor.OutlineButtonBackPressed] = backPressed;
				_colors.SetUpdateAction((int)StyleColor.OutlineButtonBackPressed, (style) => style.GetEffects().Discard((int)StyleEffect.OutlineButtonExpandPressed, (int)StyleEffect.OutlineButtonCollapsePressed));

				this[StyleColor.OutlineButtonBorderPressed] = borderPressed;
				_colors.SetUpdateAction((int)StyleColor.OutlineButtonBorderPressed, (style) => style.GetEffects().Discard((int)StyleEffect.OutlineButtonExpandPressed, (int)StyleEffect.OutlineButtonCollapsePressed));

				// The glyph bitmap is loaded from a PNG resource on demand. Resetting it discards
				// all six effects, because each of them uses it as input.
				_bitmaps.SetCreator((int)StyleBitmap.OutlineButtons, (hc, style) => hc.LoadBitmap("Glyphs.OutlineButtons.png", ContainerFormatGuids.Png));
				_bitmaps.SetResetAction((int)StyleBitmap.OutlineButtons, (style) => style.GetEffects().Discard(0, 1, 2, 3, 4, 5));

				// Effects are created lazily through these creators, each passing its own enum
				// value to pick the bitmap half and the state colors.
				_effects.SetCreator((int)StyleEffect.OutlineButtonExpandNormal, (hc, style) => ((Style)style).CreateOutlineButtonEffect(hc, StyleEffect.OutlineButtonExpandNormal));
				_effects.SetCreator((int)StyleEffect.OutlineButtonExpandHot, (hc, style) => ((Style)style).CreateOutlineButtonEffect(hc, StyleEffect.OutlineButtonExpandHot));
				_effects.SetCreator((int)StyleEffect.OutlineButtonExpandPressed, (hc, style) => ((Style)style).CreateOutlineButtonEffect(hc, StyleEffect.OutlineButtonExpandPressed));
				_effects.SetCreator((int)StyleEffect.OutlineButtonCollapseNormal, (hc, style) => ((Style)style).CreateOutlineButtonEffect(hc, StyleEffect.OutlineButtonCollapseNormal));
				_effects.SetCreator((int)StyleEffect.OutlineButtonCollapseHot, (hc, style) => ((Style)style).CreateOutlineButtonEffect(hc, StyleEffect.OutlineButtonCollapseHot));
				_effects.SetCreator((int)StyleEffect.OutlineButtonCollapsePressed, (hc, style) => ((Style)style).CreateOutlineButtonEffect(hc, StyleEffect.OutlineButtonCollapsePressed));
			}

			/// <summary>
			/// Builds a recoloring effect over half of the shared glyph bitmap. The expand glyph is
			/// the left half and the collapse glyph the right half. For a 32-pixel-wide bitmap, w
			/// is 16 and the collapse rectangle starts at X = 16. Integer division drops the last
			/// column when the width is odd.
			/// </summary>
			IEffect CreateOutlineButtonEffect(IDxHostControl hc, StyleEffect styleEffect)
			{
				var bitmap = this[StyleBitmap.OutlineButtons];
				var bitmapPixelSize = bitmap.GetPixelSize();
				var w = bitmapPixelSize.Width / 2;
				var h = bitmapPixelSize.Height;
				var inputRect = new RectL(0, 0, w, h);
				if (styleEffect == StyleEffect.OutlineButtonCollapseNormal || styleEffect == StyleEffect.OutlineButtonCollapseHot || styleEffect == StyleEffect.OutlineButtonCollapsePressed)
				{
					inputRect.X += w;
				}
				var fore = default(ColorF);
				var back = default(ColorF);
				var border = default(ColorF);
				// Normal and hot are matched explicitly. Every remaining value, which is only the
				// two pressed effects, falls to default.
				switch (styleEffect)
				{
					case StyleEffect.OutlineButtonExpandNormal:
					case StyleEffect.OutlineButtonCollapseNormal:
						fore = this[StyleColor.OutlineButtonForeNormal];
						back = this[StyleColor.OutlineButtonBackNormal];
						border = this[StyleColor.OutlineButtonBorderNormal];
						break;
					case StyleEffect.OutlineButtonExpandHot:
					case StyleEffect.OutlineButtonCollapseHot:
						fore = this[StyleColor.OutlineButtonForeHot];
						back = this[StyleColor.OutlineButtonBackHot];
						border = this[StyleColor.OutlineButtonBorderHot];
						break;
					default:
						fore = this[StyleColor.OutlineButtonForePressed];
						back = this[StyleColor.OutlineButtonBackPressed];
						border = this[StyleColor.OutlineButtonBorderPressed];
						break;
				}

                // In right-to-left layouts the flipping variant is registered and created, which
                // mirrors the glyph.
                var effect = hc.RightToLeft ?
                    D2D.Effect.RegisterAndCreateCustom<RecoloringFlipEffect>(hc.D2DFactory, hc.DeviceContext) :
                    D2D.Effect.RegisterAndCreateCustom<RecoloringEffect>(hc.D2DFactory, hc.DeviceContext);
				effect.SetInput(0, bitmap, true);
				// Asks Direct2D to cache the effect output, since the input bitmap and colors stay
				// fixed until the effect is discarded.
				effect.SetValue(D2D.Effect.PropertyIndex.CachedOutput, true);

				var recoloringEffect = (IRecoloringEffect)effect.CustomEffect;
				recoloringEffect.InputRect = inputRect;
				recoloringEffect.ChannelBlack = border; // border
				recoloringEffect.ChannelWhite = back; // back
				recoloringEffect.ChannelBlue = fore; // fore
				// The custom effect is given its Direct2D wrapper and returned in its place, so
				// callers hold the IRecoloringEffect.
				recoloringEffect.SetEffect(effect);

				return recoloringEffect;
			}

			#endregion

			#region +++ data members

			/// <summary>
			/// Indexed by the numeric values of StyleBitmap, StyleColor and StyleEffect
			/// respectively.
			/// </summary>
			Bitmaps _bitmaps;
			Colors _colors;
			Effects _effects;

			#endregion
		}

		#endregion
	}
}
