using System;
using System.Drawing;
using System.Xml;
using System.ComponentModel;
using C1.Framework;
using C1.Win.Tile.Localization;
using System.Drawing.Design;

namespace C1.Win.Tile
{
	//------------------------------------------------------------------------

	/// <summary>
	/// Represents a single slide of a templated animated <see cref="Tile"/> within a <see cref="C1TileControl"/>.
	/// </summary>
	[DefaultProperty("Elements")]
	public class Slide : IDisposable, ICloneable, IElementCollectionOwner
	{
		//------------------------------------------------------------------------

		private Template _template;

		private string _description = string.Empty;
		private Color _backColor = Color.Empty;
		private BackColorSelector _backColorSelector;
		private ElementCollection _elements;

		/// <summary>
		/// Durations are kept in milliseconds. A default of 1000000/1000 is 1000 ms, and the slide
		/// advances after 5000 ms with up to 3000 ms variance.
		/// </summary>
		private SlideTransition _transition = SlideTransition.PushFromBottom;
		private double _transitionAcceleration = 0.5;
		private int _transitionDuration = 1000000 / 1000;
		private int _advanceSlideAfter = 5000000 / 1000;
		private int _advanceVariance = 3000000 / 1000;

		//------------------------------------------------------------------------

		/// <summary>
		/// Initializes a new instance of the <see cref="Slide"/> class.
		/// </summary>
		public Slide()
		{
			_elements = new ElementCollection(this);
		}

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			// Disposing detaches the slide from its template's Slides collection before its
			// elements are released.
			if (_template != null)
				_template.Slides.Remove(this);

			_elements.Clear(true);
		}

		//------------------------------------------------------------------------

		internal void Load(XmlNode node)
		{
			Description = XmlUtil.Read(node, "description", string.Empty);

			// An absent backColor attribute resets to Color.Empty rather than keeping the previous
			// value. This matches Save, which writes the attribute only when the color is not
			// empty.
			string value = XmlUtil.Read(node, "backColor", string.Empty);
			if (value.Length > 0)
				BackColor = Util.ParseColor(value);
			else
				ResetBackColor();

			value = XmlUtil.Read(node, "backColorSelector", string.Empty);
			// An absent selector loads as Unbound, because Save omits Unbound. An unknown name
			// makes Enum.Parse throw.
			if (value.Length > 0)
				BackColorSelector = (BackColorSelector)Enum.Parse(typeof(BackColorSelector), value);
			else
				BackColorSelector = BackColorSelector.Unbound;

			value = XmlUtil.Read(node, "transition", string.Empty);
			if (value.Length > 0)
				this.Transition = (SlideTransition)Enum.Parse(typeof(SlideTransition), value);
			else
				this.Transition = SlideTransition.PushFromBottom;

			this.TransitionAcceleration = XmlUtil.Read(node, "transitionAcceleration", 0.5);
			this.TransitionDuration = XmlUtil.Read(node, "transitionDuration", 1000000 / 1000);
			this.AdvanceSlideAfter = XmlUtil.Read(node, "advanceSlideAfter", 5000000 / 1000);
			this.AdvanceVariance = XmlUtil.Read(node, "advanceVariance", 3000000 / 1000);

			this.Elements.Clear(true);
			Util.LoadElements(node, this.Elements, "elements");
		}

		internal void Save(XmlWriter writer)
		{
			writer.WriteStartElement("slide");

			XmlUtil.Write(writer, "description", this.Description, string.Empty);

			if (ShouldSerializeBackColor())
				writer.WriteAttributeString("backColor", Util.FormatColor(this.BackColor));

			if (BackColorSelector != BackColorSelector.Unbound)
				writer.WriteAttributeString("backColorSelector", BackColorSelector.ToString());

			if (this.Transition != SlideTransition.PushFromBottom)
				writer.WriteAttributeString("transition", this.Transition.ToString());

			XmlUtil.Write(writer, "transitionAcceleration", TransitionAcceleration, 0.5);
			XmlUtil.Write(writer, "transitionDuration", TransitionDuration, 1000000 / 1000);
			XmlUtil.Write(writer, "advanceSlideAfter", AdvanceSlideAfter, 5000000 / 1000);
			XmlUtil.Write(writer, "advanceVariance", AdvanceVariance, 3000000 / 1000);

			if (ShouldSerializeElements())
			{
				writer.WriteStartElement("elements");
				foreach (BaseElement el in this.Elements)
				{
					el.Save(writer);
				}
				writer.WriteEndElement(); // </elements>
			}

			writer.WriteEndElement(); // </slide>
		}

