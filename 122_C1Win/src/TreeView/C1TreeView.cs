using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security.Permissions;
using System.Xml;
using System.IO;
using System.Text;
using C1.Framework;
using ControlStyle = C1.Framework.Style;
using C1.Win.TreeView.Util;
using C1.Win.TreeView.Localization;
using C1.Util.Licensing;
using C1.Win.TreeView.Data;
using System.ComponentModel.Design;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.TreeView
{
    ///<summary>
	/// Represents a control that manages and displays the hierarchical data as a tree structure
    /// with expandable and collapsible nodes.
	///</summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(C1TreeView), "C1TreeView.png")]
    [C1Description("C1TreeView", "Represents a control that manages and displays the hierarchical data as a tree structure with expandable and collapsible nodes.")]
    [Docking(DockingBehavior.Ask)]
    [Designer(typeof(C1.Win.TreeView.Design.C1TreeViewDesigner))]
    public class C1TreeView : XView, ISupportInitialize, C1.Win.Themes.Shared.IC1ThemeControl
    {
        // Dependent on _bindingInfo and _treeModel
        private TreeModel _treeModel;

        // Dependent on _treeModel, _styles
        private TreePresenter _treePresenter;

        // Dependent on model and presenter.
        private TreeController _treeController;


        // Dependent on treeview
        private TreeViewXmlReader _xmlReader;

        // Dependent on treeview
        private TreeViewXmlWriter _xmlWriter;        

        private static object _licInfo;

        /// <summary>
        /// Creates an instance of the <see cref="C1TreeView"/>.
        /// </summary>
        public C1TreeView()
		{
            // The validation result is cached in a static field shared by every instance. Once it
            // is non-null, later constructions skip ProviderInfo.Validate entirely. The lock
            // serializes only the first validations, not the field check itself.
            if (_licInfo == null)
            {
                lock (typeof(C1TreeView))
                {
                    _licInfo = ProviderInfo.Validate(typeof(C1TreeView), this);
                }
            }

            // Initialize runs after the licence check, so every model, presenter and controller
            // field is assigned before the constructor returns. Members that dereference them
            // without a null check rely on this.
            Initialize();
        }

        /// <summary>
        /// Builds the model, presenter and controller and wires them to this control. Order
        /// matters: the presenter is constructed over the model, and the controller needs both.
        /// Swapping the calls would pass null into the later constructors.
        /// </summary>
        private void Initialize()
        {
            // The XML reader and writer each keep a reference to this control rather than to the
            // model. They can be created first because they need nothing else yet.
            _xmlReader                   = new TreeViewXmlReader(this);
            _xmlWriter                   = new TreeViewXmlWriter(this);

            // Creates the model and subscribes to all its events; it must exist before
            // InitilizeTreePresenter passes it to the presenter.
            InitilizeTreeModel();
            InitilizeTreePresenter();

            // The controller is built last because it takes both the model and the presenter.
            // Mouse, key and drag overrides forward to it.
            _treeController              = new TreeController(_treeModel, _treePresenter);

            // Double buffering avoids flicker when the presenter repaints rows. UserMouse lets the
            // control process mouse input itself. Selectable lets it take focus, which keyboard
            // handling and the Focused check in ContextMenuStrip_Opening depend on.
            DoubleBuffered = true;
            SetStyle(ControlStyles.UserMouse, true);
            SetStyle(ControlStyles.Selectable, true);

            #region TreeView element initialization

            // The presenter becomes the root element that the base view lays out and draws.
            // It sits in a scrollable panel that the view sizes to its client area; the presenter
            // takes its size from its rows and columns.
            var scrollPanel = new ScrollablePanel();
            scrollPanel.Children.Add(_treePresenter);
            Element = scrollPanel;
            // The presenter is assigned before the property, so the overridden BorderStyle setter
            // finds it non-null and sets it again. FixedSingle matches the DefaultValue attribute
            // on BorderStyle.
            BorderStyle = _treePresenter.BorderStyle = BorderStyle.FixedSingle;

            #endregion
        }

        internal TreeModel TreeModel
        {
            get
            {
                return _treeModel;
            }
        }

        internal TreePresenter TreePresenter
        {
            get
            {
                return _treePresenter;
            }
        }

        internal TreeController TreeController
        {
            get
            {
                return _treeController;
            }
        }

        /// <summary>
        /// Sets the model's design-mode flag directly, the same flag the Site setter updates when a
        /// site is assigned.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
        [DoNotObfuscate]
        internal void SetDesignMode(bool isDesignMode)
        {
            _treeModel.IsDesignMode = isDesignMode;
        }

        [C1Description("C1TreeView.ToStringPlaceHolder", "Gets a value of placeholder for display value of ToString method of node value.")]
        public static string ToStringPlaceHolder
        {
            // Returns the fixed text held in s_toStringPlaceHolder, which is initialised once at
            // type load.
            get
            {
                return s_toStringPlaceHolder;
            }
        }

        #region Methods: public: XML

        /// <summary>
        /// Saves a C1TreeView control to an XML file.
        /// </summary>
        /// <param name="fileName">The file name to which to save the C1TreeView.</param>
        /// <param name="saveStyles">Default value is true.</param>
        /// <param name="saveExpandedState">Default value is true.</param>
        public void WriteXml(string fileName, bool saveStyles = true, bool saveExpandedState = true)
        {
            // UTF8Encoding(false) writes UTF-8 without a byte order mark. This overload alone
            // writes the XML declaration and end of document, and it owns the file, so it closes
            // the writer.
            XmlTextWriter w = new XmlTextWriter(fileName, new UTF8Encoding(false));
            w.Formatting = Formatting.Indented;
            w.WriteStartDocument();
            WriteXml(w, saveStyles, saveExpandedState);
            w.WriteEndDocument();
            // Closing flushes the buffered XML and releases the file. If WriteXml throws before
            // this point, the file stays open until the writer is collected.
            w.Close();
        }

        /// <summary>
        /// Saves a <see cref="C1TreeView"/> control to an <see cref="System.IO.TextWriter"/>.
        /// </summary>
        /// <param name="tw">The <see cref="System.IO.TextWriter"/> stream to which to save the <see cref="C1TreeView"/>.</param>
        /// <param name="saveStyles">Default value is true.</param>
        /// <param name="saveExpandedState">Default value is true.</param>
        public void WriteXml(TextWriter tw, bool saveStyles = true, bool saveExpandedState = true) 
		{
            // XmlTextWriter over a TextWriter uses the TextWriter's own encoding. No XML
            // declaration is written here; the caller controls what surrounds the tree element.
            XmlTextWriter w = new XmlTextWriter(tw);
            w.Formatting = Formatting.Indented;
			WriteXml(w, saveStyles, saveExpandedState);
            // Only Flush is called. Closing an XmlTextWriter would also close the caller's
            // TextWriter, which the caller still owns.
            w.Flush();
		}

        /// <summary>
        /// Saves a <see cref="C1TreeView"/> control to an <see cref="System.IO.Stream"/>.
        /// </summary>
        /// <param name="stream">The <see cref="System.IO.Stream"/> to which to save the <see cref="C1TreeView"/>.</param>
        /// <param name="saveStyles">Default value is true.</param>
        /// <param name="saveExpandedState">Default value is true.</param>
        public void WriteXml(Stream stream, bool saveStyles = true, bool saveExpandedState = true)
        {
            // Same as the file overload, UTF-8 without a byte order mark, but no start or end of
            // document is written.
            XmlTextWriter w = new XmlTextWriter(stream, new UTF8Encoding(false));
            w.Formatting = Formatting.Indented;
            WriteXml(w, saveStyles, saveExpandedState);
            // Flush rather than Close, so the caller's stream stays open and positioned after the
            // written XML.
            w.Flush();
        }

        /// <summary>
        /// Saves a <see cref="C1TreeView"/> control to an <see cref="System.Xml.XmlTextWriter"/>.
        /// </summary>
        /// <param name="w">The <see cref="System.Xml.XmlTextWriter"/> stream to which to save the <see cref="C1TreeView"/>.</param>
        /// <param name="saveStyles">Default value is true.</param>
        /// <param name="saveExpandedState">Default value is true.</param>
        public void WriteXml(XmlTextWriter w, bool saveStyles = true, bool saveExpandedState = true)
        {
            // All overloads end here; which parts are written is decided by the two flags passed
            // to the writer.
            _xmlWriter.Save(w, saveStyles, saveExpandedState);
        }

        /// <summary>
        /// Loads C1TreeView entries from XML document.
        /// </summary>
        /// <param name="fileName">The path for the XML file to load.</param>
        public void ReadXml(string fileName) 
		{
			// The file, TextReader and Stream overloads load into a new XmlDocument and then share
			// the XmlDocument overload.
			XmlDocument doc = new XmlDocument();
            // With no resolver, the document does not fetch external DTDs or entities while
            // loading.
            doc.XmlResolver = null;
			// Whitespace-only text nodes are kept in the loaded document instead of being dropped
			// during Load.
			doc.PreserveWhitespace = true;
            doc.Load(fileName);
			ReadXml(doc);
		}

		/// <summary>
		/// Loads C1TreeView entries from XML document.
		/// Note that the XmlTextReader class is useful to read XML documents.
		/// </summary>
        /// <param name="tr">The TextReader stream from which to load the XML document.</param>
        public void ReadXml(TextReader tr) 
		{
			XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
			doc.PreserveWhitespace = true;
            doc.Load(tr);
			ReadXml(doc);
		}

        /// <summary>
		/// Loads C1TreeView entries from XML document.
		/// Note that the XmlTextReader class is useful to read XML documents.
		/// </summary>
        /// <param name="stream">The Stream from which to load the XML document.</param>
        public void ReadXml(Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.PreserveWhitespace = true;
            doc.Load(stream);
            ReadXml(doc);
        }

        /// <summary>
		/// Loads C1TreeView entries from XML document.
		/// Note that the XmlTextReader class is useful to read XML documents.
		/// </summary>
        /// <param name="xr">The XmlTextReader from which to load the XML document.</param>
        public void ReadXml(XmlReader xr) 
		{
			// The document keeps whitespace nodes, but which nodes reach it is also governed by
			// the settings the caller gave the XmlReader.
			XmlDocument doc = new XmlDocument();
			doc.PreserveWhitespace = true;
            doc.Load(xr);
			ReadXml(doc);
		}

		/// <summary>
		/// Loads C1TreeView entries from XML document.
		/// </summary>
		/// <param name="doc">The XmlDocument containing the data to load.</param>
		public void ReadXml(XmlDocument doc)
		{
			// The caller's PreserveWhitespace value is saved, forced to true while the XML reader
			// walks the document, then restored. A document passed in stays as the caller
			// configured it. If Load throws, the restore line is not reached.
			bool bPreserveWhitespace = doc.PreserveWhitespace;
			doc.PreserveWhitespace = true;
			_xmlReader.Load(doc);
			doc.PreserveWhitespace = bPreserveWhitespace;
		}

		/// <summary>
		/// Loads C1TreeView entries from XML node.
		/// </summary>
        /// <param name="node">The XmlNode containing the data to load in the C1TreeView.</param>
		public void ReadXml(XmlNode node)
		{
			// An XmlNode is handed to the reader as is, with no change to whitespace handling.
			_xmlReader.Load(node);
        }

        #endregion

        /// <summary>
        /// Lets internal parts raise the protected Validated event of the control.
        /// </summary>
        internal void RiseOnValidated(System.EventArgs e)
        {
            OnValidated(e);
        }

        /// <summary>
        /// Lets internal parts raise the protected Validating event. A handler's Cancel is visible
        /// to the caller through the same CancelEventArgs.
        /// </summary>
        internal void RiseOnValidating(CancelEventArgs e)
        {
            OnValidating(e);
        }

        #region Methods: public: Update

        /// <summary>Queues a <see cref="C1TreeView"/> redraw.</summary>
        public void BeginUpdate()
        {
            // Updates nest: the base view is suspended first, then the model. EndUpdate reverses
            // the order so the model finishes its batched work before the base view resumes. Every
            // BeginUpdate needs a matching EndUpdate.
            base.BeginUpdate();
            _treeModel.BeginUpdate();
        }

        /// <summary>Terminates a <see cref="C1TreeView"/> redraw queue.</summary>
        public void EndUpdate()
        {
            // The model is released first and the base last, the reverse of BeginUpdate.
            _treeModel.EndUpdate();
            base.EndUpdate();
        }

        #endregion

        #region Properties: public override

        /// <summary>Gets or sets the site of the <see cref="C1TreeView"/>.</summary>
        public override System.ComponentModel.ISite Site
        {
            get
            {
                return base.Site;
            }

            set
            {
                // The base site is stored first so DesignMode reads the new site.
                base.Site = value;

                // The model takes the design-mode flag only when a site is assigned. Setting Site
                // to null leaves the model's previous flag unchanged.
                if (value != null)
                {
                    _treeModel.IsDesignMode = value.DesignMode;
                }
            }
        }

        /// <summary>Gets a value indicating whether the new scrolling is supported.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected override bool IsRtlScrollingSupported
        {
            get
            {
                // Tells the base view that right-to-left scrolling is handled.
                return true;
            }
        }

		/// <summary>
		/// Gets or sets a value determining the border style.
		/// </summary>
		///<!EXCLUDE>
		///<Note type="inherit">
		///<include file="NoteSources.xml" path="NoteSource[@id='ClassUserNote']/target[@name='Element_BorderStyle']/node()"/>
		///</Note>
		///<!ENDEXCLUDE>
		[Browsable(true)]
		[C1Category("Appearance")]
        [C1Description("C1TreeView.BorderStyle", "The BorderStyle value determining the type of border around the control.")]
		[DefaultValue(BorderStyle.FixedSingle)]
		public override BorderStyle BorderStyle
		{
			get
			{
				return base.BorderStyle;
			}
			set 
			{
                // The presenter may not exist yet, because Initialize creates it before its first
                // BorderStyle assignment. The presenter and the base control always receive the
                // same value.
                if (_treePresenter != null)
                    _treePresenter.BorderStyle = value;
				base.BorderStyle = value;
			}
		}

        /// <summary>
        /// Gets or sets the System.Windows.Forms.ContextMenuStrip
        /// associated with this control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override System.Windows.Forms.ContextMenuStrip ContextMenuStrip
        {
            get
            {
                return base.ContextMenuStrip;
            }
            set
            {
                // The handler is detached from the old strip before replacing it. A strip taken
                // off this control then no longer calls ContextMenuStrip_Opening, and assigning
                // the same strip again does not subscribe twice.
                if (base.ContextMenuStrip != null)
                    base.ContextMenuStrip.Opening -= new CancelEventHandler(ContextMenuStrip_Opening);

                base.ContextMenuStrip = value;

                // Assigning null leaves no strip subscribed.
                if (base.ContextMenuStrip != null)
                    base.ContextMenuStrip.Opening += new CancelEventHandler(ContextMenuStrip_Opening);
            }
        }

        #endregion

        /// <summary>Gets the default size of the control.</summary>
        protected override Size DefaultSize
        {
            get
            {
                // A new control is 200 by 200 pixels unless a size is set.
                return new Size(200, 200);
            }
        }

        /// <summary>Releases the unmanaged resources used by the <see cref="C1TreeView"/> and optionally releases the managed resources.</summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed parts are released only on explicit disposal. The base class is always
            // called last.
            if (disposing)
            {
                if (_treeModel != null)
                {
                    // Model events are unhooked before the model is disposed, so nothing raised
                    // during its disposal reaches this control's handlers.
                    UnbindTreeModel();
                    _treeModel.Dispose();
                }

                // The fields are not cleared after disposal. The null checks only cover a
                // constructor that did not finish.
                if (_treePresenter != null)
                {
                    _treePresenter.Dispose();
                }

                if (_treeController != null)
                {
                    _treeController.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Methods: protected override

        /// <summary>Raises the MouseWheel event.</summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // While a cell editor is open, the wheel does nothing. Scrolling would end the edit,
            // because OnScroll calls EndEdit(false).
            if (!_treePresenter.IsEditing)
            {
                base.OnMouseWheel(e);
            }
        }

        /// <summary>Raises the LostFocus event.</summary>
        protected override void OnLostFocus(System.EventArgs e)
        {
            // The presenter updates its focus state before the base class raises LostFocus, so
            // handlers see the updated state.
            _treePresenter.OnLostFocus(e);
            base.OnLostFocus(e);
        }

        /// <summary>Raises the GotFocus event.</summary>
        protected override void OnGotFocus(System.EventArgs e)
        {
            // The presenter is updated first so the focused row and column below are current.
            _treePresenter.OnGotFocus(e);
            // The presenter's row index is shifted down by one to form the accessibility object
            // id, which GetAccessibilityObjectById resolves as a child index. The column index is
            // -1 when no cell is focused.
            AccessibilityNotifyClients(
                AccessibleEvents.Focus, 
                TreePresenter.GetFocusedRowIndex() - 1, 
                GetFocusedColumnIndex());
            base.OnGotFocus(e);
        }

        /// <summary>Raises the MouseDoubleClick event.</summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            // Mouse and key overrides follow one order: the controller acts first, then the base
            // raises the public event. Handlers therefore see selection, expansion and editing
            // already applied.
            _treeController.OnMouseDoubleClick(e);
            base.OnMouseDoubleClick(e);
        }

        /// <summary>Raises the MouseDown event</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            _treeController.OnMouseDown(e);
            base.OnMouseDown(e);
        }

        /// <summary>Raises the MouseUp event</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            _treeController.OnMouseUp(e);
            base.OnMouseUp(e);
        }

        /// <summary>Raises the KeyDown event</summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            _treeController.OnKeyDown(e);
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Keys the controller claims are treated as input keys. They reach OnKeyDown instead of
        /// being used by the form for focus navigation.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            return _treeController.IsInputKey(keyData) || base.IsInputKey(keyData);
        }

        /// <summary>Raises the RightToLeftChanged event.</summary>
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            // Control.RightToLeft returns the inherited value, so anything other than Yes maps to
            // left-to-right in the presenter.
            bool rtlOld = _treePresenter.RightToLeft;
            if (RightToLeft == RightToLeft.Yes)
            {
                _treePresenter.RightToLeft = true;
            }
            else
            {
                _treePresenter.RightToLeft = false;
            }

            // The model is notified only when the presenter's direction actually changed, not on
            // every RightToLeftChanged.
            if (rtlOld != _treePresenter.RightToLeft)
                _treeModel.OnRightToLeftChanged(_treePresenter.RightToLeft);
            base.OnRightToLeftChanged(e);
        }

        /// <summary>Raises the MouseMove event.</summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            _treeController.OnMouseMove(e);
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Cursor and drag overrides use the same order as the mouse ones: the controller first,
        /// then the base event.
        /// </summary>
        protected override void OnCursorChanged(EventArgs e)
        {
            _treeController.OnCursorChanged(e);
            base.OnCursorChanged(e);
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            _treeController.OnDragEnter(drgevent);
            base.OnDragEnter(drgevent);
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            _treeController.OnDragDrop(drgevent);
            base.OnDragDrop(drgevent);
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            _treeController.OnDragOver(drgevent);
            base.OnDragOver(drgevent);
        }

        protected override void OnDragLeave(EventArgs e)
        {
            _treeController.OnDragLeave(e);
            base.OnDragLeave(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // The presenter mirrors the control's Enabled value so it can draw disabled state.
            this._treePresenter.Enabled = this.Enabled;
            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// The null check covers a resize that arrives before Initialize has created the presenter.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            // While the base view is setting its scroll size, a resize it causes does not
            // recompute the last column width. The exception is when the scroll width is zero.
            if (_treePresenter != null && (!SettingScrollSize || this.ScrollSize.Width == 0))
            {
                _treePresenter.UpdateLastColumnWidth();
            }
            base.OnSizeChanged(e);
        }

        #endregion

        /// <summary>
        /// Occurs before the context menu is shown.
        /// This allows you to change context menu properties or cancel the display
        /// of the context menu.
        /// </summary>
        [C1Description("C1TreeView.BeforeContextMenuShow", "Occurs before the context menu is shown.")]
        [C1Category("Behavior")]
        public event EventHandler<C1TreeViewCancelEventArgs> BeforeContextMenuShow;

        /// <summary>
        /// The strip opens only when the control has focus, a node lies under the mouse, and no
        /// BeforeContextMenuShow handler cancels. The mouse position is used even when the menu is
        /// opened from the keyboard, so it is cancelled if the pointer is not over a node.
        /// </summary>
        private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // if the control isn't focused skip showing context menu
            if (!this.Focused)
            {
                e.Cancel = true;                
                return;
            }

            // Control.MousePosition is in screen coordinates and has to be converted before
            // hit-testing nodes.
            Point p = this.PointToClient(Control.MousePosition);

            C1TreeNode node = _treePresenter.GetNodeAtPoint(p);

            if (node == null)
            {
                e.Cancel = true;
                return;
            }

            // Handlers get the node under the pointer and can cancel the menu or adjust it before
            // it appears.
            C1TreeViewCancelEventArgs args = new C1TreeViewCancelEventArgs();
            args.Node = node;
            OnBeforeContextMenuShow(args);

            if (args.Cancel)
            {
                e.Cancel = true;
                return;
            }                       
        }

        /// <summary>
        /// Occurs before the context menu is shown.
        /// This allows you to change context menu properties or cancel the display
        /// of the context menu.
        /// </summary>
        /// <param name="args">
        /// A <see cref="C1TreeViewCancelEventArgs"/> object.
        /// </param>
        internal void OnBeforeContextMenuShow(C1TreeViewCancelEventArgs args)
        {
            // Raised synchronously on the calling thread. A handler's Cancel is read back by
            // ContextMenuStrip_Opening.
            if (BeforeContextMenuShow != null)
            {
                BeforeContextMenuShow(this, args);
            }
        }                   

        /// <summary>
        /// Creates the presenter over the existing model; InitilizeTreeModel must have run first.
        /// </summary>
        private void InitilizeTreePresenter()
        {
            _treePresenter = new TreePresenter(_treeModel);            
        }

        /// <summary>
        /// Any scroll commits the active edit, because false means not cancelled. It then raises
        /// ScrollPositionChanged and repaints. The base scroll runs first, so handlers see the new
        /// position.
        /// </summary>
        protected override void OnScroll(ScrollBars sb)
        {
            base.OnScroll(sb);

            EndEdit(false);
            this.OnScrollPositionChanged(EventArgs.Empty);
            Invalidate();
        }

        /// <summary>
        /// Occurs when the ScrollPosition property was changed.
        /// </summary>
        [C1Description("C1TreeView.ScrollPositionChanged", "Occurs when the ScrollPosition property was changed.")]
        [C1Category("Behavior")]
        public event EventHandler ScrollPositionChanged;

        /// <summary>
        /// Raises the <see cref="ScrollPositionChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// An <see cref="EventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnScrollPositionChanged(EventArgs e)
        {
            // Raised after every scroll, including wheel scrolls when no editor is open.
            if (ScrollPositionChanged != null)
            {
                ScrollPositionChanged(this, e);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show column headers in the tree view control.
        /// </summary>
        /// <remarks>
        /// The <see cref="ShowColumnHeaders"/> property is a value indicating whether column headers
        /// is showed in the tree view control. The default value is true.
        /// </remarks>
        [C1Category("Behavior")]
        [C1Description("C1TreeView.ShowColumnHeaders", "Gets or sets a value indicating whether column headers are shown in the tree view control.")]
        [DefaultValue(true)]
        public bool ShowColumnHeaders
        {
            get { return _treePresenter.ShowColumnHeaders; }
            set { _treePresenter.ShowColumnHeaders = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the last column should be extended to fill the control.
        /// </summary>
        /// <remarks>
        /// The <see cref="ExtendLastColumn"/> property is a value indicating whether last column
        /// is extended to fill the control area. The default value is true.
        /// </remarks>
        [C1Category("Behavior")]
        [C1Description("C1TreeView.ExtendLastColumn", "Gets or sets whether the last column should be extended to fill the control.")]
        [DefaultValue(true)]
        public bool ExtendLastColumn
        {
            get { return _treePresenter.ExtendLastColumn; }
            set { _treePresenter.ExtendLastColumn = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to scroll the node cell when it gets focus by mouse click.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TreeView.ScrollOnMouseClick", "Gets or sets whether to scroll the node cell when it gets focus by mouse click.")]
        [DefaultValue(true)]
        public bool ScrollOnMouseClick
        {
            get { return _treePresenter.ScrollOnMouseClick; }
            set { _treePresenter.ScrollOnMouseClick = value; }
        }

        /// <summary>
        /// Does nothing for a null node or an index at or past the column count. Otherwise it asks
        /// the node's presenter to focus that cell.
        /// </summary>
        public void FocusCell(C1TreeNode node, int columnIndex)
        {
            if (node != null && columnIndex < Columns.Count)
                TreePresenter.Find(node).SetFocusedCell(columnIndex);
        }

        /// <summary>
        /// Returns -1 when nothing is focused, or when the focused element is not inside a node
        /// row.
        /// </summary>
        public int GetFocusedColumnIndex()
        {
            if (FocusedElement != null)
            {
                NodePresenter nodeElement = (NodePresenter)FocusedElement.GetParentOfType(typeof(NodePresenter));
                if (nodeElement != null)
                    return nodeElement.GetColumnIndexByContent(FocusedElement);
            }
            return -1;
        }

        /// <summary>
        /// Returns null under the same conditions in which GetFocusedColumnIndex returns -1.
        /// </summary>
        public C1TreeNode GetFocusedNode()
        {
            if (FocusedElement != null)
            {
                NodePresenter nodeElement = (NodePresenter)FocusedElement.GetParentOfType(typeof(NodePresenter));
                if (nodeElement != null)
                    return nodeElement.Node;
            }
            return null;
        }

        /// <summary>
        /// top and expand are passed to the presenter unchanged; both default to false.
        /// </summary>
        public void ScrollToNode(C1TreeNode node, bool top = false, bool expand = false)
        {
            _treePresenter.ScrollToNode(node, top, expand);
        }

        public C1TreeNode GetTopNode()
        {
            return _treePresenter.GetTopNode();
        }

        public C1TreeNode GetNodeAtPoint(Point location)
        {
            return _treePresenter.GetNodeAtPoint(location);
        }

        /// <summary>
        /// Edit requests are ignored until the presenter exists.
        /// </summary>
        public void BeginEdit()
        {
            if (_treePresenter != null)
                _treePresenter.BeginEdit();
        }

        /// <summary>
        /// cancelEdit true discards the edited value and false keeps it. OnScroll always passes
        /// false.
        /// </summary>
        public void EndEdit(bool cancelEdit)
        {
            if (_treePresenter != null)
                _treePresenter.EndEdit(cancelEdit);
        }

        /// <summary>
        /// Shows associated licensing information with C1TreeView component.
        /// </summary>
        public void ShowAboutBox()
        {
            ProviderInfo.ShowAboutBox(this);
        }

        #region TreeModel handlers
        /// <summary>
        /// Every subscription here must have a matching removal in UnbindTreeModel, or the model
        /// keeps a reference to this control after disposal. Two of the events belong to the
        /// model's HeaderCheckBox, not the model itself.
        /// </summary>
        private void InitilizeTreeModel()
        {
            _treeModel = new TreeModel();

            //Subscribes to TreeModel events
            _treeModel.CheckStateChanged += new C1TreeViewEventHandler(TreeModel_CheckStateChanged);
            _treeModel.Collapsed += new C1TreeViewEventHandler(TreeModel_Collapsed);
            _treeModel.Expanded += new C1TreeViewEventHandler(TreeModel_Expanded);
            _treeModel.SelectionChanging += new C1TreeViewCancelEventHandler(TreeModel_SelectionChanging);
            _treeModel.CheckStateChanging += new C1TreeViewCancelEventHandler(TreeModel_CheckStateChanging);
            _treeModel.Collapsing += new C1TreeViewCancelEventHandler(TreeModel_Collapsing);
            _treeModel.Expanding += new C1TreeViewCancelEventHandler(TreeModel_Expanding);
            _treeModel.SelectionChanged += new C1TreeViewEventHandler(TreeModel_SelectionChanged);
            _treeModel.DataBindingComplete += TreeModel_DataBindingComplete;
            _treeModel.StylesChanged += TreeModel_StylesChanged;
            _treeModel.ApplyNodeCellStyles += TreeModel_ApplyNodeCellStyles;
            _treeModel.ApplyNodeStyles += TreeModel_ApplyNodeStyles;
            _treeModel.ItemDrag +=new C1TreeViewItemDragEventHandler(TreeModel_ItemDrag);
            _treeModel.ApplyNodeCellToolTipText += new C1TreeViewToolTipTextEventHandler(TreeModel_ApplyNodeCellToolTipText);
            _treeModel.CellBeginEdit += new C1TreeViewNodeCellCancelEventHandler(TreeModel_CellBeginEdit);
            _treeModel.CellEndEdit += new C1TreeViewNodeCellEventHandler(TreeModel_CellEndEdit);
            _treeModel.HeaderCheckBox.HeaderCheckStateChanged += TreeModel_HeaderCheckStateChanged;
            _treeModel.HeaderCheckBox.HeaderCheckStateChanging += TreeModel_HeaderCheckStateChanging;
            _treeModel.NodeEnabledChanged += TreeModel_NodeEnabledChanged;
            _treeModel.CanSelectHeaderChanged += TreeModel_CanSelectHeaderChanged;
            _treeModel.MultipleSelectionChanged += new EventHandler(TreeModel_MultipleSelectionChanged);            
            _treeModel.ColumnHeaderMouseClick += TreeModel_ColumnHeaderMouseClick;
            _treeModel.TreeChanged += TreeModel_TreeChanged;
            _treeModel.NodeCheckBoxClick += TreeModel_NodeCheckBoxClick;
        }

        /// <summary>
        /// Removal with new delegate instances works because delegates compare equal when target
        /// and method match. This list mirrors InitilizeTreeModel one for one.
        /// </summary>
        private void UnbindTreeModel()
        {
            //Unsubscribes to TreeModel events
            _treeModel.CheckStateChanged -= new C1TreeViewEventHandler(TreeModel_CheckStateChanged);
            _treeModel.Collapsed -= new C1TreeViewEventHandler(TreeModel_Collapsed);
            _treeModel.Expanded -= new C1TreeViewEventHandler(TreeModel_Expanded);
            _treeModel.SelectionChanging -= new C1TreeViewCancelEventHandler(TreeModel_SelectionChanging);
            _treeModel.CheckStateChanging -= new C1TreeViewCancelEventHandler(TreeModel_CheckStateChanging);
            _treeModel.Collapsing -= new C1TreeViewCancelEventHandler(TreeModel_Collapsing);
            _treeModel.Expanding -= new C1TreeViewCancelEventHandler(TreeModel_Expanding);
            _treeModel.SelectionChanged -= new C1TreeViewEventHandler(TreeModel_SelectionChanged);
            _treeModel.DataBindingComplete -= TreeModel_DataBindingComplete;
            _treeModel.StylesChanged -= TreeModel_StylesChanged;
            _treeModel.ApplyNodeCellStyles -= TreeModel_ApplyNodeCellStyles;
            _treeModel.ApplyNodeStyles -= TreeModel_ApplyNodeStyles;
            _treeModel.ItemDrag -= new C1TreeViewItemDragEventHandler(TreeModel_ItemDrag);
            _treeModel.ApplyNodeCellToolTipText -= new C1TreeViewToolTipTextEventHandler(TreeModel_ApplyNodeCellToolTipText);
            _treeModel.CellBeginEdit -= new C1TreeViewNodeCellCancelEventHandler(TreeModel_CellBeginEdit);
            _treeModel.CellEndEdit -= new C1TreeViewNodeCellEventHandler(TreeModel_CellEndEdit);
            _treeModel.HeaderCheckBox.HeaderCheckStateChanged -= TreeModel_HeaderCheckStateChanged;
            _treeModel.HeaderCheckBox.HeaderCheckStateChanging -= TreeModel_HeaderCheckStateChanging;
            _treeModel.NodeEnabledChanged -= TreeModel_NodeEnabledChanged;
            _treeModel.CanSelectHeaderChanged -= TreeModel_CanSelectHeaderChanged;
            _treeModel.MultipleSelectionChanged -= new EventHandler(TreeModel_MultipleSelectionChanged);
            _treeModel.ColumnHeaderMouseClick -= TreeModel_ColumnHeaderMouseClick;
            _treeModel.TreeChanged -= TreeModel_TreeChanged;
            _treeModel.NodeCheckBoxClick -= TreeModel_NodeCheckBoxClick;
        }

        /// <summary>
        /// Only the NodeChanged action is turned into BoundItemChanged; other tree change actions
        /// are not forwarded.
        /// </summary>
        private void TreeModel_TreeChanged(object sender, C1TreeViewChangedEventArgs e)
        {
            // emulate BoundItemChanged event
            if(e.Action == C1TreeViewChangedAction.NodeChanged)
            {
                OnBoundItemChanged(new C1TreeViewEventArgs() { Node = e.Node });
            }
        }

        private void TreeModel_NodeCheckBoxClick(object sender, C1TreeViewCheckBoxEventArgs e)
        {
            OnNodeCheckBoxClick(e);
        }

        private void TreeModel_ColumnHeaderMouseClick(object sender, C1TreeViewColumnMouseEventArgs e)
        {
            OnColumnHeaderMouseClick(e);
        }

        private void TreeModel_MultipleSelectionChanged(object sender, EventArgs e)
        {
            OnMultipleSelectionChanged(e);
        }

        /// <summary>
        /// Only the presenter reacts. The model's CanSelectHeaderChanged has no public counterpart
        /// on this control.
        /// </summary>
        private void TreeModel_CanSelectHeaderChanged(object sender, EventArgs e)
        {
            _treePresenter.UpdateSelectableHeaders();
        }

        /// <summary>
        /// Handlers that update the presenter before raising the public event let subscribers see
        /// the view already refreshed. Changing and cancelable events skip the presenter and go
        /// straight to subscribers.
        /// </summary>
        private void TreeModel_NodeEnabledChanged(object sender, C1TreeViewEventArgs e)
        {
            _treePresenter.OnNodeEnabledChanged(e);
            OnNodeEnabledChanged(e);
        }

        private void TreeModel_HeaderCheckStateChanging(object sender, CancelEventArgs e)
        {
            // The same CancelEventArgs is passed through, so a subscriber's Cancel reaches the
            // model.
            OnHeaderCheckStateChanging(e);
        }

        private void TreeModel_HeaderCheckStateChanged(object sender, EventArgs e)
        {
            _treePresenter.OnHeaderCheckStateChanged(e);
            OnHeaderCheckStateChanged(e);
        }

        private void TreeModel_CellEndEdit(object sender, C1TreeViewNodeCellEventArgs e)
        {
            OnCellEndEdit(e);
        }

        private void TreeModel_CellBeginEdit(object sender, C1TreeViewNodeCellCancelEventArgs e)
        {
            OnCellBeginEdit(e);
        }

        private void TreeModel_ApplyNodeCellToolTipText(object sender, C1TreeViewToolTipTextEventArgs e)
        {
            OnApplyNodeCellToolTipText(e);
        }

        private void TreeModel_ItemDrag(object sender, C1TreeViewItemDragEventArgs e)
        {
            OnItemDrag(e);
        }

        private void TreeModel_ApplyNodeStyles(object sender, C1TreeViewNodeStylesEventArgs e)
        {
            OnApplyNodeStyles(e);
        }

        private void TreeModel_ApplyNodeCellStyles(object sender, C1TreeViewNodeCellStylesEventArgs e)
        {
            OnApplyNodeCellStyles(e);
        }

        private void TreeModel_StylesChanged(object sender, EventArgs e)
        {
            // The presenter restyles first. The control's border colour is taken from the new
            // styles before StylesChanged is raised.
            _treePresenter.OnStylesChanged(e);
            BorderColor = _treeModel.Styles.BorderColor;
            OnStylesChanged(e);
        }

        private void TreeModel_DataBindingComplete(object sender, EventArgs e)
        {
            OnDataBindingComplete(e);
        }

        /// <summary>
        /// The presenter redraws check boxes before subscribers see CheckStateChanged.
        /// </summary>
        private void TreeModel_CheckStateChanged(object sender, C1TreeViewEventArgs e)
        {
            _treePresenter.OnCheckStateChanged(e);
            OnCheckStateChanged(e);
        }

        /// <summary>
        /// A subscriber setting Cancel stops the selection change in the model, because the same
        /// args object is passed back.
        /// </summary>
        private void TreeModel_SelectionChanging(object sender, C1TreeViewCancelEventArgs e)
        {
            OnSelectionChanging(e);
        }

        private void TreeModel_Expanding(object sender, C1TreeViewCancelEventArgs e)
        {
            OnExpanding(e);
        }

        private void TreeModel_Collapsing(object sender, C1TreeViewCancelEventArgs e)
        {
            OnCollapsing(e);
        }

        private void TreeModel_CheckStateChanging(object sender, C1TreeViewCancelEventArgs e)
        {
            OnCheckStateChanging(e);
        }

        /// <summary>
        /// The presenter refreshes selection drawing before SelectionChanged is raised.
        /// </summary>
        private void TreeModel_SelectionChanged(object sender, C1TreeViewEventArgs e)
        {
            _treePresenter.OnSelectionChanged(e);
            OnSelectionChanged(e);
        }

        /// <summary>
        /// The presenter adds the expanded child rows before Expanded is raised.
        /// </summary>
        private void TreeModel_Expanded(object sender, C1TreeViewEventArgs e)
        {
            _treePresenter.OnExpanded(e);
            OnExpanded(e);
        }

        /// <summary>
        /// The presenter removes the collapsed rows before Collapsed is raised.
        /// </summary>
        private void TreeModel_Collapsed(object sender, C1TreeViewEventArgs e)
        {
            _treePresenter.OnCollapsed(e);
            OnCollapsed(e);
        }
        #endregion

        #region RightClickSelect

        /// <summary>
        /// Gets or sets a value indicating whether a node can be selected by right click.
        /// </summary>
        [C1Description("C1TreeView.RightClickSelect", "Indicates whether a node can be selected by right click.")]
        [C1Category("Behavior")]
        [DefaultValue(true)]
        public bool RightClickSelect
        {
            get
            {
                return _treeModel.RightClickSelect;
            }
            set
            {
                _treeModel.RightClickSelect = value;
            }
        }
        #endregion

        [C1Description("C1TreeView.CanSelectHeader", "Gets or sets a value indicating whether the column header can be selected or not.")]
        [C1Category("Behavior")]
        [DefaultValue(false)]
        public bool CanSelectHeader
        {
            get
            {
                return _treeModel.CanSelectHeader;
            }
            set
            {
                _treeModel.CanSelectHeader = value;
            }
        }

        [C1Description("C1TreeView.IsFocusSynchronizedWithSelection", "Gets or sets a value indicating whether the C1TreeView should change a selected node by up or down keys or not.")]
        [C1Category("Behavior")]
        [DefaultValue(true)]
        public bool IsFocusSynchronizedWithSelection
        {
            get
            {
                return _treeModel.IsFocusSynchronizedWithSelection;
            }
            set
            {
                _treeModel.IsFocusSynchronizedWithSelection = value;
            }
        }

        [C1Description("C1TreeView.HeaderCheckBox", "Contains information about the C1TreeColumn header CheckBox.")]
        [C1Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CheckBoxInfo HeaderCheckBox
        {
            get
            {
                return _treeModel.HeaderCheckBox;
            }
        }

        [C1Description("C1TreeView.SelectionModifier", "Gets or sets a value indicating whether how to select node for Multi and MultiSibling modes.")]
        [C1Category("Behavior")]
        [DefaultValue(SelectionModifier.Ctrl)]        
        public SelectionModifier SelectionModifier 
        { 
            get
            {
                return _treeModel.SelectionModifier;
            }
            set
            {
                _treeModel.SelectionModifier = value;
            }
        }

        [C1Description("C1TreeView.BindingInfo", "Contains information about a data binding.")]
        [C1Category("Data")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BindingInfo BindingInfo 
        { 
            get
            {
                return _treeModel.BindingInfo;
            }
        }

        [C1Description("C1TreeView.AutoCheckChildNodes", "Gets or sets a value indicating whether auto check child nodes when parent node is changed checked state.")]
        [C1Category("Behavior")]
        [DefaultValue(false)]
        public bool AutoCheckChildNodes
        {
            get
            {
                return _treeModel.AutoCheckChildNodes;
            }
            set
            {
                _treeModel.AutoCheckChildNodes = value;
            }
        }

        [C1Description("C1TreeView.EnableDragDrop", "Gets or sets a value indicating whether a simple drag and drop in the tree should be enable or not.")]
        [C1Category("Behavior")]
        [DefaultValue(false)]
        public bool EnableDragDrop
        {
            get
            {
                return _treeModel.EnableDragDrop;
            }
            set
            {
                _treeModel.EnableDragDrop = value;
            }
        }

        [C1Description("C1TreeView.AllowUserToResizeColumns", "Gets or sets whether the user is allowed to resize columns of treeview control.")]
        [C1Category("Behavior")]
        [DefaultValue(true)]
        public bool AllowUserToResizeColumns
        {
            get
            {
                return _treeModel.AllowUserToResizeColumns;
            }
            set
            {
                _treeModel.AllowUserToResizeColumns = value;
            }
        }

        [C1Description("C1TreeView.AllowEditing", "Gets or sets whether the user is allowed to edit treeview contents.")]
        [C1Category("Behavior")]
        [DefaultValue(false)]
        public bool AllowEditing
        {
            get
            {
                return _treeModel.AllowEditing;
            }
            set
            {
                _treeModel.AllowEditing = value;
            }
        }

        [C1Description("C1TreeView.EditMode", "Gets or sets a value specifying how a user starts cell editing in the C1TreeView control.")]
        [C1Category("Behavior")]
        [DefaultValue(C1TreeViewEditMode.EditOnEnter)]
        public C1TreeViewEditMode EditMode
        {
            get
            {
                return _treeModel.EditMode;
            }
            set
            {
                _treeModel.EditMode = value;
            }
        }

        /// <summary>
        /// Only derived classes can change whether Enter moves focus down.
        /// </summary>
        protected bool MoveDownByEnter
		{
			get 
			{
                return _treeModel.MoveDownByEnter;
			}
			set
			{
                _treeModel.MoveDownByEnter = value;
			}
		}

        [C1Description("C1TreeView.CheckBoxes", "Gets or sets a value indicating whether check boxes should be visible or not.")]
        [C1Category("Behavior")]
        [DefaultValue(false)]
        public bool CheckBoxes
        {
            get
            {
                return _treeModel.CheckBoxes;
            }
            set
            {
                _treeModel.CheckBoxes = value;
            }
        }

        [C1Description("C1TreeView.ImageList", "Gets or sets the image list used to provide images to show on the tree nodes.")]
        [C1Category("Appearance")]
		[DefaultValue(null)]
        public ImageList ImageList
		{
			get
			{
                return _treeModel.ImageList;
			}
			set
			{
                _treeModel.ImageList = value;
			}
		}

        [C1Description("C1TreeView.ButtonImageList", "Gets the image list that is used to indicate the state of expand buttons.")]
        [C1Category("Appearance")]
        [Editor(typeof(C1.Win.TreeView.Design.ButtonImageListEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(C1.Win.TreeView.Util.ImageListConverter))]
        public ImageList ButtonImageList
        {
            get
            {
                return _treeModel.ButtonImageList;
            }
        }

        /// <summary>
        /// The designer serializes the button image list only if it differs from the defaults that
        /// ResetButtonImageList restores. Both methods must list the same properties and defaults.
        /// </summary>
        protected bool ShouldSerializeButtonImageList()
        {
            if (!ButtonImageList.Images.Empty)
                return true;
            if (ButtonImageList.ImageSize != Consts.ButtonImageListDefaultSize)
                return true;
            if (ButtonImageList.TransparentColor != Color.Transparent)
                return true;
            if (ButtonImageList.Tag != null)
                return true;
            if (ButtonImageList.ColorDepth != ColorDepth.Depth8Bit)
                return true;

            return false;
        }

        /// <summary>
        /// Restores exactly the values that ShouldSerializeButtonImageList compares against.
        /// </summary>
        protected void ResetButtonImageList()
        {
            ButtonImageList.Images.Clear();
            ButtonImageList.ImageSize = Consts.ButtonImageListDefaultSize;
            ButtonImageList.TransparentColor = Color.Transparent;
            ButtonImageList.Tag = null;
            ButtonImageList.ColorDepth = ColorDepth.Depth8Bit;
        }

        [C1Description("C1TreeView.CheckImageList", "Gets the image list that is used to indicate the state of the C1TreeView and its nodes.")]
        [C1Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(C1.Win.TreeView.Util.ImageListConverter))]
        public ImageList CheckImageList
        {
            get
            {
                return _treeModel.CheckImageList;
            }
        }

        /// <summary>
        /// Same rule as the button image list, using the check image list's own default size.
        /// </summary>
        protected bool ShouldSerializeCheckImageList()
        {
            if (!CheckImageList.Images.Empty)
                return true;
            if (CheckImageList.ImageSize != Consts.CheckImageListDefaultSize)
                return true;
            if (CheckImageList.TransparentColor != Color.Transparent)
                return true;
            if (CheckImageList.Tag != null)
                return true;
            if (CheckImageList.ColorDepth != ColorDepth.Depth8Bit)
                return true;

            return false;
        }

        /// <summary>
        /// Must stay in step with ShouldSerializeCheckImageList.
        /// </summary>
        protected void ResetCheckImageList()
        {
            CheckImageList.Images.Clear();
            CheckImageList.ImageSize = Consts.CheckImageListDefaultSize;
            CheckImageList.TransparentColor = Color.Transparent;
            CheckImageList.Tag = null;
            CheckImageList.ColorDepth = ColorDepth.Depth8Bit;
        }

        [C1Category("Appearance")]
        [C1Description("C1TreeView.Styles", "Gets or sets the style of TreeView.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TreeViewStyles Styles
        {
            get
            {
                return _treeModel.Styles;
            }
            // Only code inside this library can replace the styles object; others change its
            // contents.
            internal set
            {
                _treeModel.Styles = value;
            }
        }

        /// <summary>
        /// The decision whether styles are written to designer code is left to the model.
        /// </summary>
        protected bool ShouldSerializeStyles()
        {
            return _treeModel.ShouldSerializeStyles();
        }

        [C1Description("C1TreeView.ResetStyles", "Resets the Styles property to its default value.")]
        public void ResetStyles()
        {
            _treeModel.ResetStyles();
        }

        [C1Category("Behavior")]
        [C1Description("C1TreeView.SelectionMode", "Gets or sets a value indicating selection method of nodes in the tree view control.")]
        [DefaultValue(C1TreeViewSelectionMode.Single)]
        public C1TreeViewSelectionMode SelectionMode
        {
            get
            {
                return _treeModel.SelectionMode;
            }
            set
            {
                _treeModel.SelectionMode = value;
            }
        }

        [C1Category("Behavior")]
        [C1Description("C1TreeView.Nodes", "The root nodes in the tree view control.")]
        [Editor(typeof(C1.Win.TreeView.Design.TreeNodesCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public C1TreeNodeCollection Nodes 
		{
			get
			{
                return _treeModel.Nodes;
			}
		}

        [C1Category("Behavior")]
        [C1Description("C1TreeView.Columns", "The columns for display data of nodes in the tree view control.")]
        [Editor(typeof(C1.Win.TreeView.Design.ColumnCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public C1TreeColumnCollection Columns
        {
            get
            {
                return _treeModel.Columns;
            }
        }

        /// <summary>
        /// Gets selected nodes of the tree view control.
        /// </summary>
        /// <remarks>
        /// An array of <see cref="C1TreeNode"/> objects indicating the tree nodes
        /// selected in the <see cref="C1TreeView"/> control.        
        /// </remarks>
        [Browsable(false)]        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1TreeView.SelectedNodes", "Gets selected nodes of the tree view control.")]
        public C1TreeNode[] SelectedNodes
        {
            get
            {
                // An array of the currently selected nodes, as returned by the model.
                return _treeModel.SelectedNodes;                
            }
        }

        /// <summary>
        /// Occurs when the user clicks a column header.
        /// </summary>
        [C1Description("C1TreeView.ColumnHeaderMouseClick", "Occurs when the user clicks a column header.")]
        [C1Category("Behavior")]
        public event EventHandler<C1TreeViewColumnMouseEventArgs> ColumnHeaderMouseClick;

        /// <summary>
        /// Occurs when one or more tree nodes changed the selected state in one action.
        /// </summary>
        [C1Description("C1TreeView.MultipleSelectionChanged", "Occurs when one or more tree nodes changed the selected state in one action.")]
        [C1Category("Behavior")]
        public event EventHandler MultipleSelectionChanged;

        /// <summary>
        /// Occurs before the tree column header checkbox is checked. Allows to cancel the change.
        /// </summary>
        [C1Description("C1TreeView.HeaderCheckStateChanging", "Occurs before the tree column header checkbox is checked. Allows to cancel the change.")]
        [C1Category("Behavior")]
        public event CancelEventHandler HeaderCheckStateChanging;

        /// <summary>
        /// Occurs after the tree column header checkbox is checked.
        /// </summary>
        [C1Description("C1TreeView.HeaderCheckStateChanged", "Occurs after the tree column header checkbox is checked.")]
        [C1Category("Behavior")]
        public event EventHandler HeaderCheckStateChanged;

        /// <summary>
        /// Occurs when the selected cell enters edit mode.
        /// </summary>
        [C1Description("C1TreeView.CellBeginEdit", "Occurs when the selected cell enters edit mode.")]
        [C1Category("Data")]
        public event C1TreeViewNodeCellCancelEventHandler CellBeginEdit;

        /// <summary>
        /// Occurs when the selected cell exits edit mode.
        /// </summary>
        [C1Description("C1TreeView.CellEndEdit", "Occurs when the selected cell exits edit mode.")]
        [C1Category("Data")]
        public event C1TreeViewNodeCellEventHandler CellEndEdit;

        /// <summary>
        /// Occurs before displaying tree node tooltip.
        /// </summary>
        [C1Description("C1TreeView.ApplyNodeCellToolTipText", "Occurs before displaying tree node tooltip.")]
        [C1Category("Behavior")]
        public event C1TreeViewToolTipTextEventHandler ApplyNodeCellToolTipText;

        /// <summary>
        /// Occurs when the node is dragged.
        /// </summary>
        [C1Description("C1TreeView.ItemDrag", "Occurs when the node is dragged.")]
        [C1Category("Action")]
        public event C1TreeViewItemDragEventHandler ItemDrag;

        /// <summary>
        /// Occurs before applying styles to a cell of tree node.
        /// </summary>
        [C1Description("C1TreeView.ApplyNodeCellStyles", "Occurs before applying styles to a cell of tree node.")]
        [C1Category("Behavior")]
        public event C1TreeViewNodeCellStylesEventHandler ApplyNodeCellStyles;

        /// <summary>
        /// Occurs before applying styles to a tree node.
        /// </summary>
        [C1Description("C1TreeView.ApplyNodeStyles", "Occurs before applying styles to a tree node.")]
        [C1Category("Behavior")]
        public event C1TreeViewNodeStylesEventHandler ApplyNodeStyles;

        /// <summary>
        /// Occurs when the tree styles changed.
        /// </summary>
        [C1Description("C1TreeView.StylesChanged", "Occurs when the tree styles changed.")]
        [C1Category("Behavior")]
        public event EventHandler StylesChanged;

        /// <summary>
        /// Occurs before the tree node is expanded. Allows to cancel the change.
        /// </summary>
        [C1Description("C1TreeView.Expanding", "Occurs before the tree node is expanded. Allows to cancel the change.")]
        [C1Category("Behavior")]
		public event C1TreeViewCancelEventHandler Expanding;

        /// <summary>
        /// Occurs after the tree node is expanded.
        /// </summary>
        [C1Description("C1TreeView.Expanded", "Occurs after the tree node is expanded.")]
        [C1Category("Behavior")]
		public event C1TreeViewEventHandler Expanded;

        /// <summary>
        /// Occurs before the tree node is collapsed. Allows to cancel the change.
        /// </summary>
        [C1Description("C1TreeView.Collapsing", "Occurs before the tree node is collapsed. Allows to cancel the change.")]
        [C1Category("Behavior")]
		public event C1TreeViewCancelEventHandler Collapsing;

        /// <summary>
        /// Occurs after the tree node is collapsed.
        /// </summary>
        [C1Description("C1TreeView.Collapsed", "Occurs after the tree node is collapsed.")]
        [C1Category("Behavior")]
		public event C1TreeViewEventHandler Collapsed;

        /// <summary>
        /// Occurs before the tree node check box is checked. Allows to cancel the change.
        /// </summary>
        [C1Description("C1TreeView.CheckStateChanging", "Occurs before the tree node check box is checked. Allows to cancel the change.")]
        [C1Category("Behavior")]
		public event C1TreeViewCancelEventHandler CheckStateChanging;

        /// <summary>
        /// Occurs after the tree node changed the checked state.
        /// </summary>
        [C1Description("C1TreeView.CheckStateChanged", "Occurs after the tree node changed the checked state.")]
        [C1Category("Behavior")]
		public event C1TreeViewEventHandler CheckStateChanged;

        /// <summary>
        /// Occurs after the tree node changed the enabled state.
        /// </summary>
        [C1Description("C1TreeView.NodeEnabledChanged", "Occurs after the tree node changed the enabled state.")]
        [C1Category("Behavior")]
        public event C1TreeViewEventHandler NodeEnabledChanged;

        /// <summary>
        /// Occurs when the tree node is being changed selected state. Allows to cancel the change.
        /// </summary>
        [C1Description("C1TreeView.SelectedChanging", "Occurs when the tree node is being changed selected state. Allows to cancel the change.")]
        [C1Category("Behavior")]
        public event C1TreeViewCancelEventHandler SelectionChanging;

        /// <summary>
        /// Occurs when tree node changed the selected state.
        /// </summary>
        [C1Description("C1TreeView.SelectionChanged", "Occurs when tree node changed the selected state.")]
        [C1Category("Behavior")]
        public event C1TreeViewEventHandler SelectionChanged;

        /// <summary>
		/// Occurs after a data-binding operation has finished.
		/// </summary>
        [C1Description("C1TreeView.DataBindingComplete", "Occurs after a data-binding operation has finished.")]
        [C1Category("Data")]
		public event EventHandler DataBindingComplete;

        /// <summary>
        /// Occurs when the user clicks a node checkbox.
        /// </summary>
        [C1Description("C1TreeView.NodeCheckBoxClick", "Occurs when the user clicks a node checkbox.")]
        [C1Category("Behavior")]
        public event EventHandler<C1TreeViewCheckBoxEventArgs> NodeCheckBoxClick;

        /// <summary>
        /// Raised only from TreeModel_TreeChanged for NodeChanged actions, and visible to derived
        /// classes only.
        /// </summary>
        protected event EventHandler<C1TreeViewEventArgs> BoundItemChanged;

        /// <summary>
        /// Runs a key through the same path as a real key press: controller handling, then the
        /// public KeyDown event.
        /// </summary>
        public void RaiseKeyDown(KeyEventArgs e)
        {
            this.OnKeyDown(e);
        }

        #region s. Obsolete
        // ------------------------------------------------------------------
        /// <summary>
        /// Not available.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Use BindingInfo.DataMember instead.")]
        [DefaultValue(BindingMode.OneWay)]
        public BindingMode BindingMode
        {
            // The obsolete data properties below read and write the same values as BindingInfo.
            // Setting either one changes both.
            get
            {
                return _treeModel.BindingInfo.BindingMode;
            }
            set
            {
                _treeModel.BindingInfo.BindingMode = value;
            }
        }

        /// <summary>
        /// Not available.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Use BindingInfo.AutoGenerateColumns instead.")]
        [DefaultValue(false)]
        public bool AutoGenerateColumns
        {
            get
            {
                return _treeModel.BindingInfo.AutoGenerateColumns;
            }
            set
            {
                _treeModel.BindingInfo.AutoGenerateColumns = value;
            }
        }

        /// <summary>
        /// Not available.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Use BindingInfo.DataSource instead.")]
        [AttributeProvider(typeof(IListSource))]
        [DefaultValue(null)]
        public object DataSource
        {
            get
            {
                return _treeModel.BindingInfo.DataSource;
            }
            set
            {
                _treeModel.BindingInfo.DataSource = value; 
            }
        }

        /// <summary>
        /// Not available.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Use BindingInfo.DataMember instead.")]
        [DefaultValue("")]
        public string DataMember
        {
            get
            {
                return _treeModel.BindingInfo.DataMember;
            }
            set
            {
                _treeModel.BindingInfo.DataMember = value;
            }
        }

        /// <summary>
        /// Not available.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Use BindingInfo.ParentKeyField instead.")]
        [DefaultValue("")]
        public string ParentKeyField
        {
            get
            {
                return _treeModel.BindingInfo.ParentKeyField;
            }
            set
            {
                _treeModel.BindingInfo.ParentKeyField = value;
            }
        }
            
        /// <summary>
        /// Not available.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Use BindingInfo.KeyField instead.")]
        [DefaultValue("")]
        public string KeyField
        {
            get
            {
                return _treeModel.BindingInfo.KeyField;
            }
            set
            {
                _treeModel.BindingInfo.KeyField = value;
            }
        }

        /// <summary>
        /// Not available.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new C1.Framework.AutoSizeElement AutoSizeElement
        {
            // Reads the base value only.
            get
            {
                return base.AutoSizeElement;
            }
            // Assignments are ignored, so AutoSizeElement cannot be changed through this control.
            set 
            {
                //no value
            }
        }
        #endregion        

        #region ARCHITECTURAL BEGIN

        /// <summary>
        /// Invokes RaiseApplyNodeStyles on TreeModel class instance.
        /// </summary>
        /// <param name="node">A node for which styles are applied</param>
        public void RaiseApplyNodeStyles(C1TreeNode node)
        {
            // Public entry points that make the model raise the style events again for one node or
            // cell.
            _treeModel.RaiseApplyNodeStyles(node);
        }

        /// <summary>
        /// Defaults: first column, equal comparison, depth-first, and case-insensitive
        /// invariant-culture string comparison. The result comes from the model unchanged.
        /// </summary>
        public bool Search(string value, int columnIndex = 0, 
            ComparisonType comparisonType = ComparisonType.Equal,
            bool dfs = true, StringComparison stringComparison = StringComparison.InvariantCultureIgnoreCase)
        {
            return TreeModel.Search(value, columnIndex, comparisonType, dfs, stringComparison);
        }

        /// <summary>
        /// Same defaults as Search, with no traversal-order choice.
        /// </summary>
        public bool SearchAll(string value, int columnIndex = 0, 
            ComparisonType comparisonType = ComparisonType.Equal, StringComparison stringComparison = StringComparison.InvariantCultureIgnoreCase)
        {
            return TreeModel.SearchAll(value, columnIndex, comparisonType, stringComparison);
        }

        /// <summary>
        /// Invokes RaiseApplyNodeCellStyles on TreeModel class instance.
        /// </summary>
        /// <param name="node">A node for which styles are applied</param>
        /// <param name="columnIndex">A column for which styles are applied</param>
        public void RaiseApplyNodeCellStyles(C1TreeNode node, int columnIndex)
        {
            _treeModel.RaiseApplyNodeCellStyles(node, columnIndex);
        }

        /// <summary>
        /// Resets styles for a definite node.
        /// </summary>
        /// <param name="node">A node to reset styles</param>
        public void ResetNodeStyles(C1TreeNode node)
        {
            _treeModel.ResetNodeStyles(node);
        }

        /// <summary>
        /// Resets styles for a definite node cell.
        /// </summary>
        /// <param name="node">A node, a cell of which is to reset styles</param>
        /// <param name="columnIndex">A index of a column which is to reset styles</param>
        public void ResetNodeCellStyles(C1TreeNode node, int columnIndex)
        {
            _treeModel.ResetNodeCellStyles(node, columnIndex);
        }

        #endregion ARCHITECTURAL END

        #region ARCHITECTURAL SOME METHODS BEGIN

        /// <summary>
        /// Checks all nodes in the tree view control.
        /// </summary>
        [C1Description("C1TreeView.CheckAll", "Checks all nodes in the tree view control.")]
        public void CheckAll()
        {
            // The bulk check, expand and collapse operations are done entirely by the model.
            // Per-node events, if any, come back through the handlers above.
            _treeModel.CheckAll();
        }

        /// <summary>
        /// Unchecks all nodes in the tree view control.
        /// </summary>
        [C1Description("C1TreeView.UncheckAll", "Unchecks all nodes in the tree view control.")]
        public void UncheckAll()
        {
            _treeModel.UncheckAll();
        }

        /// <summary>
        /// Expands all nodes in the tree view control.
        /// </summary>
        [C1Description("C1TreeView.ExpandAll", "Expands all nodes in the tree view control.")]
        public void ExpandAll()
        {
            _treeModel.ExpandAll();
        }

        /// <summary>
        /// Collapses all the nodes in the tree view control.
        /// </summary>
        [C1Description("C1TreeView.CollapseAll", "Collapses all the nodes in the tree view control.")]
        public void CollapseAll()
        {
            _treeModel.CollapseAll();
        }
        #endregion ARCHITECTURAL SOME METHODS END

        #region Methods: protected
        /// <summary>
        /// Raises the <see cref="NodeCheckBoxClick"/> event.
        /// </summary>
        /// <param name="e">
        /// An <see cref="EventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnNodeCheckBoxClick(C1TreeViewCheckBoxEventArgs e)
        {
            // Each On method checks for subscribers before invoking. Derived classes that override
            // it must call the base to keep the public event raised.
            if (NodeCheckBoxClick != null)
            {
                NodeCheckBoxClick(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="BoundItemChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// An <see cref="EventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnBoundItemChanged(C1TreeViewEventArgs e)
        {
            if (BoundItemChanged != null)
            {
                BoundItemChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="ColumnHeaderMouseClick"/> event.
        /// </summary>
        /// <param name="e">
        /// An <see cref="C1TreeViewColumnMouseEventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnColumnHeaderMouseClick(C1TreeViewColumnMouseEventArgs e)
        {
            if (ColumnHeaderMouseClick != null)
            {
                ColumnHeaderMouseClick(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="C1TreeView.MultipleSelectionChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// An <see cref="EventArgs"/> indicating the event data.
        /// </param>
        protected virtual void OnMultipleSelectionChanged(EventArgs e)
        {
            if (MultipleSelectionChanged != null)
            {
                MultipleSelectionChanged(this, e);
            }
        }

        /// <summary>
        /// Updates a default styles of tree view control.
        /// </summary>
        /// <param name="styles">The new default styles for the tree view control.</param>
        /// <example>
        /// <list type="Bullet">
        /// <item>This example specifies a background color of a tree nodes
        /// of default styles.
        /// <code>public class CustomTree : C1TreeView 
        /// {
        ///     public CustomTree()
        ///     {
        ///         TreeViewStyles styles = new TreeViewStyles();
        ///         styles.Node = new ControlStyle();
        ///         styles.Node.BackColor = Color.LightYellow;
        ///         SetDefaultStyles(styles);
        ///     }
        /// }</code>
        /// </item>
        /// </list>
        /// </example>
        protected void SetDefaultStyles(TreeViewStyles styles)
        {
            // The styles given here become the defaults for this instance and are handled by the
            // model.
            _treeModel.SetDefaultStyles(styles);
        }        
 
        /// <summary>
        /// Raises the <see cref="C1TreeView.HeaderCheckStateChanging"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="CancelEventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnHeaderCheckStateChanging(CancelEventArgs e)
        {
            if (HeaderCheckStateChanging != null)
            {
                HeaderCheckStateChanging(this, e);
            }
        }

        protected virtual void OnHeaderCheckStateChanged(EventArgs e)
        {
            if (HeaderCheckStateChanged != null)
            {
                HeaderCheckStateChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="C1TreeView.NodeEnabledChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="C1TreeViewEventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnNodeEnabledChanged(C1TreeViewEventArgs e)
        {
            if (NodeEnabledChanged != null)
            {
                NodeEnabledChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="CellBeginEdit"/> event.
        /// </summary>
        /// <param name="e">
        /// An <see cref="C1TreeViewNodeCellCancelEventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnCellBeginEdit(C1TreeViewNodeCellCancelEventArgs e)
        {
            if (this.CellBeginEdit != null)
            {
                this.CellBeginEdit(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="CellEndEdit"/> event.
        /// </summary>
        /// <param name="e">
        /// An <see cref="C1TreeViewNodeCellEventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnCellEndEdit(C1TreeViewNodeCellEventArgs e)
        {
            if (this.CellEndEdit != null)
            {
                this.CellEndEdit(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="ApplyNodeCellToolTipText"/> event.
        /// </summary>
        /// <param name="e">
        /// An <see cref="C1TreeViewToolTipTextEventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnApplyNodeCellToolTipText(C1TreeViewToolTipTextEventArgs e)
        {
            if (this.ApplyNodeCellToolTipText != null)
            {
                this.ApplyNodeCellToolTipText(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="ItemDrag"/> event.
        /// </summary>
        /// <param name="e">
        /// An <see cref="C1TreeViewItemDragEventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnItemDrag(C1TreeViewItemDragEventArgs e)
        {
            if (this.ItemDrag != null)
            {
                this.ItemDrag(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="ApplyNodeCellStyles"/> event.
        /// </summary>
        /// <param name="e">
        /// An <see cref="C1TreeViewNodeCellStylesEventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnApplyNodeCellStyles(C1TreeViewNodeCellStylesEventArgs e)
        {
            if (this.ApplyNodeCellStyles != null)
            {
                this.ApplyNodeCellStyles(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="ApplyNodeStyles"/> event.
        /// </summary>
        /// <param name="e">
        /// An <see cref="C1TreeViewNodeStylesEventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnApplyNodeStyles(C1TreeViewNodeStylesEventArgs e)
        {
            if (this.ApplyNodeStyles != null)
            {
                this.ApplyNodeStyles(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="StylesChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="EventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnStylesChanged(EventArgs e)
        {
            if (this.StylesChanged != null)
            {
                this.StylesChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="C1TreeView.Expanding"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="C1TreeViewCancelEventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnExpanding(C1TreeViewCancelEventArgs e)
        {
            if (this.Expanding != null)
            {
                this.Expanding(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="C1TreeView.Expanded"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="C1TreeViewEventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnExpanded(C1TreeViewEventArgs e)
        {
            if (this.Expanded != null)
            {
                this.Expanded(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="C1TreeView.Collapsing"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="C1TreeViewCancelEventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnCollapsing(C1TreeViewCancelEventArgs e)
        {
            if (this.Collapsing != null)
            {
                this.Collapsing(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="C1TreeView.Collapsed"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="C1TreeViewEventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnCollapsed(C1TreeViewEventArgs e)
        {
            if (this.Collapsed != null)
            {
                this.Collapsed(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="C1TreeView.CheckStateChanging"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="C1TreeViewCancelEventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnCheckStateChanging(C1TreeViewCancelEventArgs e)
        {
            if (this.CheckStateChanging != null)
            {
                this.CheckStateChanging(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="C1TreeView.CheckStateChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="C1TreeViewEventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnCheckStateChanged(C1TreeViewEventArgs e)
        {
            if (this.CheckStateChanged != null)
            {
                this.CheckStateChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="C1TreeView.SelectionChanging"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="C1TreeViewCancelEventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnSelectionChanging(C1TreeViewCancelEventArgs e)
        {
            if (this.SelectionChanging != null)
            {
                this.SelectionChanging(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="C1TreeView.SelectionChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="C1TreeViewEventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnSelectionChanged(C1TreeViewEventArgs e)
        {
            if (this.SelectionChanged != null)
            {
                this.SelectionChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="DataBindingComplete"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="EventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnDataBindingComplete(EventArgs e)
        {
		    // Raised after the model reports that binding has finished.
		    if(DataBindingComplete != null)
			{
                DataBindingComplete(this, e);
			}    
        }
        #endregion                 

        #region Hide inherited members

        // Overriden members that should be explicitly declared for hiding.
        // remark: the overrides should be explicitly declared for VSD
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColor
        {
            // These overrides change nothing at runtime; the attributes hide the members from the
            // property grid, IntelliSense and designer serialization.
            get { return base.ForeColor; }
            set { base.ForeColor = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Font Font
        {
            get { return base.Font; }
            set { base.Font = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [Bindable(BindableSupport.No)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        /// <summary>
        /// new rather than override, because only the attributes are changed and the value still
        /// comes from the base.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool UseWaitCursor
        {
            get { return base.UseWaitCursor; }
            set { base.UseWaitCursor = value; }
        }

        // overridden members that should be explicitly declared for hiding
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool CausesValidation
        {
            get { return base.CausesValidation; }
            set { base.CausesValidation = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Padding Margin
        {
            get { return base.Margin; }
            set { base.Margin = value; }
        }

        // shadow the events because these are not used
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler MouseCaptureChanged;

        // shadow the events because we don't use text
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler TextChanged;

        // shadow the events to hide stuff at vsd
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler FontChanged;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler ForeColorChanged;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler MarginChanged;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler CausesValidationChanged;

        #endregion

        #region ISupportInitialize implementation

        /// <summary>
        /// The designer's batch initialization is passed to the model with the current design-mode
        /// state. EndInit must follow.
        /// </summary>
        void ISupportInitialize.BeginInit()
        {
            this._treeModel.BeginInit(DesignMode);
        }

        void ISupportInitialize.EndInit()
        {
            this._treeModel.EndInit();
        }

        #endregion


        #region Accessibility
        /// <summary>
        /// Uses the same id scheme as OnGotFocus: the row index is shifted by one, and the column
        /// is -1 when no cell is focused.
        /// </summary>
        internal void AccessibilityNotifyClientsFocusedCell(AccessibleEvents accessibleEvents)
        {
            AccessibilityNotifyClients(
                accessibleEvents,
                TreePresenter.GetFocusedRowIndex() - 1,
                GetFocusedColumnIndex());
        }

        /// <summary>
        /// Accessibility clients get a tree-specific object instead of the default control one.
        /// </summary>
        protected override AccessibleObject
            CreateAccessibilityInstance()
        {
            return new TreeViewAccessibleObject(this);
        }

        /// <summary>
        /// An object id is treated as a child index of the control's accessible object, matching
        /// the shifted row index used when notifying clients.
        /// </summary>
        protected override AccessibleObject GetAccessibilityObjectById(int objectId)
        {
            return this.AccessibilityObject.GetChild(objectId);
        }
        #endregion

        /// <summary>
        /// A null theme resets the scroll bar style and sets BackColor to the system control
        /// colour. A non-null theme is wrapped in a proxy for lookups. The model's theme is set
        /// before its themed styles are reset, so the reset uses the new theme. Expressions are
        /// updated last.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            C1.Win.Themes.Shared.C1ThemeProxy theme = null;

            if (newTheme != null)
            {
                theme = new C1.Win.Themes.Shared.C1ThemeProxy(newTheme);
            }
            else if (this.ThemeScrollBars != null)
            {
                this.ThemeScrollBars.ResetScrollBarsStyle();
            }

            // The model keeps both the proxy and the raw theme object. The editors are themed from
            // the proxy only.
            _treeModel.SetTheme(theme, newTheme);
            _treePresenter.ApplyEditorsTheme(theme);

            _treeModel.ResetThemedStyles();

            if (theme != null)
            {
                // BackColor is taken from the theme only when this key exists; otherwise the
                // current BackColor is kept.
                string path = "C1TreeView\\BaseControlProperties\\BackColor";

                if (theme.HasValue(path))
                    this.BackColor = theme.GetColor(path);

                // Scroll bars are themed only when the base view provides ThemeScrollBars.
                if (this.ThemeScrollBars != null)
                    this.ThemeScrollBars.ApplyScrollBarsStyle(newTheme, "BaseThemeProperties\\ScrollBars");
            }
            else
                this.BackColor = System.Drawing.SystemColors.Control;

            _treeModel.Expressions.ThemeChanged(newTheme);
        }

        /// <summary>
        /// The placeholder text is initialised once per type and cannot be changed through the
        /// read-only ToStringPlaceHolder property.
        /// </summary>
        private static string s_toStringPlaceHolder = "[ToString]";
    }
}
