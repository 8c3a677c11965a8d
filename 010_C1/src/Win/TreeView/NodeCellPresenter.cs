/*
 * Renders one cell of a tree node row as a one-row grid with three slots: an image strip, a
 * content presenter chosen from the column's custom presenter or editor type, and an editor host
 * that stays hidden until editing starts. Values reach the cell through SetValue, which applies
 * the column's display format and data map, and styles arrive through SetStyles;
 * UpdateContentPresenter rebuilds the presenter and reapplies both. BeginEdit checks the column,
 * model and node, raises the model's begin-edit event and swaps the content slot for the editor.
 * HideEditor runs through EndEdit or the editor's FinishedEdit event, writes the value back unless
 * cancelled, restores the slots and raises the end-edit event. Mouse events and focus go on to the
 * content presenter, and the tooltip passes through the model's tooltip event.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using System.Windows.Forms;

namespace C1.Win.TreeView
{
    /// <summary>
    /// Owner casts Parent to NodePresenter, so this cell must be a child of a NodePresenter;
    /// ColumnIndex is looked up in the tree model rather than stored.
    /// </summary>
    internal class NodeCellPresenter:GridPanel, IToolTipElement
    {
        C1TreeNode _node;
        C1TreeColumn _column;

        /// <summary>
        /// Sits in the middle slot of ContentRow and is replaced in place by
        /// UpdateContentPresenter.
        /// </summary>
        Element _contentPresenter;       
        /// <summary>
        /// Added to the last slot; its Control and Editor are filled by ShowEditor, and HideEditor
        /// clears Control again.
        /// </summary>
        C1TreeEditorHostElement _editor;
        RowPanel _imageContent;
        GridColumn _imageColumn;
        /// <summary>
        /// Column 0 starts hidden with width 0; Initilize picks it as the image column and
        /// UpdateImages shows it. The other two columns hold the content and the editor, and the
        /// single row gets its own style before Initilize fills it.
        /// </summary>
        public NodeCellPresenter(C1TreeNode node, C1TreeColumn column)
        {
            HitTestable = true;
            Style = new Style();
            _node = node;
            _column = column;
            Columns.Add(new GridColumn());
            Columns[0].Width = 0;
            Columns[0].Visible = false;
            Columns.Add(new GridColumn());
            Columns.Add(new GridColumn());
            Rows.Add(new GridRow());
            Rows[0].Style = new Style(Rows[0]);
            Initilize();
        }
        /// <summary>
        /// Recomputed by IndexOf on every access, so it follows the column's current position in
        /// the model; tooltip, value and edit calls all repeat this lookup.
        /// </summary>
        public int ColumnIndex
        {
            get
            {
                return _node.TreeModel.Columns.IndexOf(_column);
            }
        }

        protected C1TreeNode Node
        {
            get
            {
                return _node;
            }
        }

        protected GridRow ContentRow
        {
            get
            {
                return Rows[0];
            }
        }
        public NodePresenter Owner
        {
            get
            {
                return (NodePresenter)Parent;
            }
        }
        public ICellContentPresenter ContentPresenter
        {
            get
            {
                return (ICellContentPresenter)_contentPresenter;
            }
        }
        #region IToolTipElement Members

        /// <summary>
        /// Starts from the presenter's text and lets OnApplyNodeCellToolTipText handlers replace
        /// it; a cancelled event yields an empty string rather than the presenter's text.
        /// </summary>
        public string ToolTipText
        {
            get
            {
                string toolTipText = ContentPresenter.ToolTipText;
                C1TreeViewToolTipTextEventArgs toolTipTextEvt = new C1TreeViewToolTipTextEventArgs();
                toolTipTextEvt.Node = Node;
                toolTipTextEvt.ColumnIndex = ColumnIndex;
                toolTipTextEvt.ToolTipText = toolTipText;
                Node.TreeModel.OnApplyNodeCellToolTipText(toolTipTextEvt);
                if (toolTipTextEvt.Cancel)
                {
                    toolTipText = string.Empty;
                }
                else
                {
                    toolTipText = toolTipTextEvt.ToolTipText;
                }
                return toolTipText;
            }
        }

        #endregion

        public bool HasCustomContentPrestner
        {
            get
            {
                return _column.CustomContentPresenter != null;
            }
        }

        /// <summary>
        /// Children.Count - 2 is the content slot between the image panel and the editor host added
        /// by Initilize; the node's value and styles are then pushed into the new presenter.
        /// </summary>
        public void UpdateContentPresenter()
        {
            _contentPresenter = GetContentPresenter();
            ContentRow[ContentRow.Children.Count - 2].Element = _contentPresenter;            
            SetValue(Node.GetValue(ColumnIndex));
            SetStyles(Node.GetNodeCellStyles(ColumnIndex));            
        }

        /// <summary>
        /// Does nothing when no editor is attached or the column has no EditFormat; ShowEditor
        /// calls it right after initializing the editor.
        /// </summary>
        public void UpdateEditFormat()
        {
            if (_editor.Editor != null)
            {
                if (!string.IsNullOrEmpty(_column.EditFormat))
                {
                    _editor.Editor.C1EditorSetFormat(_column.EditFormat);
                }
            }
        }

        /// <summary>
        /// The display format is applied first, then the value. When the column has a data map
        /// containing the value, the mapped entry is shown instead: with a map {1: "Open"},
        /// SetValue(1) displays "Open", while a value missing from the map is shown unchanged.
        /// </summary>
        public void SetValue(object value)
        {            
            ContentPresenter.SetFormat(_column.DisplayFormat);
            IDictionary dataMap = Node.TreeModel.Columns[ColumnIndex].DataMap;
            if (dataMap != null)
            {
                if (dataMap.Contains(value))
                {
                    ContentPresenter.SetValue(dataMap[value]);
                    return;
                }
            }

            ContentPresenter.SetValue(value);
        }
        /// <summary>
        /// Opens an editor only when the column has a custom or default editor for the cell's
        /// editor type, that type is not CheckBox (check-box cells get mouse-down forwarded to
        /// their presenter instead), the model allows editing, the node is enabled and the cell is
        /// not read-only; OnCellBeginEdit handlers can still cancel.
        /// </summary>
        public void BeginEdit()
        {
            TreeModel model = ((TreePresenter)GetParentOfType(typeof(TreePresenter))).Model;
            if (_column.Editor != null || _column.GetDefaultEditor(GetCellEditorType()) != null)
            {
                if (GetCellEditorType() != C1TreeViewEditorType.CheckBox)
                {
                    if (model.AllowEditing && Node.Enabled && !Node.IsReadOnly(ColumnIndex))
                    {
                        C1TreeViewNodeCellCancelEventArgs e = new C1TreeViewNodeCellCancelEventArgs();
                        e.ColumnIndex = ColumnIndex;
                        e.Node = Node;
                        model.OnCellBeginEdit(e);
                        if (!e.Cancel)
                        {
                            ShowEditor();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The editor column is visible only between ShowEditor and HideEditor, so calling this
        /// while not editing does nothing.
        /// </summary>
        public void EndEdit(bool cancelEdit)
        {
            if (Columns.Last.Visible)
            {
                HideEditor(cancelEdit);
            }
        }

        /// <summary>
        /// Resizes the image strip to one ImageElement per entry in images, trimming from the end
        /// or appending. Each entry is an index into imagesList, and an index at or beyond the
        /// list's count leaves that element's current image in place. The width is image width
        /// times count plus 2: two 16-pixel images give 16*2+2 = 34.
        /// </summary>
        public void UpdateImages(System.Collections.ObjectModel.ObservableCollection<int> images , ImageList imagesList, bool visible)
        {
            if (!visible)
            {
                _imageColumn.Width = 0;
                _imageColumn.Visible = false;
                return;
            }

            // A positive gap is the number of elements to drop and a negative gap the number to
            // add; trimming runs before the null-list check, which then clears everything anyway.
            int countGap = _imageContent.Children.Count - images.Count;
            if (countGap > 0)
            {
                for (int i = countGap; i > 0; i--)
                {
                    _imageContent.Children.Remove(_imageContent.Children.Last);
                }
            }
            if (imagesList == null)
            {
                _imageColumn.Visible = false;
                _imageContent.Children.Clear();
                return;
            }

            if (countGap < 0)
            {
                for (int i = countGap; i < 0; i++)
                {
                    _imageContent.Children.Add(new ImageElement());
                }
            }
            // Image and size are assigned only when they differ from the element's current ones.
            for (int i = 0; i < _imageContent.Children.Count; i++)
            {
                ImageElement image = (ImageElement)_imageContent.Children[i];
                int index = images[i];
                Image img = null;
                if (imagesList.Images.Count > index)
                {
                    img = imagesList.Images[index];
                }
                    
                if (img != null)
                {
                    if (!img.Equals(image.Image))
                    {
                        image.Image = img;
                    }
                }
                if (!image.Size.Equals(imagesList.ImageSize))
                {
                    image.Size = imagesList.ImageSize;
                }
            }
            
            _imageColumn.Width = imagesList.ImageSize.Width * _imageContent.Children.Count + 2;
            _imageColumn.Visible = _imageColumn.Width > 0 ? true : false;
        }

        /// <summary>
        /// Scrolls the content into view when asked, then focuses it. IsHot is read before Focus
        /// and written after it, so the content takes this cell's hot state. When hosted in a
        /// C1TreeView, accessibility clients are told which cell has focus.
        /// </summary>
        public virtual void SetFocus(bool needScroll = true)
        {
            Element contentElement = (Element)ContentPresenter;
            if (needScroll)
                ((FlexGridScrollPanel)HostControl)?.ScrollIntoView(contentElement);         
            bool isHot = IsHot;
            contentElement.Focus();
            contentElement.IsHot = isHot;
            C1TreeView tree = HostControl as C1TreeView;
            if (tree != null)
                tree.AccessibilityNotifyClientsFocusedCell(AccessibleEvents.Focus);
        }
        /// <summary>
        /// Builds the ContentRow slots in column order: the image panel (vertically centered,
        /// 1-pixel padding) over the image column, then the content presenter, then the editor
        /// host, whose column starts hidden. The other members count indices from the end (Count -
        /// 3, Count - 2, Last), so these three must stay last and in this order.
        /// </summary>
        protected virtual void Initilize()
        {
            _imageColumn = Columns[Columns.Count - 3];
            _imageContent = new RowPanel();
            _imageContent.Style = new Style();
            _imageContent.Style.VerticalAlignment = Alignment.Center;
            _imageContent.Style.Padding = new Thickness(1, 1, 1, 1);
            ContentRow.Children.Add(_imageContent);
            _contentPresenter = GetContentPresenter();
            ContentRow.Children.Add(_contentPresenter);
            _editor = new C1TreeEditorHostElement();            
            ContentRow.Children.Add(_editor);
            Columns.Last.Visible = false;            
        }
        /// <summary>
        /// A font change marks both the content presenter and the cell dirty, while the presenter's
        /// SetStyle runs on every call.
        /// </summary>
        public virtual void SetStyles(TreeNodeCellStyles styles)
        {
            if (Style.Font != styles.Font)
            {
                Style.Font = styles.Font;
                _contentPresenter.SetDirty(true);
                SetDirty(true);
            }
            ContentPresenter.SetStyle(styles);
        }
        /// <summary>
        /// Invalidating the owning row makes it repaint with the hot-state styles chosen in
        /// NodePresenter.UpdateStyle.
        /// </summary>
        public override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            ((Element)ContentPresenter).OnMouseEnter(e);
            GetParentOfType(typeof(NodePresenter)).Invalidate();
        }
        public override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            ((Element)ContentPresenter).OnMouseLeave(e);
            GetParentOfType(typeof(NodePresenter)).Invalidate();
        }
        /// <summary>
        /// Mouse-down reaches the content presenter only when the node is still in the tree model
        /// and the cell is a check box without a custom editor; mouse-up and mouse-move are always
        /// forwarded.
        /// </summary>
        public override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (Node != null)
            {
                if (Node.IsInTreeModel)
                {
                    if (_column.Editor == null
                        && GetCellEditorType() == C1TreeViewEditorType.CheckBox)
                    {
                        ((Element)ContentPresenter).OnMouseDown(e);
                    }
                }
            }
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

        /// <summary>
        /// Casts the key code to a char, so Keys.A (65) becomes 'A' and counts as an input key,
        /// letting typed letters and digits reach the cell.
        /// </summary>
        public override bool IsInputKey(Keys keyData)
        {
            return char.IsLetterOrDigit((char)keyData);
        }

        /// <summary>
        /// With a typed editor, bool, DateTime and Color data select CheckBox, DatePicker and
        /// ColorPicker; any other data type, or an untyped column, falls back to the column's
        /// EditorType.
        /// </summary>
        C1TreeViewEditorType GetCellEditorType()
        {
            if (_column.IsTypedEditor)
            {
                Type type = Node.GetDataType(ColumnIndex);
                if (type == typeof(bool))
                {
                    return C1TreeViewEditorType.CheckBox;
                }
                if (type == typeof(DateTime))
                {
                    return C1TreeViewEditorType.DatePicker;
                }
                if (type == typeof(System.Drawing.Color))
                {
                    return C1TreeViewEditorType.ColorPicker;
                }
            }

            return _column.EditorType;
        }

        /// <summary>
        /// A custom presenter is never shared: a new instance of its runtime type is created
        /// through Activator, so that type needs a parameterless constructor, and it is given this
        /// node. DatePicker, NumericEdit and ComboBox all use the combo-box presenter, and any
        /// other type gets a text presenter.
        /// </summary>
        Element GetContentPresenter()
        {
            if (HasCustomContentPrestner)
            {                    
                Element element=(Element)Activator.CreateInstance(_column.CustomContentPresenter.GetType());
                ((CustomContentPresenter)element).Node = Node;
                return element;
            }
            switch (GetCellEditorType())
            {
                case C1TreeViewEditorType.DatePicker:                        
                    return new ComboBoxPresenterElement() { Node = Node };
                case C1TreeViewEditorType.NumericEdit:
                    return new ComboBoxPresenterElement() { Node = Node };
                case C1TreeViewEditorType.ColorPicker:
                    return new ColorPickerPresenterElement() { Node = Node };
                case C1TreeViewEditorType.ComboBox:
                    return new ComboBoxPresenterElement() { Node = Node };
                case C1TreeViewEditorType.CheckBox:
                    return new CheckBoxPresenterElement() { Node = Node };
                default:
                    return new TextPresenterElement() { Node = Node };

            }
        }

        /// <summary>
        /// Hides the content column and fills the editor host, either with the column's own
        /// control, wrapped in BaseC1TreeEditor when it does not implement IC1TreeEditor, or with
        /// the default editor for the cell type, which is cast to Control. The editor is then
        /// initialized with the node value and GetEditorAttrs, formatted, sized to the content
        /// presenter and shown. IsEditing is set so that UpdateStyle keeps the selected look while
        /// the control has lost focus.
        /// </summary>
        void ShowEditor()
        {
            Columns[Columns.Count - 2].Visible = false;
            if (_column.Editor != null)
            {
                _column.ApplyThemeToCustomEditor();
                _editor.Control = _column.Editor;
                _editor.Control.Visible = true;
                if (_column.Editor is IC1TreeEditor)
                {
                    _editor.Editor = (IC1TreeEditor)_column.Editor;
                }
                else
                {
                    _editor.Editor = new BaseC1TreeEditor(_column.Editor);
                }
            }
            else
            {
                IC1TreeEditor editor = _column.GetDefaultEditor(GetCellEditorType());                
                _editor.Control = (Control)editor;        
                _editor.Editor = editor;
            }
            _editor.Editor.C1EditorInitialize(Node.GetValue(ColumnIndex), GetEditorAttrs(_editor.Editor));
            UpdateEditFormat();
            // HideEditor removes this handler first, so a finished editor does not reach this cell
            // again in a later session.
            _editor.FinishedEdit += Editor_FinishedEdit;
            _editor.SetSize(((Element)ContentPresenter).Size);
            Columns.Last.Visible = true;
            Owner.TreePresenter.IsEditing = true;
        }

        private void Editor_FinishedEdit(object sender, EventArgs e)
        {
            HideEditor(false);
        }

        /// <summary>
        /// Clears IsEditing and unsubscribes before anything else. Unless cancelled, the editor
        /// value is written to the node and redisplayed through SetValue, so the data map applies.
        /// The slots are then swapped back, focus returns to the cell with scrolling, and
        /// OnCellEndEdit is raised whether or not the edit was cancelled.
        /// </summary>
        void HideEditor(bool cancelEdit)
        {
            Owner.TreePresenter.IsEditing = false;
            _editor.FinishedEdit -= Editor_FinishedEdit;
            if (!cancelEdit)
            {
                object editValue = _editor.Editor.C1EditorGetValue();
                Node.SetValue(editValue, ColumnIndex);
                SetValue(editValue);
            }

            _editor.Control = null;
            Columns[Columns.Count - 2].Visible = true;
            Columns.Last.Visible = false;
            SetFocus(true);
            TreeModel model = ((TreePresenter)GetParentOfType(typeof(TreePresenter))).Model;
            C1TreeViewNodeCellEventArgs e2 = new C1TreeViewNodeCellEventArgs();
            e2.ColumnIndex = ColumnIndex;
            e2.Node = Node;
            model.OnCellEndEdit(e2);

        }

        /// <summary>
        /// Builds the attribute set passed to C1EditorInitialize. Colors are forced opaque with
        /// alpha 255, TranslateValue is true when the column has a data map, and EmptyAsNull is
        /// always true. A color-picker editor gets DataType Color only for Color data and object
        /// otherwise, while other editors get the node's data type unchanged.
        /// </summary>
        IDictionary GetEditorAttrs(IC1TreeEditor editor)
        {
            IDictionary attrs = new System.Collections.Generic.Dictionary<string, object>();
            TreeNodeCellStyles styles = _node.GetNodeCellStyles(ColumnIndex);
            attrs.Add("BackColor", Color.FromArgb(255, styles.Editor.BackColor));
            attrs.Add("ForeColor", Color.FromArgb(255, styles.Editor.ForeColor));
            attrs.Add("Font", styles.Font);
            attrs.Add("ContentAlignment", styles.ContentAlign);
            attrs.Add("TranslateValue", _node.ParentCollection.TreeModel.Columns[ColumnIndex].DataMap != null);
            if (editor is ColorPickerTreeEditor)
            {
                Type dataType = _node.GetDataType(ColumnIndex);
                if (dataType == typeof(Color))
                {
                    attrs.Add("DataType", typeof(Color));
                }
                else
                {
                    attrs.Add("DataType", typeof(object));
                }
            }
            else
            {
                attrs.Add("DataType", _node.GetDataType(ColumnIndex));
            }
            
            attrs.Add("WordWrap", styles.WordWrap);
            attrs.Add("ReadOnly", _node.IsReadOnly(ColumnIndex));
            attrs.Add("EmptyAsNull", true);
            return attrs;
        }
    }
}
