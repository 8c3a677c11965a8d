/*
 * Shows one tree node's value in one tree column as a one-row grid with three slots: an image
 * strip, a content presenter, and a hosted editor. The content presenter is picked from the
 * column's custom presenter or editor type. The constructor creates the three columns and the row,
 * and Initilize fills the slots in that same order. Later code finds slots by position: Count - 2
 * is the content slot and Columns.Last is the editor slot. SetValue and SetStyles push the node's
 * data into the presenter. BeginEdit hides the content slot and shows the editor. HideEditor
 * writes the edited value back to the node, restores the content slot and raises the model's
 * end-edit event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input;

namespace C1.Win.TreeView
{
    internal class NodeCellPresenter : GridPanel, IToolTipElement
    {
        private C1TreeNode _node;
        private C1TreeColumn _column;

        /// <summary>
        /// Replaced by UpdateContentPresenter; it must also implement ICellContentPresenter,
        /// because the ContentPresenter property casts it to that.
        /// </summary>
        private Element _contentPresenter;
        private C1TreeEditorHostElement _editor;
        private RowPanel _imageContent;

        /// <summary>
        /// Set in Initilize to the first of the three slots, which the constructor creates hidden
        /// with zero width.
        /// </summary>
        private GridColumn _imageColumn;

        public NodeCellPresenter(C1TreeNode node, C1TreeColumn column)
            : base()
        {
            HitTestable = true;
            Style = new Style();
            _node = node;
            _column = column;

            // The first column stays collapsed until UpdateImages gives it a width from the image
            // list.
            Columns.Add(new GridColumn());
            Columns[0].Width = 0;
            Columns[0].Visible = false;
            Columns.Add(new GridColumn());
            Columns.Add(new GridColumn());

            Rows.Add(new GridRow());
            Rows[0].Style = new Style(Rows[0]);

            // Initilize is virtual and runs inside this constructor, so an override executes
            // before any derived constructor body.
            Initilize();
        }

        public int ColumnIndex
        {
            // Looked up on every call, so it follows the column's current position in the model.
            get{return _node.TreeModel.Columns.IndexOf(_column);}
        }

        protected C1TreeNode Node
        {
            get { return _node; }
        }

        protected GridRow ContentRow
        {
            get { return this.Rows[0]; }
        }

        public NodePresenter Owner
        {
            get { return ((NodePresenter)base.Parent); }
        }

        public ICellContentPresenter ContentPresenter
        {
            get { return (ICellContentPresenter)_contentPresenter; }
        }

        public string ToolTipText
        {
            get
            {
                // Starts from the presenter's own text and lets the model's handler replace it; if
                // the handler cancels, the result is an empty string.
                string text = ContentPresenter.ToolTipText;
                C1TreeViewToolTipTextEventArgs e = new C1TreeViewToolTipTextEventArgs();
                e.Node = this.Node;
                e.ColumnIndex = this.ColumnIndex;
                e.ToolTipText = text;

                this.Node.TreeModel.OnApplyNodeCellToolTipText(e);

                if (e.Cancel)
                    text = string.Empty;
                else
                    text = e.ToolTipText;

                return text;
            }
        }

        public bool HasCustomContentPrestner
        {
            get { return this._column.CustomContentPresenter != null; }
        }

        #region event(OnCellContentPresenterChanged...)
        public void UpdateContentPresenter()
        {
            _contentPresenter = GetContentPresenter();
            // The content presenter sits in the second-to-last child of the content row, so the
            // new element replaces the old one in place. Value and styles are applied again
            // because the new instance has not received them.
            ContentRow[this.ContentRow.Children.Count - 2].Element = _contentPresenter;
            this.SetValue(this.Node.GetValue(this.ColumnIndex));
            this.SetStyles(this.Node.GetNodeCellStyles(this.ColumnIndex));
        }

        public void UpdateEditFormat()
        {
            // Applied only when an editor is attached and the column has a non-empty edit format;
            // otherwise the editor keeps its own format.
            if (_editor.Editor != null && !string.IsNullOrEmpty(_column.EditFormat))
                _editor.Editor.SetFormat(_column.EditFormat);
        }

        /// <summary>
        /// It is helper method to update Cell's Value and DisplayFormat.
        /// </summary>
        public void SetValue(object value)
        {
            // The display format is set before the value so that the value is formatted with it. A
            // DataMap replaces the raw value: a map {1: "Open"} shows "Open" for 1. A null value,
            // or one that is not a key in the map, is shown as-is.
            ContentPresenter.SetFormat(this._column.DisplayFormat);
            IDictionary map = this.Node.TreeModel.Columns[this.ColumnIndex].DataMap;
            if (map != null && value != null && map.Contains(value))
                ContentPresenter.SetValue(map[value]);
            else
                ContentPresenter.SetValue(value);
        }
        #endregion

        #region work with editor
        /// <summary>
        /// Sets Editor on control and begins edit mode by initializing it with cell's value.
        /// </summary>
        public void BeginEdit()
        {
            TreePresenter tp = (TreePresenter)this.GetParentOfType(typeof(TreePresenter));
            TreeModel model = tp.Model;
            // no editing if editor is not specified.
            if (_column.Editor != null || _column.GetDefaultEditor(this.GetCellEditorType()) != null)
            {
                // Checkbox cells toggle through the presenter's mouse handling and never enter
                // edit mode. A model that disallows editing, a disabled node or a read-only cell
                // also stop here.
                if (this.GetCellEditorType() == C1TreeViewEditorType.CheckBox ||
                    !model.AllowEditing || !this.Node.Enabled || this.Node.IsReadOnly(ColumnIndex))
                    return;

                var e = new C1TreeViewNodeCellCancelEventArgs();
                e.ColumnIndex = this.ColumnIndex;
                e.Node = this.Node;

                // The model's begin-edit handler can cancel the edit before any editor is
                // attached.
                model.OnCellBeginEdit(e);
                if (!e.Cancel)
                    ShowEditor();
            }
        }

        /// <summary>
        /// Ends edit mode and applyes current cell value back to cell.
        /// </summary>
        public void EndEdit(bool cancelEdit)
        {
            // The editor column is visible only between ShowEditor and HideEditor, so outside an
            // edit this does nothing.
            if (Columns.Last.Visible)
                HideEditor(cancelEdit);
        }
        #endregion

        #region WJT
        public void UpdateImages(ObservableCollection<int> images, ImageList imagesList, bool visible)
        {
            // When the strip is hidden, its image elements are kept and only the column collapses.
            if (!visible)
            {
                _imageColumn.Width = 0;
                _imageColumn.Visible = false;
                return;
            }
            
            // Compares the existing elements with the requested indices. With 3 elements and 1
            // index, delta is 2 and the last two elements are removed. With 1 element and 3
            // indices, delta is -2 and two elements are added below.
            int delta = this._imageContent.Children.Count - images.Count;
            if (delta > 0)
                for (int i = delta; i > 0; i--)
                    this._imageContent.Children.Remove(this._imageContent.Children.Last);

            // With no image list, all elements are dropped and the column is hidden, even if
            // indices exist.
            if (imagesList == null)
            {
                _imageColumn.Visible = false;
                this._imageContent.Children.Clear();
                return;
            }

            if (delta < 0)
                for (int i = delta; i < 0; i++)
                    this._imageContent.Children.Add(new ImageElement());

            for (int i = 0; i < this._imageContent.Children.Count; i++)
            {
                ImageElement ie = (ImageElement)_imageContent.Children[i];
                int imageIndex = images[i];

                System.Drawing.Image image = null;
                // An index at or beyond the list's count leaves image null, and the element keeps
                // its previous image. Image and size are assigned only when they differ from the
                // current ones.
                if (imagesList.Images.Count > imageIndex)
                    image = imagesList.Images[imageIndex];

                if (image != null && image.Equals(ie.Image) == false)
                    ie.Image = image;

                if (ie.Size.Equals(imagesList.ImageSize) == false)
                    ie.Size = imagesList.ImageSize;
            }

            // One image width per element plus 2 pixels: two 16-pixel images give 34. With an
            // image list but no indices the width is 2, so the column still shows.
            _imageColumn.Width = imagesList.ImageSize.Width * _imageContent.Children.Count + 2;
            _imageColumn.Visible = _imageColumn.Width > 0;
        }
        #endregion

        #region work with focus
        public virtual void SetFocus(bool needScroll = true)
        {
            // Focus goes to the content presenter, not to the cell panel itself.
            var element = (Element)ContentPresenter;

            if (needScroll)
                (HostControl as XView)?.ScrollIntoView(element);

            // Focus() will call OnLostFocus and all hot elements will be 
            // unhot if element is not a child for the root parent.
            var hot = IsHot;
            element.Focus();
            element.IsHot = hot;

            var tv = HostControl as C1TreeView;
            // Accessibility clients are notified only when the host is a C1TreeView.
            tv?.AccessibilityNotifyClientsFocusedCell(AccessibleEvents.Focus);
        }
        #endregion

        protected virtual void Initilize()
        {
            // With the constructor's three columns, Count - 3 is column 0.
            _imageColumn = Columns[Columns.Count - 3];

            this._imageContent = new RowPanel();
            this._imageContent.Style = new Style();
            this._imageContent.Style.VerticalAlignment = Alignment.Center;
            this._imageContent.Style.Padding = new Thickness(1, 1, 1, 1);

            // Children are added in column order: image strip, content, editor. The position-based
            // lookups elsewhere depend on this order.
            this.ContentRow.Children.Add(this._imageContent);

            _contentPresenter = GetContentPresenter();
            this.ContentRow.Children.Add(_contentPresenter);

            this._editor = new C1TreeEditorHostElement();
            this.ContentRow.Children.Add(_editor);

            // The editor slot stays hidden until ShowEditor.
            Columns.Last.Visible = false;
        }

        public virtual void SetStyles(TreeNodeCellStyles styles)
        {
            // Only a font change marks the presenter and the cell dirty, since it can change their
            // measured size. Colors reach the presenter through SetStyle with no relayout.
            if (Style.Font != styles.Font)
            {
                Style.Font = styles.Font;
                _contentPresenter.SetDirty(true);
                SetDirty(true);
            }

            ContentPresenter.SetStyle(styles);
        }

        public override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            ((Element)ContentPresenter).OnMouseEnter(e);
            // The owning row is invalidated because its UpdateStyle picks hot colors from the
            // row's IsHot.
            GetParentOfType(typeof(NodePresenter)).Invalidate();
        }

        public override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            ((Element)ContentPresenter).OnMouseLeave(e);
            GetParentOfType(typeof(NodePresenter)).Invalidate();
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Mouse-down goes to the presenter only for checkbox cells that have no custom editor
            // and whose node is still in the model. Enter, leave, up and move are forwarded for
            // every cell.
            if (this.Node != null &&
                this.Node.IsInTreeModel &&
                this._column.Editor == null &&
                this.GetCellEditorType() == C1TreeViewEditorType.CheckBox)
                ((Element)ContentPresenter).OnMouseDown(e);
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            ((Element)ContentPresenter).OnMouseUp(e);
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            ((Element)ContentPresenter).OnMouseMove(e);
        }

        public override bool IsInputKey(Keys keyData)
        {
            // The cast keeps the low 16 bits, which drops the modifier flags; only letter and
            // digit key codes count as input keys.
            return char.IsLetterOrDigit((char)keyData);
        }

        private C1TreeViewEditorType GetCellEditorType()
        {
            // Typed editors follow the cell's data type: bool gives a checkbox, DateTime a date
            // picker. Any other type falls back to the column's EditorType.
            if (this._column.IsTypedEditor)
            {
                Type type = Node.GetDataType(ColumnIndex);
                if (type == typeof(bool))
                    return C1TreeViewEditorType.CheckBox;
                else if (type == typeof(DateTime))
                    return C1TreeViewEditorType.DatePicker;
            }
            return _column.EditorType;
        }

        private Element GetContentPresenter()
        {
            if (this.HasCustomContentPrestner)
            {
                // Each cell gets its own instance of the custom presenter's runtime type through
                // its parameterless constructor; the column's instance only supplies the type.
                Element contentPresenter = (Element) Activator.CreateInstance(
                    this._column.CustomContentPresenter.GetType());
                ((CustomContentPresenter)contentPresenter).Node = this.Node;
                return contentPresenter;
            }

            switch (GetCellEditorType())
            {
                // Date picker, numeric and combo box cells all display through a
                // ComboBoxPresenterElement; only the hosted editor differs.
                case C1TreeViewEditorType.DatePicker:
                    return new ComboBoxPresenterElement(){Node = this.Node};
                case C1TreeViewEditorType.NumericEdit:
                    return new ComboBoxPresenterElement(){Node = this.Node};
                case C1TreeViewEditorType.ComboBox:
                    return new ComboBoxPresenterElement(){Node = this.Node};
                case C1TreeViewEditorType.CheckBox:
                    return new CheckBoxPresenterElement() {Node = this.Node};
                default:
                    return new TextPresenterElement(){Node = this.Node};
            }
        }

        private void ShowEditor()
        {
            // hide content column while the editor is shown.
            Columns[Columns.Count - 2].Visible = false;

            // A custom column editor is themed and hosted directly. A control that does not
            // implement IInputEditor is wrapped in BaseC1TreeEditor.
            if (_column.Editor != null)
            {
                _column.ApplyThemeToCustomEditor();
                _editor.Control = _column.Editor;
                _editor.Control.Visible = true;
                if (_column.Editor is IInputEditor)
                    _editor.Editor = (IInputEditor)_column.Editor;
                else
                    _editor.Editor = new BaseC1TreeEditor(_column.Editor);
            }
            else
            {
                // The default editor serves as both the hosted control and the input editor, so it
                // must derive from Control.
                IInputEditor baseEditor = _column.GetDefaultEditor(GetCellEditorType());
                _editor.Control = (Control)baseEditor;
                _editor.Editor = baseEditor;
            }

            // The editor starts from the node's stored value, not the mapped display value, plus
            // the attributes from GetEditorAttrs.
            _editor.Editor.Initialize(Node.GetValue(ColumnIndex), this.GetEditorAttrs(_editor.Editor));
            UpdateEditFormat();

            // Paired with the unsubscribe in HideEditor, so each edit session has one handler.
            _editor.FinishedEdit += Editor_FinishedEdit;
            // Sized to the content presenter's current size so the editor covers the same area.
            _editor.SetSize(((Element)ContentPresenter).Size);

            Columns.Last.Visible = true;
            // While IsEditing is set, NodePresenter keeps the selected row in its focused-selected
            // colors even though focus is in the editor.
            Owner.TreePresenter.IsEditing = true;
        }

        private void Editor_FinishedEdit(object sender, EventArgs e)
        {
            HideEditor(false);
        }

        private void HideEditor(bool cancelEdit)
        {
            // The editing flag is cleared and the handler detached before the value is read.
            Owner.TreePresenter.IsEditing = false;
            _editor.FinishedEdit -= Editor_FinishedEdit;

            if (!cancelEdit)
            {
                // The value goes to the node first and is then displayed through SetValue, so the
                // DataMap and display format apply to it.
                object value = _editor.Editor.GetValue();
                Node.SetValue(value, ColumnIndex);

                SetValue(value);
            }

            // The control is detached whether or not the edit was cancelled.
            _editor.Control = null;

            Columns[Columns.Count - 2].Visible = true;
            Columns.Last.Visible = false;

            // Focus returns to the content presenter and scrolls it into view.
            SetFocus(true);

            TreeModel model = ((TreePresenter)this.GetParentOfType(typeof(TreePresenter))).Model;
            var e = new C1TreeViewNodeCellEventArgs();
            e.ColumnIndex = this.ColumnIndex;
            e.Node = this.Node;
            // Raised for cancelled edits as well as committed ones.
            model.OnCellEndEdit(e);
        }

        private IDictionary GetEditorAttrs(IInputEditor editor)
        {
            Dictionary<string, object> attrs = new Dictionary<string, object>();
            TreeNodeCellStyles styles = _node.GetNodeCellStyles(this.ColumnIndex);

            // Colors are given full alpha. TranslateValue reports whether the column has a
            // DataMap, and EmptyAsNull is always true.
            attrs.Add("BackColor", System.Drawing.Color.FromArgb(0xFF, styles.Editor.BackColor));
            attrs.Add("ForeColor", System.Drawing.Color.FromArgb(0xFF, styles.Editor.ForeColor));
            attrs.Add("Font", styles.Font);
            attrs.Add("ContentAlignment", styles.ContentAlign);
            attrs.Add("TranslateValue", _node.ParentCollection.TreeModel.Columns[this.ColumnIndex].DataMap != null);
            attrs.Add("DataType", _node.GetDataType(this.ColumnIndex));
            attrs.Add("WordWrap", styles.WordWrap);
            attrs.Add("ReadOnly", _node.IsReadOnly(this.ColumnIndex));
            attrs.Add("EmptyAsNull", true);

            return attrs;
        }
    }
}
