/*
 * Shows the outline of the document open in a connected preview pane as a tree, and keeps the tree
 * and the pane in step. Setting PreviewPane subscribes to the pane's property and page-reset
 * notifications, and _reset rebuilds the tree from one of three sources: a print document's
 * outlines, a multi-document's combined outlines, or outline headers read from a list of
 * metafiles. If a print document is still generating, or a multi-document is cancelling, the
 * rebuild waits for its DocumentEnded event. Each node's Tag is a DocumentLocation or an
 * EmfOutlineHeader, and _getEntryInfo reads a page index from either. Clicking a node sets the
 * pane's StartPageIdx, and when FollowPreviewPage is on, a change of StartPageIdx selects the
 * matching node.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace C1.Win.FenleVel
{
    /// <summary>
    /// Preview pane's outline view. 
    /// </summary>
    [C1Description("FenleVelOutlineView", "Displays a tree representing the outline nodes of the connected preview pane.")]
	[DesignTimeVisible(true)]
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(C1.Win.FenleVel.FenleVelOutlineView), "FenleVelOutlineView.png")]
	[Designer(typeof(C1.Win.FenleVel.Design.FenleVelOutlineViewDesigner))]
    public class FenleVelOutlineView : TreeView, INotifyPropertyChanged, C1.Win.FenleVel.Design.IC1WmComponentChanged, C1.Win.C1Themes.Shared.IC1ThemeControl
    {
        #region C1WmComponentChanged

        /// <summary>
        /// Custom window message number checked in DefWndProc; when this message arrives, the
        /// component-changed handler is raised instead of normal processing.
        /// </summary>
        const int WM_C1_COMPONENT_CHANGED = 0x0500;

        /// <summary>
		/// Event that fires when the C1 winmode component has changed.
		/// </summary>
        event C1.Win.FenleVel.Design.C1WmComponentChangedHandler C1.Win.FenleVel.Design.IC1WmComponentChanged.C1WmComponentChangedHandler
        {
            [SmartAssembly.Attributes.DoNotObfuscate]
            [System.Reflection.Obfuscation(Exclude = true)]
            add { _c1wmComponentChangedHandler += value; }
            [SmartAssembly.Attributes.DoNotObfuscate]
            [System.Reflection.Obfuscation(Exclude = true)]
            remove { _c1wmComponentChangedHandler -= value; }
        }
        /// <summary>
        /// Backing delegate for the explicitly implemented interface event; DefWndProc invokes it
        /// with this control as both sender and argument.
        /// </summary>
        private C1.Win.FenleVel.Design.C1WmComponentChangedHandler _c1wmComponentChangedHandler;
        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        object C1.Win.FenleVel.Design.IC1WmComponentChanged.GetService(Type type)
        {
            // Forwards to the inherited protected Component.GetService, so interface callers can
            // reach the control's site services.
            return GetService(type);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void DefWndProc(ref Message m)
        {
            // The message is consumed here: base.DefWndProc is not called for it, even when no
            // handler is attached.
            if (m.Msg == WM_C1_COMPONENT_CHANGED)
            {
                if (_c1wmComponentChangedHandler != null)
                    _c1wmComponentChangedHandler(this, this);
                return;
            }
            base.DefWndProc(ref m);
        }
        #endregion C1WmComponentChanged

        /// <summary>
        /// Pane whose document and pages drive the tree; changed only through the PreviewPane
        /// setter so that event subscriptions stay paired.
        /// </summary>
        FenleVelPane _previewPane;
        bool _expandTree, _followPreviewPage;
        /// <summary>
        /// Non-null only while a generating print document is awaiting DocumentEnded; the handler
        /// fills the tree from it and then resets it to null.
        /// </summary>
        C1.FenleVel.C1PrintDocument _c1document;
        /// <summary>
        /// Same role as _c1document, for a multi-document that was in the Cancelling state when the
        /// tree was reset.
        /// </summary>
        C1.FenleVel.C1MultiDocument _md;

        /// <summary>
        /// Initializes a new instance of the <see cref="FenleVelOutlineView"/> class.
        /// </summary>
        public FenleVelOutlineView()
        {
        }

        /// <summary>
        /// Disposes the outline view.
        /// </summary>
        /// <param name="disposing">
        /// Determines whether the method is called from the Dispose method.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Detaching only on explicit disposal removes this control's handlers from the pane
            // and from any pending document, so later pane events do not reach a disposed control.
            if (disposing)
                _detachFromPane();
            base.Dispose(disposing);
        }

        #region About data connection

        /// <summary>
        /// With no pane there is nothing to watch; otherwise it subscribes first and then builds
        /// the tree for whatever document the pane holds now.
        /// </summary>
        void _attachToPane()
        {
            if (PreviewPane == null)
                return;
            PreviewPane.PropertyChanged += PreviewPane_PropertyChanged;
            PreviewPane.Pages.PagesChanging += Pages_PagesChanging;
            PreviewPane.Pages.PagesChanged += Pages_PagesChanged;
            _reset();
        }

        /// <summary>
        /// Mirror of _attachToPane; it also drops any pending DocumentEnded subscription and
        /// empties the tree. It reads PreviewPane, so it must run before the field is replaced.
        /// </summary>
        void _detachFromPane()
        {
            if (PreviewPane == null)
                return;
            PreviewPane.PropertyChanged -= PreviewPane_PropertyChanged;
            PreviewPane.Pages.PagesChanging -= Pages_PagesChanging;
            PreviewPane.Pages.PagesChanged -= Pages_PagesChanged;
            if (_c1document != null)
            {
                _c1document.DocumentEnded -= c1document_DocumentEnded;
                _c1document = null;
            }
            if (_md != null)
            {
                _md.DocumentEnded -= _md_DocumentEnded;
                _md = null;
            }
            _clear();
        }

        void _clear()
        {
            Nodes.Clear();
        }

        /// <summary>
        /// Recursive copy of multi-document outline nodes. A node without LinkTarget gets a null
        /// Tag, so _getEntryInfo returns Empty for it and clicking it does not navigate.
        /// </summary>
        void AddMultiDocumentOutlines(C1.FenleVel.C1MultiDocument md, C1.FenleVel.OutlineNodeCollection onc, TreeNodeCollection nodes)
        {
            foreach (C1.FenleVel.OutlineNode ao in onc) 
            {
                TreeNode tn = new TreeNode(ao.Caption);
                if (ao.LinkTarget != null)
                    tn.Tag = ao.LinkTarget.GetDocumentLocation(-1, md);
                nodes.Add(tn);
                if (ao.HasChildren)
                    AddMultiDocumentOutlines(md, ao.Children, tn.Nodes);
            }
        }

        void AddMultiDocumentOutlines(C1.FenleVel.C1MultiDocument md) 
        {
            // The multi-document builds one combined outline collection, which is then copied into
            // the top-level nodes.
            C1.FenleVel.OutlineNodeCollection onc = md.MakeOutlines();                      
            AddMultiDocumentOutlines(md, onc, Nodes);          
        }        

        void _reset()
        {
            // Clearing first means a null pane or an unrecognised document type leaves an empty
            // tree rather than stale nodes.
            _clear();

            if (PreviewPane == null)
                return;

            // A document that converts to a print document is handled before the multi-document
            // and metafile-list checks.
            C1.FenleVel.C1PrintDocument c1d = C1.FenleVel.Utils.AsC1PrintDocument(PreviewPane.Document);
            if (c1d != null)
            {
                // Dropping the previous pending subscription keeps at most one print document
                // waiting for DocumentEnded.
                if (_c1document != null)
                {
                    _c1document.DocumentEnded -= c1document_DocumentEnded;
                    _c1document = null;
                }
                // While the document is still generating, its outlines are incomplete, so the tree
                // stays empty until DocumentEnded fills it.
                if (c1d.IsGenerating)
                {
                    _c1document = c1d;
                    _c1document.DocumentEnded += c1document_DocumentEnded;
                }
                else
                {
					// display C1PrintDocument outlines
                    _fillNodes(Nodes, c1d.Outlines, c1d);
                }
            }
            else if (PreviewPane.Document is C1.FenleVel.C1MultiDocument) 
            {
                C1.FenleVel.C1MultiDocument md = (C1.FenleVel.C1MultiDocument)PreviewPane.Document;
                if (_md != null) 
                {
                    _md.DocumentEnded -= _md_DocumentEnded;
                    _md = null;
                }

                // Only the Cancelling busy state defers the build; in any other state the outlines
                // are copied at once.
                if (md.BusyState == C1.FenleVel.BusyStateEnum.Cancelling) 
                {
                    _md = md;
                    _md.DocumentEnded += _md_DocumentEnded;
                }
                else 
                {
                    AddMultiDocumentOutlines(md);
                }
            }
            else if (PreviewPane.Document is IEnumerable)
            {
                // outlines for a list of metafiles
                _fillNodes((IEnumerable)PreviewPane.Document);
            }
            // In the deferred cases the tree is still empty at this point, so the DocumentEnded
            // handlers repeat the expansion after they fill it.
            if (ExpandTree)
                ExpandAll();
        }

        void _md_DocumentEnded(object sender, EventArgs e) 
        {
            // The handler removes itself first, so each deferral fills the tree once; the field is
            // cleared afterwards to show that nothing is pending.
            _md.DocumentEnded -= _md_DocumentEnded;
            _clear();
            AddMultiDocumentOutlines(_md);
            _md = null;

            if (ExpandTree)
                ExpandAll();
        }
        void c1document_DocumentEnded(object sender, EventArgs e)
        {
            // One-shot, as in _md_DocumentEnded: unsubscribe, rebuild from the finished document's
            // outlines, then forget the document.
            _c1document.DocumentEnded -= c1document_DocumentEnded;
            _clear();
            _fillNodes(Nodes, _c1document.Outlines, _c1document);
            _c1document = null;

            if (ExpandTree)
                ExpandAll();
        }

        /// <summary>
        /// Recursion runs for every node, and an empty Children collection adds nothing.
        /// nodes[nodes.Count - 1] is the node just added.
        /// </summary>
        void _fillNodes(TreeNodeCollection nodes, C1.FenleVel.OutlineNodeCollection outlines, C1.FenleVel.C1PrintDocument doc)
        {
            foreach (C1.FenleVel.OutlineNode root in outlines)
            {
                TreeNode node = new TreeNode(root.Caption);
                if (root.LinkTarget != null)
                    node.Tag = root.LinkTarget.GetDocumentLocation(-1, doc);
                nodes.Add(node);
                _fillNodes(nodes[nodes.Count - 1].Nodes, root.Children, doc);
            }
        }

        void _fillNodes(IEnumerable metafiles)
        {
            // The index advances for every item, Metafile or not, so it stays equal to the item's
            // position in the list; for [emf, other, emf] the metafiles get pages 0 and 2.
            int pageIdx = 0;
            foreach (object obj in metafiles)
            {
                Metafile emf = obj as Metafile;
                if (emf != null)
                {
                    C1.FenleVel.MetafileHyperlinksHelper helper = new C1.FenleVel.MetafileHyperlinksHelper();
                    // The helper extracts the outline headers embedded in one page metafile at the
                    // pane's DPI; each header is merged into the tree by _addOutlineNode.
                    foreach (C1.FenleVel.EmfOutlineHeader h in helper.GetOutlines(emf, pageIdx, PreviewPane.DpiX, PreviewPane.DpiY))
                        _addOutlineNode(h);
                }
                pageIdx++;
            }
        }


        /// <summary>
        /// Page index carried by a node's Tag. Empty uses -1 for nodes whose Tag is neither
        /// recognised type; == and != compare only PageIndex, so any value with index -1 equals
        /// Empty.
        /// </summary>
        struct EntryInfo
        {
            public EntryInfo(int pageIndex)
            {
                PageIndex = pageIndex;
            }

            public int PageIndex;

            public override bool Equals(object obj)
            {
                return base.Equals(obj);
            }
            public static bool operator ==(EntryInfo left, EntryInfo right)
            {
                return left.PageIndex == right.PageIndex;
            }
            public static bool operator !=(EntryInfo left, EntryInfo right)
            {
                return left.PageIndex != right.PageIndex;
            }
            public override int GetHashCode()
            {
                return PageIndex.GetHashCode();
            }
            public static EntryInfo Empty = new EntryInfo(-1);
        }

        /// <summary>
        /// Returns Empty for a null node or an unrecognised Tag, which callers use to skip
        /// navigation.
        /// </summary>
        static EntryInfo _getEntryInfo(TreeNode node)
        {
            EntryInfo eoInfo = EntryInfo.Empty;
            if (node != null)
            {
                if (node.Tag is C1.FenleVel.DocumentLocation)
                {
                    eoInfo.PageIndex = ((C1.FenleVel.DocumentLocation)node.Tag).PageIndex;
                }
                else if (node.Tag is C1.FenleVel.EmfOutlineHeader)
                {
                    eoInfo.PageIndex = ((C1.FenleVel.EmfOutlineHeader)node.Tag).PageIdx;
                }
            }
            return eoInfo;
        }

        /// <summary>
        /// Depth-first pre-order search, so a parent on the requested page is found before its
        /// children and earlier branches before later ones; returns null when no node has that
        /// page.
        /// </summary>
        static TreeNode _findNode(TreeNodeCollection nodes, int pageIndex)
        {
            foreach (TreeNode node in nodes)
            {
                if (_getEntryInfo(node).PageIndex == pageIndex)
                    return node;
                TreeNode r = _findNode(node.Nodes, pageIndex);
                if (r != null)
                    return r;
            }
            return null;
        }

        /// <summary>
        /// Selection changes only when the selected node does not already point at the pane's start
        /// page. This keeps the user's choice among several nodes on the same page, and leaves the
        /// selection unchanged when no node matches.
        /// </summary>
        void _selectPreviewPage()
        {
            if (PreviewPane == null)
                return;
            EntryInfo eoi = _getEntryInfo(SelectedNode);
            if (eoi == EntryInfo.Empty || eoi.PageIndex != PreviewPane.StartPageIdx)
            {
                TreeNode tn = _findNode(Nodes, PreviewPane.StartPageIdx);
                if (tn != null)
                    SelectedNode = tn;
            }
        }

        void PreviewPane_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // A new document rebuilds the whole tree.
                case "Document":
                    _reset();
                    break;
                case "StartPageIdx":
                    // Page changes are followed only while the view is visible; OnVisibleChanged
                    // catches up when it is shown again.
                    if (FollowPreviewPage && Visible)
                        _selectPreviewPage();
                    break;
            }
        }

        /// <summary>
        /// Overrides <see cref="Control.OnVisibleChanged"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Syncs the selection with any page changes that were skipped while the view was
            // hidden.
            if (Visible && FollowPreviewPage)
                _selectPreviewPage();
        }

        #endregion

        //
        // Watch the pages collection changes so we can refresh the tree view.
        //
        void Pages_PagesChanging(object sender, PagesChangeEventArgs e)
        {
        }
        void Pages_PagesChanged(object sender, PagesChangeEventArgs e)
        {
            // Only a Reset of the pages collection rebuilds the tree; other change types leave it
            // as is. Layout is suspended around the rebuild.
            switch (e.PagesChangeType)
            {
                case PagesChangeTypeEnum.Reset:
                    SuspendLayout();
                    _reset();
                    ResumeLayout(true);
                    break;
            }
        }

        /// <summary>
        /// Overrides <see cref="TreeView.OnNodeMouseClick"/>.
        /// </summary>
        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);
            if (PreviewPane == null)
                return;
            // Nodes without a location or header tag compare equal to Empty and do not move the
            // pane.
            EntryInfo eoInfo = _getEntryInfo(e.Node);
            if (eoInfo != EntryInfo.Empty)
                PreviewPane.StartPageIdx = eoInfo.PageIndex;
        }

        void _addOutlineNode(C1.FenleVel.EmfOutlineHeader header)
        {
            // Searches for an existing node with the same page index, level and text; the
            // top-level collection counts as level 1.
            TreeNode parent = _findOutlineEntry(Nodes, 1, header);
            // check whether the found entry is the last one in the tree
            bool attachingThroughLastNode = false;
            if (parent != null)
            {
                TreeNode lastNode = parent;
                // The loop climbs through the ancestors and stays true only if the match and every
                // ancestor have no next sibling, meaning the match lies at the very end of the
                // tree in display order.
                attachingThroughLastNode = lastNode.NextNode == null;
                for (; attachingThroughLastNode && lastNode.Parent != null; lastNode = lastNode.Parent, attachingThroughLastNode = lastNode.NextNode == null)
                    ;
            }
            // A matching node at the end of the tree absorbs the header, which is then not added;
            // the existing tag keeps the larger page index. A match elsewhere in the tree falls
            // through and a new node is inserted.
            if (parent != null && attachingThroughLastNode)
            {
                C1.FenleVel.EmfOutlineHeader lastHeader = parent.Tag as C1.FenleVel.EmfOutlineHeader;
                if (lastHeader != null)
                {
                    lastHeader.PageIdx = Math.Max(header.PageIdx, lastHeader.PageIdx);
                }
                return;
            }
            TreeNodeCollection nodes;
            int indexInNodes;
            // If no valid position exists for the header's level, the header is dropped silently.
            if (_findPlaceForOutlineEntry(header.PageIdx, header.Level, out nodes, out indexInNodes))
            {
                TreeNode node = new TreeNode(header.Text);
                node.Tag = header;
                nodes.Insert(indexInNodes, node);
            }
        }

        /// <summary>
        /// Descends only through nodes tagged with outline headers, with nodesLevel tracking the
        /// depth of the collection being scanned.
        /// </summary>
        TreeNode _findOutlineEntry(TreeNodeCollection nodes, int nodesLevel, C1.FenleVel.EmfOutlineHeader header)
        {
            foreach (TreeNode node in nodes)
            {
                C1.FenleVel.EmfOutlineHeader eohTag = node.Tag as C1.FenleVel.EmfOutlineHeader;
                if (eohTag != null)
                {
                    if (eohTag.PageIdx == header.PageIdx && nodesLevel == header.Level && node.Text == header.Text)
                        return node; // found
                    TreeNode fRes = _findOutlineEntry(node.Nodes, nodesLevel + 1, header);
                    if (fRes != null)
                        return fRes;
                }
            }
            return null; // not found
        }

        /// <summary>
        /// Builds a pre-order list of header-tagged nodes, which is the order in which they appear
        /// in the tree; subtrees of other nodes are skipped.
        /// </summary>
        void _flattenTree(TreeNodeCollection nodes, List<TreeNode> list)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Tag is C1.FenleVel.EmfOutlineHeader)
                {
                    list.Add(node);
                    _flattenTree(node.Nodes, list);
                }
            }
        }

        // Searches for the place to insert an outline entry pointing to pageIdx at the given level.
        // Returns true and nodes[indexInNodes] is ready for the new node.
        bool _findPlaceForOutlineEntry(int pageIdx, int level, out TreeNodeCollection nodes, out int indexInNodes)
        {
            // Finds the first listed entry whose page is after pageIdx; the new entry belongs just
            // after the entry before it.
            List<TreeNode> eoLinear = new List<TreeNode>();
            _flattenTree(Nodes, eoLinear);
            int i = 0;
            for (; i < eoLinear.Count; i++)
                if (((C1.FenleVel.EmfOutlineHeader)eoLinear[i].Tag).PageIdx > pageIdx)
                    break;
            // When the tree is empty or every entry is on a later page, the new node goes first
            // among the top-level nodes, whatever its level.
            if (i == 0)
            {
                nodes = Nodes;
                indexInNodes = 0;
            }
            else
            {
                --i;
                int curLevel = ((C1.FenleVel.EmfOutlineHeader)eoLinear[i].Tag).Level;
                // Same level as the preceding entry: insert as its next sibling.
                if (curLevel == level)
                {
                    nodes = eoLinear[i].Parent == null ? Nodes : eoLinear[i].Parent.Nodes;
                    indexInNodes = eoLinear[i].Index + 1;
                }
                else if (curLevel < level)
                {
                    nodes = eoLinear[i].Nodes;
                    indexInNodes = nodes.Count;
                }
                else
                {
                    // Shallower: walk back to the nearest earlier entry at the same level and
                    // insert after it. Example: entries A (level 1, page 0) and B (level 2, page
                    // 1), new level 1 on page 2: i=1, curLevel 2, l stops at A, insert at
                    // top-level index 1.
                    int l = i;
                    for (; l >= 0 && ((C1.FenleVel.EmfOutlineHeader)eoLinear[l].Tag).Level != level; l--)
                        ;
                    if (l < 0)
                    {
                        nodes = null;
                        indexInNodes = -1;
                        return false;
                    }
                    nodes = eoLinear[l].Parent == null ? Nodes : eoLinear[l].Parent.Nodes;
                    indexInNodes = eoLinear[l].Index + 1;
                }
            }
            return true;
        }

        #region APIs

        /// <summary>
        /// Backing delegate for PropertyChanged, raised by the setters of PreviewPane, ExpandTree
        /// and FollowPreviewPage.
        /// </summary>
        private PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Occurs when a property of the outline view that is not inherited from the base class changes.
        /// </summary>
        [C1Description("FenleVelOutlineView.PropertyChanged", "Occurs when a property of the outline view that is not inherited from the base class changes.")]
        [C1Category("PropertyChanged")]
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the property that has changed.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Gets the collection of tree nodes.
        /// Hidden from the designer.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        new public TreeNodeCollection Nodes
        {
            // Redeclared only to hide the collection from the property grid and from designer
            // serialization; it returns the base collection itself.
            get { return base.Nodes; }
        }

        /// <summary>
        /// Gets or sets the preview pane to which this outline view is connected.
        /// </summary>
        [C1Description("FenleVelOutlineView.PreviewPane", "Gets or sets the preview pane to which this outline view is connected.")]
        [C1Category("Preview")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public FenleVelPane PreviewPane
        {
            get { return _previewPane; }
            set
            {
                // Re-assigning the same pane returns early, so the tree is not torn down and
                // rebuilt.
                if (_previewPane == value)
                    return;
                // Detach must see the old pane, so it runs before the field changes; attach then
                // runs against the new one.
                _detachFromPane();
                _previewPane = value;
                _attachToPane();
                OnPropertyChanged("PreviewPane");
            }
        }
        /// <summary>
        /// Determines if <see cref="PreviewPane"/> property value should be serialized to designer data.
        /// </summary>
        internal protected bool ShouldSerializePreviewPane()
        {
            // Serialized only when a pane is set and the view has no parent preview control, as
            // reported by Util.GetParentPreviewControl.
            return PreviewPane != null && C1.Win.FenleVel.Util.GetParentPreviewControl(this) == null;
        }

        /// <summary>
        /// Resets the <see cref="PreviewPane"/> property value to default.
        /// </summary>
        internal protected void ResetPreviewPane()
        {
            PreviewPane = null;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to expand the tree when the outline is displayed for the first time.
        /// </summary>
        [C1Description("FenleVelOutlineView.ExpandTree", "Gets or sets a value indicating whether to expand the tree when the outline is displayed for the first time.")]
        [C1Category("Preview")]
        [DefaultValue(false)]
        public bool ExpandTree
        {
            get { return _expandTree; }
            set
            {
                if (_expandTree == value)
                    return;
                _expandTree = value;
                // The new value is applied to the current tree at once and is also checked after
                // every rebuild.
                if (_expandTree)
                    ExpandAll();
                else
                    CollapseAll();
                OnPropertyChanged("ExpandTree");
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether selection follows the current preview page (<see cref="FenleVelPane.StartPageIdx"/>).
        /// </summary>
        [C1Description("FenleVelOutlineView.FollowPreviewPage", "Gets or sets a value indicating whether selection follows the current preview page (StartPageIdx).")]
        [C1Category("Preview")]
        [DefaultValue(false)] 
        public bool FollowPreviewPage
        {
            get { return _followPreviewPage; }
            set 
            {
                if (_followPreviewPage == value)
                    return;
                _followPreviewPage = value;
                // Turning following on syncs immediately, without the visibility check that the
                // StartPageIdx handler applies.
                if (_followPreviewPage)
                    _selectPreviewPage();
                OnPropertyChanged("FollowPreviewPage");
            }
        }

        #region ** standard properties
        //Auxiliary methods (ShouldSerialize... and Reset...) for properties that are not serialized by default.

        #region no serialize
        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        internal bool ShouldSerializeItemHeight()
        {
            // The default item height is the font height plus 3, so only a different height is
            // written to designer code.
            return ItemHeight != FontHeight + 3;
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        internal void ResetItemHeight()
        {
            // Restores the same default that ShouldSerializeItemHeight compares against.
            ItemHeight = FontHeight + 3;
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        internal bool ShouldSerializeIndent()
        {
            // 19 is the default indent this control compares against; only other values are
            // serialized.
            return Indent != 19;
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        internal void ResetIndent()
        {
            Indent = 19;
        }
        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        internal bool ShouldSerializeForeColor()
        {
            // Foreground and background are serialized only when they differ from the system
            // window colours.
            return ForeColor != SystemColors.WindowText;
        }
        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        internal bool ShouldSerializeBackColor()
        {
            return BackColor != SystemColors.Window;
        }
        #endregion
        #endregion ** standard properties
        #region ** additional properties
        #region LineColor

        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        internal bool ShouldSerializeLineColor()
        {
            // Black is treated as the default line colour here and is the value ResetLineColor
            // restores.
            return LineColor != Color.Black;
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        internal void ResetLineColor()
        {
            LineColor = Color.Black;
        }
        #endregion
        #endregion ** additional properties
        #endregion APIs

        /// <summary>
        /// Restores font, colours and line colour to their defaults; ThemeChanged calls it when the
        /// theme is removed.
        /// </summary>
        private void ResetTheme()
        {
            this.ResetFont();
            this.ResetBackColor();
            this.ResetForeColor();

            this.ResetLineColor();
        }
        /// <summary>
        /// Applies the theme.
        /// </summary>
        /// <param name="theme">Theme to apply.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
        {
            if (theme == null)
            {
                this.ResetTheme();
                return;
            }

            // Each themed value is looked up by key in the theme, falling back to the same
            // defaults the reset methods use; a transparent back colour is passed through
            // EmptyIfTransparent before it is assigned.
            C1.Win.C1Themes.Shared.C1ThemeProxy p = new C1.Win.C1Themes.Shared.C1ThemeProxy(theme);
            this.Font = p.GetFont(@"FenleVel\FenleVelOutlineView\Font", Control.DefaultFont);
            this.BackColor = C1.Win.FenleVel.FenleVelPane.EmptyIfTransparent(p.GetColor(@"FenleVel\FenleVelOutlineView\BackColor", SystemColors.Window));
            this.ForeColor = p.GetColor(@"FenleVel\FenleVelOutlineView\ForeColor", SystemColors.WindowText);
            this.LineColor = p.GetColor(@"FenleVel\FenleVelOutlineView\LineColor", Color.Black);
        }
    }
}
