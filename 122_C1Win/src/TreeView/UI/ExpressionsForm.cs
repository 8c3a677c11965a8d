/*
 * Dialog that lets the user edit a list of per-level expressions for a tree model. It shows each
 * editable expression as a row in its own C1TreeView, bound to a DataTable rebuilt from an
 * ExpressionInfo. Each row carries its original level index, its text, the model and the target
 * column; a custom cell presenter in the expression column opens the model's expression editor and
 * writes the result back into the row. The Add and Remove buttons append or drop the last row, and
 * CheckEnabledInterface re-evaluates which buttons and columns are available after each change.
 * Reading Expressions merges the edited rows back into the original array, keeping non-editable
 * entries in place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;
using C1.Reflection;
using C1.Win.TreeView;
using C1.Win.TreeView.Design;
using C1.Win.TreeView.Localization;

namespace C1.Win.TreeView.UI
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    partial class ExpressionsForm : Form, C1.Win.Themes.Shared.IC1ThemeControl
    {
        #region ** fields
        /// <summary>
        /// Positions of the four values in every row: level, expression text, model and column. The
        /// same positions are used for the DataTable columns built in Populate and for the tree
        /// columns, so the order must stay in step in both places.
        /// </summary>
        internal static int s_lvlIdx = 0;
        internal static int s_expressionIdx = 1;
        internal static int s_data = 2;
        internal static int s_column = 3;

        /// <summary>
        /// Rebuilt on every Populate and bound as the tree's data source. The Add and Remove
        /// handlers edit its rows and then read c1TreeView1.Nodes, relying on the bound tree
        /// reflecting those rows.
        /// </summary>
        private DataTable _data;
        private ExpressionInfo _expressionInfo;
        private TreeModel _model;
        #endregion end of ** fields

        #region ** constructor
        /// <summary>
        /// Wraps the raw expression array in an ExpressionInfo and edits it against the tree's
        /// model.
        /// </summary>
        public ExpressionsForm(C1TreeView treeView, string[] expressions) : this(treeView.TreeModel, new ExpressionInfo(expressions))
        { }

        /// <summary>
        /// Leaves _expressionInfo null, so ExpressionInfo must be assigned before the form is used.
        /// Assigning it populates the grid; until then Expressions throws.
        /// </summary>
        internal ExpressionsForm(TreeModel model)
        {
            InitializeComponent();

            C1.Win.Localization.StringsManager.LocalizeControl(
                typeof(C1.Win.TreeView.Localization.DesignStrings), this, "Forms.ExpressionEditorForm");

            Font = new Font("Segoe UI", 9f);

            _model = model;
            // Only the expression column gets the presenter, so every expression cell shows its
            // text next to an edit button.
            c1TreeView1.Columns[ExpressionsForm.s_expressionIdx].CustomContentPresenter = new ExpressionPresenter();
        }

        internal ExpressionsForm(TreeModel model, ExpressionInfo info) : this(model)
        {
            _expressionInfo = info;
            Populate();
            CheckEnabledInterface();
        }

        #endregion end of ** constructor

        #region ** Popup
        /// <summary>
        /// Cell presenter laid out as a stretched row panel holding a text element followed by a
        /// small edit button. All its data is read from the node it currently presents, not from
        /// fields of the form.
        /// </summary>
        private class ExpressionPresenter : CustomContentPresenter, IDisposable
        {
            #region *** fields
            AssemblyLoader _loader;
            string _displayFormat;
            RowPanel _panel;
            TextElement _text;
            ButtonElement _btn;
            #endregion end of ** fields

            #region *** constructor
            public ExpressionPresenter()
            {
                _loader = new AssemblyLoader("C1.Win.ExpressionEditor", Assembly.GetExecutingAssembly());
                // The edit button's image is read from the form's resource set under
                // "btnEdit.Image".
                System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ExpressionsForm));
                _btn = new ButtonElement();
                _btn.Width = 20;
                _btn.Height = 20;
                _btn.Style = new Framework.Style();
                _btn.Style.Margins = new Thickness(2);
                _btn.Image = ((System.Drawing.Image)(resources.GetObject("btnEdit.Image")));
                _btn.Click += new EventHandler(_btn_Click);
                _text = new TextElement();
                _panel = new RowPanel();
                _panel.Style = new Framework.Style();
                _panel.Style.HorizontalAlignment = Alignment.Stretch;
                _panel.Children.Add(_text);
                _panel.Children.Add(_btn);
                Child = _panel;
            }
            #endregion end of ** constructor

            #region *** private functions
            private TreeModel TreeModel
            {
                get
                {
                    // The model is taken from the hidden Data value of the presented node; the
                    // cast throws if that cell does not hold a TreeModel.
                    return (TreeModel)Node.GetValue(ExpressionsForm.s_data);
                }
            }
            private object DataSource
            {
                get { return TreeModel.BindingInfo.DataSource; }
            }
            private C1TreeColumn Column
            {
                get
                {
                    return Node.GetValue(ExpressionsForm.s_column) as C1TreeColumn;
                }
            }
            private string[] DataMembers
            {
                get { return TreeModel.BindingInfo.DataMember.Split('\\'); }
            }
            /// <summary>
            /// Clamps an index past the end to the last element. For example, index 5 on a
            /// two-element array returns element 1. An empty array, or a negative index, yields
            /// null.
            /// </summary>
            private string GetStringFromArray(string[] array, int index)
            {
                var idx = array.Length <= index ? array.Length - 1 : index;
                if (idx >= 0)
                {
                    return array[idx];
                }
                return null;
            }
            private string GetDataMember(int index)
            {
                return GetStringFromArray(DataMembers, index);
            }
            #endregion end of ** private functions

            #region *** internal functions
            private void _btn_Click(object sender, EventArgs e)
            {
                OpenExpressionEditorForm();
            }

            private void OpenExpressionEditorForm()
            {
                // The level is cast straight to int, so the row must always hold a level, which
                // Populate and the Add handler both ensure.
                var nodeLevel = (int)Node.GetValue(ExpressionsForm.s_lvlIdx);
                var key = Node.GetValue(ExpressionsForm.s_expressionIdx) as string;
                // Passes the target column's name, or an empty string when no column is set,
                // together with the current text and level. Whatever string comes back replaces
                // the cell value.
                string exp = TreeModel.Expressions.OpenCustomForm(Column == null ? "" : Column.Name, key, nodeLevel);
                Node.SetValue(exp, ExpressionsForm.s_expressionIdx);
            }
            #endregion end of ** internal functions

            #region *** overrides
            public override string ToolTipText
            {
                get
                {
                    return "";
                }
            }

            public override void SetFormat(string format)
            {
                _displayFormat = format;
            }

            public override void SetStyle(TreeNodeCellStyles styles)
            {
            }

            /// <summary>
            /// The value must not be null; a DBNull cell renders as empty text.
            /// </summary>
            public override void SetValue(object value)
            {
                _text.Text = value.ToString();
            }
            #endregion end of ** overrides

            #region *** IDisposable implementation
            protected virtual void Dispose(bool disposing)
            {
                if (disposing)
                {
                    // Detaches the click handler that the constructor attached, so the button no
                    // longer calls back into this presenter.
                    _btn.Click -= new EventHandler(_btn_Click);
                }
            }
            public void Dispose()
            {
                this.Dispose(true);
            }
            #endregion
        }
        #endregion

        #region ** public functions
        /// <summary>
        /// Walks the original expressions and the nodes side by side, by level. For example, with
        /// originals [a, b, c] and nodes at levels 1 and 2 holding b' and c', level 0 has no node
        /// and keeps a, and levels 1 and 2 take the node text, giving [a, b', c']. This relies on
        /// the node levels ascending, which the Add handler preserves.
        /// </summary>
        public string[] Expressions
        {
            get 
            {
                var res = new List<string>();
                int exprIdx = 0, nodeIdx = 0;
                var nodes = c1TreeView1.Nodes;

                if (ExpressionInfo.Expressions != null)
                {
                    while (exprIdx < ExpressionInfo.Expressions.Length && nodeIdx < nodes.Count)
                    {
                        var node = nodes[nodeIdx];
                        if((int)node[s_lvlIdx] == exprIdx)
                        {
                            res.Add((string)node[s_expressionIdx]);
                            nodeIdx++;
                        }
                        else
                        {
                            res.Add(ExpressionInfo.Expressions[exprIdx]);
                        }
                        exprIdx++;
                    }
                    // Once the nodes run out, the remaining originals are kept only if they are
                    // not editable. An editable one with no node was removed by the user and is
                    // dropped.
                    if(exprIdx < ExpressionInfo.Expressions.Length)
                    {
                        while(exprIdx < ExpressionInfo.Expressions.Length)
                        {
                            if(!ExpressionInfo.IsEditableExpression(exprIdx))
                            {
                                res.Add(ExpressionInfo.Expressions[exprIdx]);
                            }
                            exprIdx++;
                        }
                    }
                } 
                // Nodes left over beyond the original array are new rows the user added, and they
                // are appended in order.
                if(nodeIdx < nodes.Count)
                {
                    while (nodeIdx < nodes.Count)
                    {
                        res.Add((string)nodes[nodeIdx][s_expressionIdx]);
                        nodeIdx++;
                    }
                }
                return res.ToArray(); 
            }
        }
        
        /// <summary>
        /// Screen point that OnShown positions the dialog around; when it is null, the default
        /// start position is kept.
        /// </summary>
        internal Point? OpenLocation{ get; set; }
        #endregion end of ** public functions

        #region ** Commmon Windows Themes
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
        {
            // The inner tree is themed first, and the form's background follows the theme's
            // button-panel brush. With no theme, or no matching brush, it stays
            // SystemColors.Control.
            c1TreeView1.ThemeChanged(theme);
            Themes.Shared.C1ThemeProxy proxy = null;
            if (theme != null)
                proxy = new Themes.Shared.C1ThemeProxy(theme);
            Color ctrlBackColor = SystemColors.Control;
            if (proxy != null)
            {
                Themes.Shared.ThemeBrushBase tbrBack = Themes.Shared.ThemeBrushHelper.CreateThemeBrush(
                                        proxy,
                                        "C1ExpressionEditor\\C1ExpressionEditorPanelStyles\\ButtonPanel\\Background",
                                        null);
                ctrlBackColor = GetBackColor(tbrBack);
            }
            // Forms do not accept a transparent BackColor, so a colour with zero alpha falls back
            // to the control color.
            BackColor = (ctrlBackColor.A == 0) ? SystemColors.Control : ctrlBackColor;
        }
        #endregion

        #region ** privates
        private object DataSource
        {
            get { return _model.BindingInfo.DataSource; }
        }

        internal ExpressionInfo ExpressionInfo
        {
            get 
            {
                return _expressionInfo;
            }
            set 
            {
                // Setting a new info rebuilds the rows and re-evaluates the buttons immediately; a
                // null info throws inside Populate.
                _expressionInfo = value;
                Populate();
                CheckEnabledInterface();
            }
        }

        private string[] DataMembers
        {
            get { return _model.BindingInfo.DataMember.Split('\\'); }
        }

        /// <summary>
        /// Rebuilds the table from scratch and adds rows only for editable indices, keeping each
        /// row's original index as its level. The table is bound after the rows are added, so the
        /// tree receives the full set at once. A null Expressions array gives an empty table.
        /// </summary>
        private void Populate()
        {
            c1TreeView1.Nodes.Clear();

            _data = new DataTable();
            _data.Columns.Add("NodeLevel", typeof(int));
            _data.Columns.Add("Expression", typeof(string));
            _data.Columns.Add("Data", typeof(TreeModel));
            _data.Columns.Add("Column", typeof(C1TreeColumn));
            if (ExpressionInfo.Expressions != null)
            {
                for (int i = 0; i < ExpressionInfo.Expressions.Length; i++)
                {
                    if (ExpressionInfo.IsEditableExpression(i))
                    {
                        _data.Rows.Add(new object[] {
                            i,
                            ExpressionInfo.Expressions[i],
                            _model,
                            _expressionInfo.Column,
                        });
                    }
                }
            }

            c1TreeView1.BindingInfo.DataSource = _data;
        }

        private void CheckEnabledInterface()
        {
            var nodes = c1TreeView1.Nodes;
            // The level column is shown only when there is more than one row, because with a
            // single row it adds nothing.
            c1TreeView1.Columns[0].Visible = nodes.Count > 1;
            // The next level is one past the last row's level. For example, rows at levels 1 and 2
            // give 3. With no rows it starts at the first editable level, and Add stays enabled
            // only if that level is editable and adding is allowed.
            int nextLevel = nodes.Count > 0 ? ((int)nodes[nodes.Count - 1][s_lvlIdx]) + 1 : ExpressionInfo.FirstEditableExpressionLevel;
            btnAddNew.Enabled = ExpressionInfo.AllowAddNew && ExpressionInfo.IsEditableExpression(nextLevel);
            btnRemoveNode.Enabled = nodes.Count > 0 && ExpressionInfo.AllowDelete;
        }

        /// <summary>
        /// Picks one representative colour per brush kind: the solid colour, the start or centre
        /// colour, or the first interpolation colour. Any other brush, including null, falls back
        /// to SystemColors.Control.
        /// </summary>
        private Color GetBackColor(Themes.Shared.ThemeBrushBase tbr)
        {
            if (tbr is Themes.Shared.ThemeSolidBrush)
            {
                return ((Themes.Shared.ThemeSolidBrush)tbr).Color;
            }
            if (tbr is Themes.Shared.ThemeTwoColorLinearBrush)
            {
                return ((Themes.Shared.ThemeTwoColorLinearBrush)tbr).StartColor;
            }
            if (tbr is Themes.Shared.ThemeTwoColorRadialBrush)
            {
                return ((Themes.Shared.ThemeTwoColorRadialBrush)tbr).CenterColor;
            }
            if (tbr is Themes.Shared.ThemeMultiColorLinearBrush)
            {
                return ((Themes.Shared.ThemeMultiColorLinearBrush)tbr).InterpolationColors.Colors[0];
            }
            if (tbr is Themes.Shared.ThemeMultiColorRadialBrush)
            {
                return ((Themes.Shared.ThemeMultiColorRadialBrush)tbr).InterpolationColors.Colors[0];
            }
            return SystemColors.Control;
        }
        #endregion end of ** privates


        #region ** event handlers
        private void btnAddNew_Click(object sender, EventArgs e)
        {
            var nodes = c1TreeView1.Nodes;
            // Uses the same next-level rule as CheckEnabledInterface, so Add only creates a row
            // that was just reported as editable.
            int nextLevel = nodes.Count > 0 ? ((int)nodes[nodes.Count - 1][s_lvlIdx]) + 1 : ExpressionInfo.FirstEditableExpressionLevel;
            _data.Rows.Add(new object[] {
                nextLevel,
                string.Empty,
                _model,
                _expressionInfo.Column
            });
            // Selects the last node, which depends on the bound tree having already produced a
            // node for the new row.
            c1TreeView1.Nodes[c1TreeView1.Nodes.Count - 1].Selected = true;
            CheckEnabledInterface();
        }

        private void btnRemoveNode_Click(object sender, EventArgs e)
        {
            if(c1TreeView1.Nodes.Count > 0)
            {
                // Always removes the last row, which is the highest level, keeping the remaining
                // levels contiguous for the merge in Expressions.
                _data.Rows.RemoveAt(_data.Rows.Count - 1);
                // The count is checked again because removing the only row leaves nothing to
                // select.
                if (c1TreeView1.Nodes.Count > 0)
                {
                    c1TreeView1.Nodes[c1TreeView1.Nodes.Count - 1].Selected = true;
                }
                CheckEnabledInterface();
            }
        }

        protected override void OnShown(System.EventArgs e)
        {
            base.OnShown(e);
            if (OpenLocation != null)
            {
                var size = Screen.PrimaryScreen.Bounds.Size;
                // Places the form a third of its width left of and a quarter of its height above
                // the requested point, then clamps it to the primary screen. For example, the
                // point (100, 50) with a 372×352 form gives (-24, -38), which is clamped to (0,
                // 0).
                var loc = new Point(OpenLocation.Value.X - Width / 3, OpenLocation.Value.Y - Height / 4);
                if (loc.X < 0)
                    loc.X = 0;
                if (loc.Y < 0)
                    loc.Y = 0;
                if (loc.X + Width > size.Width)
                    loc.X = size.Width - Width;
                if (loc.Y + Height > size.Height)
                    loc.Y = size.Height - Height;
                Location = loc;
            }
        }
        #endregion
    }
}
