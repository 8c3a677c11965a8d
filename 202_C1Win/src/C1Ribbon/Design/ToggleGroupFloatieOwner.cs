/*
 * Supplies the design-time popup toolbar for a toggle group whose element is made
 * non-hit-testable, so hovering is judged against the toggle-group glyph instead. The popup adds
 * an Add Toggle Button action after the base clipboard commands, plus a button that opens the misc
 * settings form. InitFloatie caches the Items descriptor that the add handler relies on, so it has
 * to run before that handler fires.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Util.Design.Floaties;
using C1.Windows.Design;
using C1.Util.Localization;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon.Design
{
	internal class ToggleGroupFloatieOwner : ItemFloatieOwner
	{
		RibbonToggleGroup _toggleGroup;
		/// <summary>
		/// Descriptor of the group's Items property; null until InitFloatie has run.
		/// </summary>
		PropertyDescriptor _pd;

		//---------------------------------------------------------------------
		internal ToggleGroupFloatieOwner(RibbonToggleGroup toggleGroup)
			: base(toggleGroup)
		{
			_toggleGroup = toggleGroup;
			((Element)_toggleGroup.XRibbonElement).HitTestable = false;
		}

		//---------------------------------------------------------------------
		internal override bool IsCursorInsideElement()
		{
			ToggleGroupGlyph glyph = _sh.ToggleGroupGlyph;
			// Hovering needs a live glyph tracking this very group, the group selected and not
			// disposed, and the cursor inside the glyph.
			return (glyph != null) && (!_toggleGroup._disposed)
				&& ((object)glyph.Current == (object)_toggleGroup)
				&& _sh.IsSelected(_toggleGroup)
				&& _sh.IsCursorInGlyph(glyph);
		}

		internal override Point GetFloatiePosition()
		{
			// The popup sits under the toggle-group glyph rectangle, converted from view to screen
			// coordinates.
			Rectangle rc = _sh.GetToggleGroupGlyphRect(_toggleGroup, false);
			return ((Control)_sh.XView).PointToScreen(new Point(rc.X, rc.Y + rc.Height));
		}

		internal override void CreateFloatie()
		{
			_floatie = new PopupFloatie(this);
			_floatie.HelpVisibleChanged += new EventHandler(FloatieHelpVisibleChanged);

			AddClipboardCommands(false);

			_actionsButton.DropDown.Items.Add(new ToolStripSeparator());

			ToolStripMenuItem addToggleButtonMenuItem = new ToolStripMenuItem();
			addToggleButtonMenuItem.Image = ImageUtil.RibbonToggleButton;
			addToggleButtonMenuItem.Click += new EventHandler(addToggleButtonMenuItem_Click);
			addToggleButtonMenuItem.Text = DesignStrings.MiscStrings.AddToggleButton;
			_actionsButton.DropDown.Items.Add(addToggleButtonMenuItem);

			ToolStripButton miscButton = new ToolStripButton();
			miscButton.Image = ImageUtil.FloatieMisc;
			miscButton.Click += new EventHandler(OnMiscButtonClick);
			miscButton.ToolTipText = DesignStrings.MiscStrings.MiscSettings;
			_floatie.Items.Add(miscButton);
		}

		internal override void InitFloatie(ServiceHolder sh)
		{
			base.InitFloatie(sh);

			_pd = _sh.GetDescriptor(_toggleGroup, "Items");
		}

		//---------------------------------------------------------------------
		private void addToggleButtonMenuItem_Click(object sender, EventArgs e)
		{
			DesignerTransaction t = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.AddToggleButton);

			RibbonToggleButton toggleButton = new RibbonToggleButton();
			// The button is initialized against the Items collection before the change check, so a
			// refused change must dispose it.
			toggleButton.InitializeNew(_toggleGroup.Items);

			if (!_sh.Changing(_toggleGroup, _pd))
			{
				toggleButton.Dispose();
				t.Cancel();
				return;
			}

			// New toggle buttons are appended after any existing ones.
			_toggleGroup.Items.Add(toggleButton);

			_sh.Changed(_toggleGroup, _pd);
			t.Commit();
			_sh.ResetGlyphs();
		}

		private void OnMiscButtonClick(object sender, System.EventArgs e)
		{
			_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem,
				new MiscsFloatieForm(_toggleGroup));
		}
	}
}
