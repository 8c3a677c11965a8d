/*
 * Builds a checkable tree in a designer drop-down that shows which print preview toolbars and
 * toolbar items are available and lets the user toggle them. OnLoad creates a root ToolBarsNode.
 * That node creates one ToolBarNode per toolbar, and each toolbar node creates ToolBarItemNode
 * children, including sub-items for grouped items, each tied to a glyph from the shared
 * GlyphManager. Checking a node first opens a single change-component section through _setDirty,
 * then sets the node's ToolVisible, which edits either AvailablePreviewActions or a toolbar's
 * Visible flag. It then repositions the glyphs and re-syncs every check box from ToolVisible.
 * Selecting a node moves the form's Glyph to the nearest visible glyph, and the section opened by
 * the first edit stays open until OnClosed disposes it.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace C1.Win.FenleVel.Design
{
    using C1PrintPreviewControl = C1.Win.FenleVel.C1PrintPreviewControl;

    /// <summary>
    /// Form to adjust tool bars in the C1PrintPreview control.
    /// </summary>
    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers=true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class ToolBarForm2 : DropDownFormBase
    {
        #region Node classes

        /// <summary>
        /// Base node for the tree: it holds the glyph manager, has no glyph by default, always
        /// reports itself visible, and ignores writes to ToolVisible.
        /// </summary>
        private class ToolNodeBase : TreeNode
        {
            protected GlyphManager _glyphManager;

            public ToolNodeBase(GlyphManager glyphManager)
            {
                _glyphManager = glyphManager;
            }

            public virtual void PopulateChildNodes(ImageList imageList)
            {
            }

            public virtual GlyphBase Glyph
            {
                get { return null;  }
            }

            public virtual bool ToolVisible
            {
                get { return true; }
                set { }
            }

            /// <summary>
            /// Writes the property through TypeDescriptor only when the current value differs. It
            /// returns silently when the designer has no control or the property name is not found.
            /// </summary>
            protected void _setValue(string propName, object value)
            {
                Control parent = this._glyphManager.Designer.Control;
                if (parent == null)
                    return;
                PropertyDescriptor pd = TypeDescriptor.GetProperties(parent)[propName];
                if (pd != null && !pd.GetValue(parent).Equals(value))
                    pd.SetValue(parent, value);
            }

            protected C1PrintPreviewControl Control
            {
                get { return this._glyphManager.Control as C1PrintPreviewControl; }
            }
        }

        private class ToolBarsNode : ToolNodeBase
        {
            C1PrintPreviewControl.PreviewToolBars _toolBars;

            public ToolBarsNode(GlyphManager glyphManager, C1PrintPreviewControl.PreviewToolBars toolBars)
                : base(glyphManager)
            {
                this._toolBars = toolBars;
                this.Text = DesignStrings.PrintPreviewControl.ToolbarsTreeNode;
            }

            public C1PrintPreviewControl.PreviewToolBars ToolBars
            {
                get { return _toolBars; }
            }

            #region implements

            /// <summary>
            /// Clearing first keeps repeated calls from duplicating children. Toolbars are always
            /// added in this fixed order, and each one then fills its own item nodes.
            /// </summary>
            public override void PopulateChildNodes(ImageList imageList)
            {
                Nodes.Clear();
                Nodes.Add(new ToolBarNode(this._glyphManager, this._toolBars.File));
                Nodes.Add(new ToolBarNode(this._glyphManager, this._toolBars.Page));
                Nodes.Add(new ToolBarNode(this._glyphManager, this._toolBars.Navigation));
                Nodes.Add(new ToolBarNode(this._glyphManager, this._toolBars.Zoom));
                Nodes.Add(new ToolBarNode(this._glyphManager, this._toolBars.Text));
                Nodes.Add(new ToolBarNode(this._glyphManager, this._toolBars.Search));

                foreach (ToolNodeBase node in Nodes)
                    node.PopulateChildNodes(imageList);
            }

            public override GlyphBase Glyph
            {
                get
                {
                    // The root's glyph is the first ToolBarPanelGlyph in the manager's list, or
                    // null if there is none.
                    foreach (GlyphBase g in _glyphManager.Glyphs)
                        if (g is ToolBarPanelGlyph)
                            return g;
                    return null;
                }
            }

            public override bool ToolVisible
            {
                get
                {
                    // The ulong cast tests all flag bits together: None gives 0 and reads as
                    // hidden, while any single available action reads as visible.
                    return (ulong)this.Control.AvailablePreviewActions != 0;
                }
                set
                {
                    // Toggling the root switches every action on (All) or off (None) at once.
                    if (value)
                        this._setValue("AvailablePreviewActions", FenleVelActionFlags.All);
                    else
                        this._setValue("AvailablePreviewActions", FenleVelActionFlags.None);
                }
            }
            #endregion
        }

        private class ToolBarNode : ToolNodeBase
        {
            C1PrintPreviewControl.PreviewToolBar _toolBar;

            public ToolBarNode(GlyphManager glyphManager, C1PrintPreviewControl.PreviewToolBar toolBar)
                : base(glyphManager)
            {
                this._toolBar = toolBar;

                this.Text = this._toolBar == null ? string.Empty : this._toolBar.PreviewAction.ToString();
            }

            public C1PrintPreviewControl.PreviewToolBar ToolBar
            {
                get { return _toolBar; }
            }

            #region implements

            public override void PopulateChildNodes(ImageList imageList)
            {
                this.Nodes.Clear();
                // paf holds the previous item's action, so only runs of adjacent items with the
                // same action collapse into one node, and a leading item with action None is
                // skipped. For example, actions [ZoomIn, ZoomIn, ZoomOut] give two nodes, while
                // [A, B, A] gives three.
                FenleVelActionFlags paf = FenleVelActionFlags.None;
                foreach (C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo item in this._toolBar.ToolStripItems)
                {
                    if (item.PreviewAction != paf)
                    {
                        ToolBarItemNode node = new ToolBarForm2.ToolBarItemNode(this._glyphManager, item, imageList);
                        node.PopulateChildNodes(imageList);
                        this.Nodes.Add(node);

                        paf = item.PreviewAction;
                    }
                }
            }

            public override GlyphBase Glyph
            {
                get
                {
                    return this._glyphManager.FindToolBarGlyph(this._toolBar);
                }
            }

            public override bool ToolVisible
            {
                get
                {
                    return this._toolBar.Visible;
                }
                set
                {
                    try
                    {
                        // Visible is set inside a property change section on the control. An
                        // exception from either the section or the setter is shown in a message
                        // box instead of propagating.
                        using (_glyphManager.Designer.CreateChangePropertySection(this.Control, "AvailablePreviewActions", null))
                            this._toolBar.Visible = value;
                    }
                    catch (System.Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
            #endregion
        }

        private class ToolBarItemNode : ToolNodeBase
        {
            GlyphBase _glyph;
            C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo _info;

            /// <summary>
            /// Constructor for top-level items: the glyph is found by preview action, and the
            /// item's image is appended to the shared list. Because index 0 already holds the
            /// no-image entry, the first appended image gets index 1.
            /// </summary>
            public ToolBarItemNode(GlyphManager glyphManager, C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo info, ImageList imageList)
                : base(glyphManager)
            {
                this._info = info;

                if (this._info != null)
                {
                    this._glyph = this._glyphManager.FindPreviewActionGlyph(this._info.PreviewAction);

                    this.Text = this._info.PreviewAction.ToString();
                    if (this._info.Item.Image != null)
                    {
                        imageList.Images.Add(this._info.Item.Image);
                        this.ImageIndex = this.SelectedImageIndex = imageList.Images.Count - 1;
                    }
                }
            }

            /// <summary>
            /// Constructor for items inside a group: the glyph is supplied directly, and the text
            /// is the item's PropertyName rather than its action name.
            /// </summary>
            public ToolBarItemNode(GlyphBase glyph, C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo info)
                :base(glyph.Manager)
            {
                this._info = info;
                this._glyph = glyph;
                this.Text = this._info == null ? string.Empty : this._info.PropertyName;
            }

            public C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo Info
            {
                get { return this._info; }
            }

            #region implements

            public override void PopulateChildNodes(ImageList imageList)
            {
                // Only group glyphs produce child nodes. Each group item becomes a child paired
                // with its matching sub-glyph, and the recursion continues through that child.
                ToolStripItemGroupGlyph group = this.Glyph as ToolStripItemGroupGlyph;
                if (group != null)
                {
                    foreach (C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo info in group.Items)
                    {
                        ToolBarItemNode node = new ToolBarItemNode(_subItemGlyph(info), info);

                        node.PopulateChildNodes(imageList);

                        this.Nodes.Add(node);
                    }
                }
            }

            private GlyphBase _subItemGlyph(C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo info)
            {
                // Matches by ToolStripItem reference among the group glyph's children, and each
                // child is cast to ToolStripItemInGroupGlyph. Returns null when this node has no
                // glyph or no child matches.
                if (this.Glyph != null)
                    foreach (ToolStripItemInGroupGlyph sg in this.Glyph.Children)
                        if (sg.Item == info.Item)
                            return sg;
                return null;
            }

            private FenleVelActionFlags GetPreviewActions()
            {
                // Zoom in and zoom out are paired: either one returns both flags, so toggling one
                // toggles the other. Any other action is returned unchanged.
                FenleVelActionFlags res = _info.PreviewAction;
                if (res == FenleVelActionFlags.ZoomInTool)
                    res = res | FenleVelActionFlags.ZoomOutTool;
                else
                    if (res == FenleVelActionFlags.ZoomOutTool)
                        res = res | FenleVelActionFlags.ZoomInTool;
                return res;
            }

            public override GlyphBase Glyph
            {
                get { return _glyph; }
            }

            public override bool ToolVisible
            {
                get
                {
                    // Visible when any bit of this node's actions is available, so a zoom node
                    // reads as checked if either zoom tool is available.
                    return (this.GetPreviewActions() & this.Control.AvailablePreviewActions) != 0;
                }
                set
                {
                    try
                    {
                        // Checking ORs the bits in, and unchecking clears them with AND NOT.
                        // Starting from All, unchecking ZoomInTool removes both zoom bits.
                        using (this._glyphManager.Designer.CreateChangePropertySection(this.Control, "AvailablePreviewActions", null))
                            if (value)
                                this.Control.AvailablePreviewActions |= this.GetPreviewActions();
                            else
                                this.Control.AvailablePreviewActions &= ~this.GetPreviewActions();
                    }
                    catch (System.Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
            #endregion
        }

        #endregion

        C1PrintPreviewControl.PreviewToolBars _toolBars;
        /// <summary>
        /// Change section opened by the first edit and held open until the form closes.
        /// </summary>
        private ChangeComponentSection _ccs;
        
        public ToolBarForm2()
        {
            InitializeComponent();
            m_pbxImage.Image = FenleVelDesignerBase.s_imageToolbars;
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, this.GetType());
        }

        /// <summary>
        /// Only this constructor sets _toolBars, which OnLoad and RefreshControlsState both
        /// dereference.
        /// </summary>
        public ToolBarForm2(C1PrintPreviewControl.PreviewToolBars toolBars)
            : this()
        {
            _toolBars = toolBars;
        }

        /// <summary>
        /// Returns the control that owns the form.
        /// </summary>
        public new C1PrintPreviewControl Control
        {
            get
            {
                return (C1PrintPreviewControl)base.Control;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            BeginUpdate();
            base.OnLoad(e);

            m_tree.Nodes.Clear();
            // A fresh image list puts the no-image placeholder at index 0, and item images are
            // appended after it.
            m_tree.ImageList = new ImageList();
            m_tree.ImageList.Images.Add(FenleVelDesignerBase.s_imageNoImage);

			// When the form has no glyph, the nodes get a null manager.
			ToolBarsNode toolBarsNode = new ToolBarsNode(this.Glyph == null ? null : this.Glyph.Manager, this._toolBars);
            toolBarsNode.PopulateChildNodes(m_tree.ImageList);
            m_tree.Nodes.Add(toolBarsNode);

            // Preselects the node whose glyph is the form's current Glyph, and falls back to the
            // root when none matches.
            m_tree.SelectedNode = this._findNode(m_tree.Nodes, Glyph);
            if (m_tree.SelectedNode == null)
                m_tree.SelectedNode = toolBarsNode;

			m_tree.SelectedNode.Expand();

            _refresh();

			// Handlers are attached only after the tree is built and _refresh has set every
			// Checked flag, so those initial assignments do not run the check handler.
			m_tree.AfterSelect += this.m_tree_AfterSelect;
            m_tree.AfterCheck += this.m_tree_AfterCheck;
            m_lnkResetToolbars.LinkClicked += this.m_lblResetToDefault_LinkClicked;

            EndUpdate();
        }

        /// <summary>
        /// Depth-first, pre-order search that returns the first match, so a null glyph matches the
        /// first node that has no glyph.
        /// </summary>
        private ToolNodeBase _findNode(TreeNodeCollection nodes, GlyphBase glyph)
        {
            foreach (ToolNodeBase n in nodes)
            {
                if (n.Glyph == glyph)
                    return n;
                ToolNodeBase result = this._findNode(n.Nodes, glyph);
                if (result != null)
                    return result;
            }
            return null;
        }

        private void m_tree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (this.UpdateLocked || Glyph == null)
                return;

            Glyph.Manager.GlyphUnderMouse = null;

            // If the change section cannot be opened, the node's ToolVisible is not changed.
            if (!_setDirty())
                return;

            ((ToolNodeBase)(object)e.Node).ToolVisible = e.Node.Checked;

            // Toggling can change the toolbar layout, so glyph positions are recomputed before all
            // check boxes are re-synced. This runs between BeginUpdate and EndUpdate.
            this.BeginUpdate();

            this.Glyph.Manager.UpdateGlyphsPositions();
            RefreshControlsValues();
            RefreshControlsState();

			// Hover moves to the nearest visible glyph: for a hidden item that is its toolbar's
			// glyph, if that toolbar is visible.
			Glyph.Manager.GlyphUnderMouse = this._findVisibleGlyph((object)e.Node as ToolNodeBase);

			this.EndUpdate();
        }

        private GlyphBase _findVisibleGlyph(ToolNodeBase node)
        {
			// Walks up through the parents until a visible node is found. Returns null when
			// neither the node nor any ancestor is visible.
			if (node == null)
				return null;
			if (node.ToolVisible)
				return node.Glyph;
			return this._findVisibleGlyph((object)node.Parent as ToolNodeBase);
		}

		private void m_tree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// The manager is captured before Glyph changes. When the form had no glyph, it is
			// taken from the newly chosen one instead.
			GlyphManager manager = this.Glyph == null ? null : this.Glyph.Manager;
            
			GlyphBase selGlyph = this._findVisibleGlyph((object)e.Node as ToolNodeBase);
			if (selGlyph == null)
				selGlyph = ((ToolNodeBase)(object)m_tree.Nodes[0]).Glyph;

			if (selGlyph != null)
				Glyph = selGlyph;

            if (manager == null && this.Glyph != null)
                manager = this.Glyph.Manager;

			if (manager != null)
				manager.GlyphUnderMouse = this.Glyph;

			RefreshControlsState();
		}
        
        private void _refresh()
        {
            // Layout is suspended on both panels and on the form while values are refreshed, then
            // resumed with a layout pass.
            m_pnlCaption.SuspendLayout();
            m_pnlContent.SuspendLayout();

            SuspendLayout();

            RefreshControlsValues();

            m_pnlCaption.ResumeLayout(true);
            m_pnlContent.ResumeLayout(true);

            ResumeLayout(true);
        }

        private void _commit()
        {
            // Disposing the section ends it, and clearing the field makes a second call do
            // nothing.
            if (_ccs != null)
            {
                _ccs.Dispose();
                _ccs = null;
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            _commit();
        }

        protected override void RefreshControlsState()
        {
            base.RefreshControlsState();

            if (Control != null)
            {
                // The link is enabled when not every action is available. Otherwise, it checks
                // whether any toolbar reports state worth serializing.
                m_lnkResetToolbars.Enabled = Control.AvailablePreviewActions != FenleVelActionFlags.All;
            }
            if (!m_lnkResetToolbars.Enabled)
            {
                m_lnkResetToolbars.Enabled = _toolBars.File.ShouldSerialize() ||
                    _toolBars.Page.ShouldSerialize() ||
                    _toolBars.Navigation.ShouldSerialize() ||
                    _toolBars.Zoom.ShouldSerialize() ||
                    _toolBars.Text.ShouldSerialize() ||
                    _toolBars.Search.ShouldSerialize();
            }
        }

        protected override void RefreshControlsValues()
        {
            base.RefreshControlsValues();

            this._refreshTreeNodes(m_tree.Nodes);
        }

        private void _refreshTreeNodes(TreeNodeCollection nodes)
        {
            // Recursively sets each node's Checked from its ToolVisible, going down through all
            // levels.
            if (nodes == null)
                return;

            foreach (ToolNodeBase node in nodes)
            {
                node.Checked = node.ToolVisible;
                this._refreshTreeNodes(node.Nodes);
            }
        }

        /// <summary>
        /// Sets the dirty flag.
        /// </summary>
        /// <returns>result</returns>
        private bool _setDirty()
        {
            // The section is opened at most once per form. Later calls, and calls made while
            // updates are locked, return true without opening another.
            if (!UpdateLocked && _ccs == null)
            {
                try
                {
                    _ccs = Designer.CreateChangeComponentSection(Control, DesignStrings.PrintPreviewControl.ChangeToolbarsSectionName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return false;
                }
            }
            return true;
        }

        private void _resetToolBars()
        {
            if (!_setDirty())
                return;

            // Every action is made available again and each toolbar's own state is reset, all
            // within the single open change section.
            SetValue("AvailablePreviewActions", FenleVelActionFlags.All);
            _toolBars.File.Reset();
            _toolBars.Page.Reset();
            _toolBars.Navigation.Reset();
            _toolBars.Zoom.Reset();
            _toolBars.Text.Reset();
            _toolBars.Search.Reset();
        }

        private void m_lblResetToDefault_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this._resetToolBars();
            // FullRefresh brings the checks and the link state in line with the reset values.
            FullRefresh();
        }

        private void _setValue(string propName, object value)
        {
            // Edits a property of the ToolStripItem behind the current glyph. It returns silently
            // if the glyph is not a ToolStripItemGlyphBase or has no item.
            ToolStripItemGlyphBase glyph = this.Glyph as ToolStripItemGlyphBase;
            if (glyph == null)
                return;
            ToolStripItem item = glyph.Item;
            if (item == null)
                return;

            PropertyDescriptor pd = null;
            object curValue = null;
            // Lookup errors are swallowed and leave pd null, so a missing property ends the method
            // without a write.
            try
            {
                pd = TypeDescriptor.GetProperties(item)[propName];
                curValue = pd.GetValue(item);
            }
            catch
            {
            }
            if (pd != null)
            {
                // A null value is always written because it cannot be compared with Equals; any
                // other value is written only when it differs from the current one.
                if (value == null || !value.Equals(curValue))
                {
                    try
                    {
                        // The write is wrapped in a designer property change section, and
                        // RefreshControlsState runs only if it succeeds.
                        using (this.Designer.CreateChangePropertySection(item, propName, null))
                            pd.SetValue(item, value);

                        this.RefreshControlsState();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
        }

        #region Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.LinkLabel m_lnkResetToolbars;
        private TreeView m_tree;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_lnkResetToolbars = new System.Windows.Forms.LinkLabel();
            this.m_tree = new System.Windows.Forms.TreeView();
            this.m_pnlCaption.SuspendLayout();
            this.m_pnlContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).BeginInit();
            this.SuspendLayout();
            // 
            // m_pnlContent
            // 
            this.m_pnlContent.Controls.Add(this.m_tree);
            this.m_pnlContent.Controls.Add(this.m_lnkResetToolbars);
            this.m_pnlContent.Size = new System.Drawing.Size(279, 275);
            // 
            // m_lblFormCaption
            // 
            this.m_lblFormCaption.TabIndex = 0;
            this.m_lblFormCaption.Text = "Toolbar buttons";
            // 
            // m_lnkResetToolbars
            // 
            this.m_lnkResetToolbars.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_lnkResetToolbars.AutoSize = true;
            this.m_lnkResetToolbars.Location = new System.Drawing.Point(12, 253);
            this.m_lnkResetToolbars.Name = "m_lnkResetToolbars";
            this.m_lnkResetToolbars.Size = new System.Drawing.Size(131, 13);
            this.m_lnkResetToolbars.TabIndex = 1;
            this.m_lnkResetToolbars.TabStop = true;
            this.m_lnkResetToolbars.Text = "Reset properties to default";
            // 
            // m_tree
            // 
            this.m_tree.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_tree.CheckBoxes = true;
            this.m_tree.Location = new System.Drawing.Point(12, 6);
            this.m_tree.Name = "m_tree";
            this.m_tree.Size = new System.Drawing.Size(255, 239);
            this.m_tree.TabIndex = 0;
            // 
            // ToolBarForm2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(279, 298);
            this.Name = "ToolBarForm2";
            this.m_pnlCaption.ResumeLayout(false);
            this.m_pnlContent.ResumeLayout(false);
            this.m_pnlContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
