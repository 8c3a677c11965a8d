/*
 * Glyph for one built-in preview toolbar item, described by a ToolStripItemInfo. Its floatie has
 * five buttons (text, images, color, layout, more). Each click builds a tool form for the same
 * item info and hands it to the manager, which shows it as a drop-down from the floatie. Showing
 * this floatie first closes the designer's main floatie. The item's visibility is kept not on the
 * ToolStripItem but as its flag bits in the control's AvailablePreviewActions. Reset and
 * AllowResetToDefault defer to the item's State object.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.FenleVel.Localization;
using C1.Util.Design.Floaties;
using System.Drawing.Drawing2D;

namespace C1.Win.FenleVel.Design
{
	internal class ToolStripItemGlyph : ToolStripItemGlyphBase
	{
		#region Constructor
		public ToolStripItemGlyph(FenleVelDesignerBase designer, GlyphManager manager, C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo itemInfo)
			: base(designer, manager)
		{
			_itemInfo = itemInfo;
		}

		#endregion

		#region Floatie

		protected override PopupFloatie MakeFloatie()
		{
			// With no item info or item, no floatie is built, so the base never shows one.
			if (_itemInfo == null || _itemInfo.Item == null)
				return null;

			PopupFloatie f = new PopupFloatie(this);
			// Button images come from static fields of the designer base class. The order in which
			// the buttons are added is their order on the floatie.
			ToolStripItem imageButton = new ToolStripButton(FenleVelDesignerBase.s_imageText);
			imageButton.Click += new EventHandler(btnEditText_Click);
			imageButton.ToolTipText = DesignStrings.PrintPreviewControl.ToolbarTextToolTip;
			f.Items.Add(imageButton);

			imageButton = new ToolStripButton(FenleVelDesignerBase.s_imageImages);
			imageButton.Click += new EventHandler(btnEditImage_Click);
			imageButton.ToolTipText = DesignStrings.PrintPreviewControl.ToolbarImageToolTip;
			f.Items.Add(imageButton);

			imageButton = new ToolStripButton(FenleVelDesignerBase.s_imageColor);
			imageButton.Click += new EventHandler(btnEditColor_Click);
			imageButton.ToolTipText = DesignStrings.PrintPreviewControl.ToolbarColorToolTip;
            f.Items.Add(imageButton);

			imageButton = new ToolStripButton(FenleVelDesignerBase.s_imageLayout);
			imageButton.Click += new EventHandler(btnEditLayout_Click);
			imageButton.ToolTipText = DesignStrings.PrintPreviewControl.ToolbarLayoutToolTip;
            f.Items.Add(imageButton);

			imageButton = new ToolStripButton(FenleVelDesignerBase.s_imageProps);
			imageButton.Click += new EventHandler(btnEditMisc_Click);
			imageButton.ToolTipText = DesignStrings.PrintPreviewControl.ToolbarMoreToolTip;
            f.Items.Add(imageButton);
			return f;
		}

		protected override void OnFloatieShowing()
		{
			// The main floatie is closed so that only this popup floatie is open; then the base
			// reports the popup to the manager.
			C1.Util.Design.Floaties.MainFloatie mf = Designer.MainFloatie;
			if (mf != null)
				mf.IsOpen = false;
			base.OnFloatieShowing();
		}

		protected override void OnFloatieHidden()
		{
			base.OnFloatieHidden();
		}

		#endregion

		#region Properties

		public bool ItemlVisible
		{
			get
			{
				// True when any of the item's flag bits is set in AvailablePreviewActions.
				return (_itemInfo.PreviewAction & Control.AvailablePreviewActions) != FenleVelActionFlags.None;
			}
			set
			{
				// When hiding, the glyph stops being the manager's under-mouse glyph. Glyph
				// positions are recomputed after the flag changes, because showing or hiding an
				// item moves the others.
				if (Manager.GlyphUnderMouse == this && !value)
					Manager.GlyphUnderMouse = null; 
				Designer.SetValue("AvailablePreviewActions",
					value ? Control.AvailablePreviewActions | _itemInfo.PreviewAction
					: Control.AvailablePreviewActions &= ~_itemInfo.PreviewAction);
				Manager.UpdateGlyphsPositions();

				Manager.GlyphUnderMouse = value ? this : null;
			}
		}
		#endregion

		private void _showToolForm(ToolStripItem item, ToolFormBase form)
		{
			// The clicked button anchors the drop-down form within the floatie.
			Manager.ShowFormAsFloatieDropDown(this, Floatie, item, form);
		}

		#region Handlers

		private void btnToolbarsVisible_Click(object sender, EventArgs e)
		{
			_showToolForm(sender as ToolStripItem, new ToolBarForm2(Control.ToolBars));
		}

		private void btnEditText_Click(object sender, EventArgs e)
		{
			_showToolForm(sender as ToolStripItem, new ToolBarItemTextForm(_itemInfo));
		}

		private void btnEditImage_Click(object sender, EventArgs e)
		{
			_showToolForm(sender as ToolStripItem, new ToolBarItemImageForm(_itemInfo));
		}

		private void btnEditColor_Click(object sender, EventArgs e)
		{
			_showToolForm(sender as ToolStripItem, new ToolBarItemColorForm(_itemInfo));
		}

		private void btnEditMisc_Click(object sender, EventArgs e)
		{
			_showToolForm(sender as ToolStripItem, new ToolBarItemMiscForm(_itemInfo));
		}

		private void btnEditLayout_Click(object sender, EventArgs e)
		{
			_showToolForm(sender as ToolStripItem, new ToolBarItemLayoutForm(_itemInfo));
		}

		#endregion

		#region TollbarGlyph overrides

		public override void Reset()
		{
			_itemInfo.State.Reset(_itemInfo.ToolBar.DesignerHost);
		}

		public override ToolStripItem Item
		{
			get
			{
				return _itemInfo.Item;
			}
		}

		public override bool AllowResetToDefault
		{
			get
			{
				// Reset is offered only when the State reports a difference.
				return ! _itemInfo.State.IsEqual();
			}
		}

		public override bool ItemVisible
		{
			get
			{
				return (Control.AvailablePreviewActions & _itemInfo.PreviewAction) != FenleVelActionFlags.None;
			}
			set
			{
				try
				{
					// The flag is changed inside the designer's change-property section for
					// AvailablePreviewActions. Any exception is shown in a message box rather than
					// propagated.
					using (Designer.CreateChangePropertySection(Control, "AvailablePreviewActions", null))
					{
						if (value)
							Control.AvailablePreviewActions |= _itemInfo.PreviewAction;
						else
							Control.AvailablePreviewActions &= ~_itemInfo.PreviewAction;
					}
				}
				catch (Exception e)
				{
					MessageBox.Show(e.Message);
				}
			}
		}
		public override string DropDownFormCaption
		{
			get
			{
				// Feeds the base StatusText; with no item info the caption is empty.
				return _itemInfo != null ? _itemInfo.PropertyName : String.Empty;
			}
		}

		public FenleVelActionFlags PreviewAction
		{
			get
			{
				return _itemInfo.PreviewAction;
			}
		}
		#endregion

		#region Private fields

		private C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo _itemInfo;

		#endregion
	}
}