		//------------------------------------------------------------------------
		// ICloneable

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		public object Clone()
		{
			Slide item = new Slide();

			// The clone gets no template, so it is detached until it is added to one. Elements are
			// cloned one by one, not shared.
			item._description = _description;
			item._backColor = _backColor;
			item._backColorSelector = _backColorSelector;
			item._transition = _transition;
			item._transitionAcceleration = _transitionAcceleration;
			item._transitionDuration = _transitionDuration;
			item._advanceSlideAfter = _advanceSlideAfter;
			item._advanceVariance = _advanceVariance;

			foreach (BaseElement el in _elements)
			{
				item._elements.Add((BaseElement)el.Clone());
			}

			return item;
		}

		//------------------------------------------------------------------------
		// IElementCollectionOwner implementation

		Template IElementCollectionOwner.GetTemplate()
		{
			return _template;
		}

		ElementCollection IElementCollectionOwner.GetElements()
		{
			return _elements;
		}

		void IElementCollectionOwner.Invalidate()
		{
			Invalidate();
		}

		//------------------------------------------------------------------------

		/// <summary>
		/// Gets the template that contains this slide.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Template Template
		{
			get { return _template; }
		}

		internal void SetTemplate(Template template)
		{
			_template = template;
		}

		/// <summary>
		/// Gets the element collection, which contains all the elements that are contained in
		/// the current slide.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Slide.Elements", "The collection of elements within a slide.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Editor("C1.Win.Tile.Design.ElementCollectionEditor, C1.Win.TileControl.6.Design", typeof(UITypeEditor))]
		public ElementCollection Elements
		{
			get { return _elements; }
		}

		/// <summary>
		/// Indicates whether passed into this method value of <see cref="Elements"/> property should be persisted.
		/// </summary>
		/// <returns><c>true</c> if the Elements property is not read-only; otherwise, <c>false</c>.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeElements()
		{
			return _elements.Count > 0;
		}

