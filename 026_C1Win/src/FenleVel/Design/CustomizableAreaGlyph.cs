/*
 * Adds a popup floatie to a designer area glyph and acts as that floatie's owner through
 * IFloatieOwner. The constructor subscribes to the glyph manager's BeforeShowForm and
 * AfterHideForm events, so the floatie's help is switched off while a tool form is shown and back
 * on after it hides. Init builds the floatie through the overridable MakeFloatie, which returns
 * null here, so only subclasses that override it get a floatie. State changes set or clear the
 * _floatieShow flag, and InsideOwner, Position and Opacity pass that flag and the area geometry on
 * to the floatie, which reports back to the manager through OnFloatieShowing and OnFloatieHidden.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Util.Design.Floaties;

namespace C1.Win.FenleVel.Design
{
	internal abstract class CustomizableAreaGlyph : DesignerAreaGlyph, IFloatieOwner
	{
		private PopupFloatie _floatie;
		/// <summary>
		/// Set when the glyph turns active with the mouse over it. Cleared when it turns inactive,
		/// or when InsideOwner finds the cursor outside the glyph bounds.
		/// </summary>
		private bool _floatieShow;

		public CustomizableAreaGlyph(FenleVelDesignerBase designer, GlyphManager manager)
			: base(designer, manager)
		{
			manager.BeforeShowForm += new EventHandler(manager_BeforeShowForm);
			manager.AfterHideForm += new EventHandler(manager_AfterHideForm);
		}

		protected override void Init()
		{
			base.Init();
			_floatie = MakeFloatie();
			// The floatie's items are laid out once, right after it is created.
			if (_floatie != null)
				_floatie.PerformLayout();
		}

		protected override void OnStateChanged(GlyphStateEnum oldValue, GlyphStateEnum newValue)
		{
			base.OnStateChanged(oldValue, newValue);
			// An inactive glyph drops the show flag. An active one sets it again only if the mouse
			// is over it and LastArea is a valid index, so a LastArea of -1 or one that is out of
			// range is ignored.
			if (!Active)
				OnMouseLeave();
			else if (UnderMouse && HasAreas && LastArea >= 0 && LastArea < Areas.Length)
				OnMouseEnter(Areas[LastArea]);
		}

		private void OnMouseEnter(Rectangle area)
		{
			_floatieShow = true;
		}

		private void OnMouseLeave()
		{
			_floatieShow = false;
		}


		private void manager_BeforeShowForm(object sender, EventArgs e)
		{
			if (Floatie != null)
				Floatie.ShowHelp = false;
		}

		private void manager_AfterHideForm(object sender, EventArgs e)
		{
			if (Floatie != null)
				Floatie.ShowHelp = true;
		}

		protected virtual PopupFloatie MakeFloatie()
		{
			return null;
		}

		protected PopupFloatie Floatie
		{
			get
			{
				return _floatie;
			}
		}

		protected virtual Point FloatiePosition
		{
			get
			{
				if (!HasAreas || _floatie == null)
					return Point.Empty;

				// A LastArea of -1 falls back to the first area. The floatie is anchored at that
				// area's top-left corner, converted to screen coordinates.
				int i = this.LastArea >= 0 ? this.LastArea : 0;
				Rectangle rect = this.Areas[i];
				Point p = rect.Location;
				p = AdornerWindowToScreen(p);
				return p;
			}
		}
		#region IFloatieOwner
		Control IFloatieOwner.Control
		{
			get { return this.Manager.Control; }
		}

		Form IFloatieOwner.OwnerForm
		{
			get
			{
				return Control.FindForm();
			}
		}

		bool IFloatieOwner.ControlSelected
		{
			get 
			{
				return Manager.Designer.AllowHitTest(null);
			}
		}

		IDesignerEventService IFloatieOwner.DesignerEventService
		{
			get
			{
				// An unsited control yields null; otherwise the service is looked up through the
				// control's site.
				if (Control == null || Control.Site == null)
					return null;
				return Control.Site.GetService(typeof(IDesignerEventService)) as IDesignerEventService;
			}
		}

		bool IFloatieOwner.InsideOwner
		{
			get 
			{
				// The floatie counts as inside only while the show flag is set and the designer UI
				// is enabled.
				if (!_floatieShow || !Designer.EnableUI)
					return false;
				// The flag is cleared once the cursor leaves the glyph bounds (in screen
				// coordinates), so the floatie stays hidden until the glyph becomes active again.
				if (!AdornerWindowToScreen(this.Bounds).Contains(Cursor.Position))
					_floatieShow = false;
				return _floatieShow;
			}
		}

		Point IFloatieOwner.Position
		{
			get 
			{
				return FloatiePosition;
			}
		}

		protected virtual double FloatieOpacity
		{
			get
			{
				return 1.0;
			}
		}

		double IFloatieOwner.Opacity
		{
			get
			{
				return FloatieOpacity;
			}
		}

		void IFloatieOwner.OnFloatieShowing()
		{
			OnFloatieShowing();
		}

		void IFloatieOwner.OnFloatieHidden()
		{
			OnFloatieHidden();
		}

		protected virtual void OnFloatieShowing()
		{
			this.Manager.ShowingPopupFloatie(Floatie);
		}

		protected virtual void OnFloatieHidden()
		{
			this.Manager.HiddenPopupFloatie();
		}

		#endregion
	}
}
