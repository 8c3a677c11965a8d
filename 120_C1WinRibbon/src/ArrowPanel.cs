/*
 * Builds a ribbon-tab panel holding one arrow button. A click on the button, or its accessible
 * default action, calls ClickArrowButton on the owning XRibbon. The panel and button get their
 * styles only through ApplyStyleSet, which also sizes the inner arrow element from the glyph it
 * will show. At paint time UpdateStyle picks that glyph from the ribbon's state: a pin when the
 * ribbon is hidden and simplified view is not allowed, a down arrow in simplified view, and an up
 * arrow otherwise. The glyph is tinted by the button's pressed or hot state.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Ribbon
{
	internal partial class ArrowPanel : ColumnPanel
	{
		private ArrowButton _arrowButton;

		#region ctor

		/// <summary>
		/// The arrow button is the panel's only child, created with the ribbon it reports clicks
		/// to.
		/// </summary>
		public ArrowPanel(XRibbon ribbon)
		{
			_arrowButton = new ArrowButton(ribbon);
			this.Children.Add(_arrowButton);
		}
		#endregion

		#region Internals
		internal void ApplyStyleSet(XStyleSet xss)
		{
			_ = xss.RibbonStyle;

			this.Style = xss[XRibbonStyles.TabArrowPanel];
			_arrowButton.ApplyStyleSet(xss);
		}

		#region Properties
		internal ArrowButton Arrow => _arrowButton;
		#endregion

		#endregion

		#region nested classes
		internal class ArrowButton : ButtonElement, IRibbonAccessibleElement
		{
			#region Fields
			private XRibbon _xRibbon;
			private ElementAccessibleObject _accObject;
			private Element _arrow;
			#endregion Fields

			internal ArrowButton(XRibbon ribbon)
			{
				_xRibbon = ribbon;
				_arrow = new Element();
				this.Children.Add(_arrow);
			}

			#region IRibbonAccessibleElement Members
			Element IRibbonAccessibleElement.Element
			{
				get { return this; }
			}

			/// <summary>
			/// Created on first request and reused afterwards, so accessibility clients always get
			/// the same object for this button.
			/// </summary>
			AccessibleObject IRibbonAccessibleElement.AccessibleObject
			{
				get
				{
					if (_accObject == null)
					{
						_accObject = new ElementAccessibleObject((IRibbonAccessibleElement)this);
					}
					return _accObject;
				}
			}

			AccessibleRole IRibbonAccessibleElement.Role => AccessibleRole.PushButton;

			string IRibbonAccessibleElement.Name => "ChangeView";

			string IRibbonAccessibleElement.Value
			{
				get { return string.Empty; }
				set { }
			}

			AccessibleStates IRibbonAccessibleElement.State
			{
				get
				{
					AccessibleStates states = AccessibleStates.Default;
					if (!this.IsEnabled)
						states |= AccessibleStates.Unavailable;
					return states;
				}
			}
			System.Collections.ArrayList IRibbonAccessibleElement.Children => null;

			string IRibbonAccessibleElement.DefaultAction => "ChangeView";
			/// <summary>
			/// Unlike OnClick, which calls the ribbon unconditionally, this accessible action does
			/// nothing while the button is disabled or hidden.
			/// </summary>
			void IRibbonAccessibleElement.DoDefaultAction()
			{
				if (this.IsEnabled && this.IsVisible)
				{
					_xRibbon.ClickArrowButton();
				}
			}
			void IRibbonAccessibleElement.Focus()
			{
			}
			#endregion
			#region event handlers
			protected override void OnClick()
			{
				_xRibbon.ClickArrowButton();
			}
			protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
			{
				RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
				StyleColorSet csOld = rs.ColorSet;
				StyleColor col;

				switch (ds.Name)
				{
				// Style names other than the button and arrow styles are not handled here and
				// return false.
				default:
					return false;
				case XRibbonStyles.TabArrowButton:
					// Pressed wins over hot; when neither holds, the back brush provider is left
					// as the style already had it.
					if (this.IsPressed)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
					}
					else if (this.IsHot)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
					}
					return true;
				case XRibbonStyles.TabArrow:
					// The arrow colour order is pressed, then hot, then normal.
					col = this.IsPressed ? StyleColor.DropDownArrowPressed : StyleColor.DropDownArrow;
					if (!this.IsPressed && this.IsHot)
					{
						col = StyleColor.DropDownArrowHot;
					}
					// The same condition drives ApplyStyleSet's choice of the pin glyph size, so
					// the measured arrow matches the glyph drawn here.
					if (_xRibbon.IsHidden && !_xRibbon.Ribbon.AllowSimplifiedView)
					{
						ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.TabPin, csOld[col], false);
					}
					else if (_xRibbon.IsSimplified)
					{
						ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.TabArrowDown, csOld[col], false);
					}
					else
					{
						ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.TabArrowUp, csOld[col], false);
					}
					return true;
				}
			}
			#endregion
			#region Internals
			internal void ApplyStyleSet(XStyleSet xss)
			{
				RibbonStyle rs = xss.RibbonStyle;

				this.Style = xss[XRibbonStyles.TabArrowButton];
				this._arrow.Style = xss[XRibbonStyles.TabArrow];
				if (_xRibbon.IsHidden && !_xRibbon.Ribbon.AllowSimplifiedView)
				{
					_arrow.Size = _arrow.Style.Inflate(rs.GlyphSet.GetSize(StyleGlyph.TabPin));
				}
				else
				{
					// supposed to be the same as TabArrowUp
					_arrow.Size = _arrow.Style.Inflate(rs.GlyphSet.GetSize(StyleGlyph.TabArrowDown));
				}
			}
			#endregion
		}
		#endregion

	}
}