		/// <summary>
		/// Specifies the description of this slide.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("Slide.Description", "Specifies the description of this slide.")]
		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				_description = (value ?? string.Empty);
			}
		}

		/// <summary>
		/// Indicates whether passed into this method value of <see cref="Description"/> property should be persisted.
		/// </summary>
		/// <returns><c>true</c> if the Description property is not read-only; otherwise, <c>false</c>.</returns>
		protected bool ShouldSerializeDescription()
		{
			return (this.Description.Length > 0);
		}

		/// <summary>
		/// Resets the value of the <see cref="Description"/> property to its default value,
		/// which is an empty string.
		/// </summary>
		public void ResetDescription()
		{
			this.Description = string.Empty;
		}

		/// <summary>
		/// Specifies the background color for the slide.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Slide.BackColor", "Specifies the background color for the slide.")]
		[Localizable(true)]
		public Color BackColor
		{
			get
			{
				return _backColor;
			}
			set
			{
				if (_backColor != value)
				{
					_backColor = value;
					// Under any other selector BackColor does not show, so no repaint is needed.
					if (BackColorSelector == BackColorSelector.Unbound)
						Invalidate();
				}
			}
		}

		/// <summary>
		/// Indicates whether passed into this method value of <see cref="BackColor"/> property should be persisted.
		/// </summary>
		/// <returns><c>true</c> if the BackColor property is not read-only; otherwise, <c>false</c>.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBackColor()
		{
			return (this.BackColor.IsEmpty == false);
		}

		/// <summary>
		/// Resets the value of the <see cref="BackColor"/> property to its default value,
		/// which is <see cref="Color.Empty"/>.
		/// </summary>
		public void ResetBackColor()
		{
			this.BackColor = Color.Empty;
		}

		/// <summary>
		/// Specifies which property of a <see cref="Tile"/> object behaves as the source of background color.
		/// </summary>
		/// <remarks>
		/// <para>The source is specified in the <see cref="Tile"/> object to which the slide is attached.</para>
		/// <para>The <see cref="P:C1.Win.Tile.Slide.BackColor"/> property is used only in cases where BackColorSelector is set to Unbound. In all other cases, the source of the background color for a slide is the <b>BackColor</b> property of the selected property object.</para>
		/// </remarks>
		[C1Category("Appearance")]
		[C1Description("Slide.BackColorSelector", "Specifies which property of a Tile object behaves as the source of background color.")]
		[DefaultValue(BackColorSelector.Default)]
		public BackColorSelector BackColorSelector
		{
			get
			{
				return _backColorSelector;
			}
			set
			{
				if (_backColorSelector != value)
				{
					_backColorSelector = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Specifies the transition to this slide.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("Slide.Transition", "Specifies the transition to this slide.")]
		[DefaultValue(SlideTransition.PushFromBottom)]
		public SlideTransition Transition
		{
			get { return _transition; }
			set { _transition = value; }
		}

		/// <summary>
		/// Specifies the acceleration (if value &gt; 1.0) or deceleration (if value &lt; 1.0)
		/// of the transition.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("Slide.TransitionAcceleration", "Specifies the acceleration (if value > 1.0) or deceleration (if value < 1.0) of the transition.")]
		[DefaultValue(0.5)]
		public double TransitionAcceleration
		{
			get
			{
				return _transitionAcceleration;
			}
			set
			{
				// Infinity and NaN are ignored and the old value kept. Negative values are clamped
				// to 0.
				if (!(double.IsInfinity(value) || double.IsNaN(value)))
					_transitionAcceleration = Math.Max(0, value);
			}
		}

		/// <summary>
		/// The lenght of a transition to this slide, in milliseconds.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("Slide.TransitionDuration", "The lenght of a transition to this slide, in milliseconds.")]
		[DefaultValue(1000000 / 1000)]
		public int TransitionDuration
		{
			get
			{
				return _transitionDuration;
			}
			set
			{
				// The value is clamped to 0 through 1000000 ms. 2000000 becomes 1000000, and -5
				// becomes 0.
				_transitionDuration = Math.Max(0, Math.Min(1000000, value));
			}
		}

		/// <summary>
		/// The duration before moving to the next slide, in milliseconds.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("Slide.AdvanceSlideAfter", "The duration before moving to the next slide, in milliseconds.")]
		[DefaultValue(5000000 / 1000)]
		public int AdvanceSlideAfter
		{
			get
			{
				return _advanceSlideAfter;
			}
			set
			{
				_advanceSlideAfter = Math.Max(0, Math.Min(1000000, value));
			}
		}

		/// <summary>
		/// The maximum allowable discrepancy from AdvanceSlideAfter, in milliseconds.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("Slide.AdvanceVariance", "The maximum allowable discrepancy from AdvanceSlideAfter, in milliseconds.")]
		[DefaultValue(3000000 / 1000)]
		public int AdvanceVariance
		{
			get
			{
				return _advanceVariance;
			}
			set
			{
				_advanceVariance = Math.Max(0, Math.Min(1000000, value));
			}
		}

		//------------------------------------------------------------------------

		internal void Scale(float k)
		{
			foreach (BaseElement el in _elements)
			{
				el.Scale(k);
			}
		}

		private void Invalidate()
		{
			if (_template != null)
				_template.InvalidateSlides();
		}

		internal Color GetBackColor(Tile tile)
		{
			switch (BackColorSelector)
			{
				case C1.Win.Tile.BackColorSelector.Default:
					// Default defers to the tile's own back-color choice. Unbound is the only case
					// that reads this slide's BackColor.
					return tile.GetBackColor();
				case C1.Win.Tile.BackColorSelector.Unbound:
					return this.BackColor;
				case C1.Win.Tile.BackColorSelector.BackColor1:
					return tile.BackColor1;
				case C1.Win.Tile.BackColorSelector.BackColor2:
					return tile.BackColor2;
				case C1.Win.Tile.BackColorSelector.BackColor3:
					return tile.BackColor3;
				case C1.Win.Tile.BackColorSelector.BackColor4:
					return tile.BackColor4;
				case C1.Win.Tile.BackColorSelector.BackColor5:
					return tile.BackColor5;
				default:
					// Magenta is returned for any selector value not handled above.
					return Color.Magenta;
			}
		}
	}
}
