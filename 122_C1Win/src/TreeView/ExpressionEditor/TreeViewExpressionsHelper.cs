/*
 * Manages expression columns for a TreeModel by keeping a list of ExpressionsProxy objects, one
 * per tree level; index i holds the proxy whose data member is the owner's data member for level
 * i. Attach creates the list lazily, and only when the expression editor assembly can be loaded;
 * until then most operations do nothing. UpdateExpression pushes a column's per-level expressions
 * into the proxies. Evaluate then walks the nodes, hands each node's value to the proxy of its
 * level as item context, and writes the result into the node's cell for that column. Levels deeper
 * than the list reuse the last proxy.
 */
using System;
using System.Collections.Generic;
using System.Collections .ObjectModel;
using C1.Win.TreeView.Localization;
using C1.Reflection;
using System.Reflection;
using System.Drawing.Design;
using C1.Win.TreeView.UI;

namespace C1.Win.TreeView.ExpressionEditor
{
    internal class TreeViewExpressionsHelper: IDisposable
    {
        private TreeModel _owner;
        private ExpressionsForm _expressionsDialog;
        /// <summary>
        /// The index is the tree level and entries may be null. The list itself is null until
        /// Attach succeeds and again after Dispose.
        /// </summary>
        private List<ExpressionsProxy> _editors;
        private AssemblyLoader _loader;

        #region ** object model
        public TreeViewExpressionsHelper(TreeModel owner)
        {
            _owner = owner;
        }

        public bool IsEmpty
        {
            get
            {
                return _editors == null;
            }
        }
        
        /// <summary>
        /// Creates the empty list once, and only if the loader reports it can load the editor
        /// assembly; later calls leave an existing list untouched.
        /// </summary>
        public void Attach()
        {
            if (_editors == null && GetLoader().IsValid)
            {
                _editors = new List<ExpressionsProxy>();
            }
        }

        public void Evaluate(C1TreeNode node)
        {
            // Nothing is evaluated without a data source, even in design mode, or while no proxy
            // exists.
            if (IsExpressionSupported && _editors.Count > 0 && HasDataSource)
            {
                foreach (C1TreeColumn column in _owner.Columns)
                {
                    if (column.IsExpressionColumn)
                    {
                        Evaluate(node, column);
                    }
                }
            }
        }

        public bool Rename(string oldName, string newName)
        {
            if (IsExpressionSupported)
            {
                // A non-empty new name is renamed in every proxy and the method returns false. A
                // null or empty new name instead removes the old name from all proxies and returns
                // whether any proxy removed it.
                if (IsValidColumnName(newName))
                {
                    foreach (ExpressionsProxy editors in _editors)
                    {
                        editors?.Rename(oldName, newName);
                    }
                    return false;
                }
                return Remove(oldName);
            }
            return false;
        }

        public bool Remove(C1TreeColumn column)
        {
            if (IsExpressionSupported)
            {
                // Calls RemoveExpressionEditor on each node in the owner's Nodes before dropping
                // the column name from the proxies; returns true if any proxy reported a removal.
                foreach (C1TreeNode node in _owner.Nodes)
                {
                    node.RemoveExpressionEditor(column);
                }
                return Remove(column.Name);
            }
            return false;
        }

        public void Clear()
        {
            if (IsExpressionSupported)
            {
                foreach (ExpressionsProxy editors in _editors)
                {
                    editors?.Clear();
                }
                // Empties the list but leaves it non-null, so IsExpressionSupported can still be
                // true with zero proxies.
                _editors.Clear();
            }
        }

        public bool UpdateDataSource()
        {
            bool result = false;
            if (IsExpressionSupported)
            {
                foreach (ExpressionsProxy editors in _editors)
                {
                    if (editors != null)
                    {
                        // Every proxy gets the same data source; the result is true if at least
                        // one assignment happened.
                        result |= editors.SetDataSource(_owner.BindingInfo.DataSource);
                    }
                }
            }
            return result;
        }

        public bool UpdateDataMember()
        {
            bool result = false;
            if (IsExpressionSupported)
            {
                for (int i = 0; i < _editors.Count; i++)
                {
                    ExpressionsProxy editors = _editors[i];
                    if (editors != null)
                    {
                        // Proxy i gets the data member of level i, matching the index-to-level
                        // mapping used by GetLevelEditors.
                        result |= editors.SetDataMember(_owner.GetDataMemberByLevel(i));
                    }
                }
            }
            return result;
        }

        public void UpdateExpressions()
        {
            if (IsExpressionSupported)
            {
                foreach (C1TreeColumn column in _owner.Columns)
                {
                    if (column.IsExpressionColumn)
                    {
                        UpdateExpression(column);
                    }
                }
            }
        }

        public void UpdateExpression(C1TreeColumn column)
        {
            // Ensures the list exists so that a first expression can create proxies.
            Attach();
            if (IsExpressionSupported)
            {
                if (IsValidColumnName(column.Name))
                {
                    string[] expressions = column.ExpressionInfo.Expressions;
                    // A column with no expressions is removed from the nodes and proxies instead
                    // of being updated.
                    if (expressions == null || expressions.Length == 0)
                    {
                        Remove(column);
                        return;
                    }

                    // Grows the list to at least one proxy per expression; a zero or negative
                    // difference adds nothing. For example, 3 expressions and 1 proxy add proxies
                    // for levels 1 and 2.
                    Attach(expressions.Length - _editors.Count);
                    for (int i = 0; i < _editors.Count; i++)
                    {
                        ExpressionsProxy editors = _editors[i];
                        if (editors != null)
                        {
                            // if editor has no corresponding expression, the last expression should be used
                            string expression = (i < expressions.Length) ? expressions[i] : expressions[expressions.Length - 1];
                            // With 3 proxies and 2 expressions, proxy 2 receives expressions[1].
                            editors.Update(column.Name, expression);
                        }
                    }
                    if (_editors.Count > 0)
                    {
                        Evaluate(column);
                    }
                }
                else
                {
                    // Null or empty column names are rejected with ExpressionException.
                    throw new ExpressionException(Strings.Errors.InvalidExpressionColumnName);
                }
            }
        }

        public void ThemeChanged(object theme)
        {
            if (IsExpressionSupported)
            {
                foreach (ExpressionsProxy editors in _editors)
                {
                    editors?.ThemeChanged(theme);
                }
                // Creates the dialog if needed so that the new theme is applied to it as well.
                if (_expressionsDialog == null)
                {
                    _expressionsDialog = new ExpressionsForm(_owner);
                }
                _expressionsDialog.ThemeChanged(theme);
            }
        }

        public void OpenForm(C1TreeColumn column)
        {
            if (IsExpressionSupported)
            {
                string columnName = column.Name;
                if (IsValidColumnName(columnName))
                {
                    // The form opens at the current cursor screen position.
                    var p = new System.Drawing.Point(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y);
                    var info = column.ExpressionInfo;
                    // With exactly one editable level, the single-level editor of that level opens
                    // directly; any other count uses the multi-level ExpressionsForm.
                    if (info.EditableExpressionCount == 1)
                    {
                        int level = info.FirstEditableExpressionLevel;
                        // A negative level opens nothing.
                        if (level >= 0)
                        {
                            string expression = GetLevelEditors(level)?.OpenForm(columnName, p);
                            // A null result or unchanged text changes nothing. Otherwise the new
                            // text is stored, pushed into the proxies and re-evaluated through
                            // UpdateExpression, and ExpressionChanged is raised.
                            if (expression != null && column.ExpressionInfo.Expressions[level] != expression)
                            {
                                column.ExpressionInfo.Expressions[level] = expression;
                                UpdateExpression(column);
                                column.OnExpressionChanged(EventArgs.Empty);
                            }
                        }
                    }
                    else
                    {
                        // One dialog is kept and reused across calls; only its ExpressionInfo is
                        // swapped.
                        if (_expressionsDialog == null)
                        {
                            _expressionsDialog = new ExpressionsForm(_owner, column.ExpressionInfo);
                        }
                        else
                        {
                            _expressionsDialog.ExpressionInfo = column.ExpressionInfo;
                        }
                        _expressionsDialog.OpenLocation = p;
                        if (_expressionsDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            // Expressions are assigned only when the dialog closes with OK.
                            column.ExpressionInfo.Expressions = _expressionsDialog.Expressions;
                        }
                    }
                }
                else
                {
                    throw new ExpressionException(Strings.Errors.InvalidExpressionColumnName);
                }
                
            }
        }

        public string OpenCustomForm(string columnName, string expression, int level)
        {
            if (IsExpressionSupported)
            {
                // A proxy created here for a missing level serves this form only and is not added
                // to the list.
                var editors = GetLevelEditors(level);
                if (editors == null)
                {
                    editors = CreateExpressionEditor(level);
                }
                return editors?.OpenCustomForm(columnName, expression, new System.Drawing.Point(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y));
            }
            else
            {
                // Returns an empty string, not null, when expressions are unsupported.
                return "";
            }
        }

        #endregion
        internal bool IsExpressionSupported
        {
            get
            {
                // Requires the list to exist and either a data source or design mode, so
                // expressions can be edited in the designer without data.
                return _editors != null && (HasDataSource  ||  _owner.IsDesignMode);
            }
        }
        
        internal bool HasDataSource
        {
            get
            {
                return _owner.BindingInfo.DataSource != null;
            }
        }

        private void Evaluate(C1TreeColumn column)
        {
            foreach (C1TreeNode node in _owner.Nodes)
            {
                Evaluate(node, column);
            }
        }

        private void Evaluate(C1TreeNode node, C1TreeColumn column)
        {
            if (HasDataSource)
            {
                object res = Evaluate(node, column.Name);
                // The result goes into the node's cell at the column's index in the owner's
                // Columns.
                node.SetValue(res, _owner.Columns.IndexOf(column));
                // Children are evaluated recursively only while their parent is expanded. Children
                // of a collapsed node get ClearCalcData for this column instead, and their own
                // children are not visited.
                if (node.Expanded)
                {
                    foreach (C1TreeNode childNode in node.Nodes)
                    {
                        Evaluate(childNode, column);
                    }
                }
                else
                {
                    foreach (C1TreeNode childNode in node.Nodes)
                    {
                        childNode.ClearCalcData(column);
                    }
                }
            }
        }

        private object Evaluate(C1TreeNode node, string columnName)
        {
            var editors = GetLevelEditors(node.Level);
            // Evaluation happens only when SetItemContext actually assigns the node's value. If
            // the proxy already holds that same object as context, null is returned without
            // evaluating.
            if (editors != null && editors.SetItemContext(node.GetValue()))
            {
                return editors.Evaluate(columnName);
            }
            return null;
        }
        
        internal ExpressionsProxy GetLevelEditors(int nodeLevel)
        {
            if (_editors == null || _editors.Count == 0)
            {
                return null;
            }
            // Levels past the end reuse the last proxy: with 2 proxies, level 5 maps to index 1.
            // The entry found may itself be null.
            int index = nodeLevel < _editors.Count ? nodeLevel : _editors.Count - 1;
            return _editors[index];
        }
        
        private AssemblyLoader GetLoader()
        {
            if (_loader == null)
            {
                // Created once per helper and reused; the assembly is located by name relative to
                // the executing assembly.
                _loader = new AssemblyLoader("C1.Win.ExpressionEditor", Assembly.GetExecutingAssembly());
            }
            return _loader;
        }
        
        private void Attach(int count = 1)
        {
            if (count < 1)
            {
                return;
            }
            Attach();
            if (IsExpressionSupported)
            {
                // Each new proxy gets the data member of the level equal to its index at creation,
                // so proxies are appended in level order. Nothing is added while expressions are
                // unsupported.
                for (int i = 0; i < count; i++)
                {
                    ExpressionsProxy editor = CreateExpressionEditor(_editors.Count);
                    _editors.Add(editor);
                }
            }
        }

        private ExpressionsProxy CreateExpressionEditor(int lvl)
        {
            ExpressionsProxy result = new ExpressionsProxy(GetLoader());
            // An invalid proxy is returned unconfigured, and its forwarders do nothing.
            if (result.IsValid)
            {
                result.SetDataSource(_owner.BindingInfo.DataSource);
                result.SetDataMember(_owner.GetDataMemberByLevel(lvl));
            }
            return result;
        }

        private bool Remove(string name)
        {
            bool result = false;
            foreach (ExpressionsProxy editors in _editors)
            {
                if (editors != null)
                {
                    result |= editors.Remove(name);
                }
            }
            return result;
        }

        /// <summary>
        /// Opens the editor for one level; in design mode an empty column name is allowed. A newly
        /// created proxy is kept only if the form returned non-null outside design mode. The list
        /// is then padded with nulls so the proxy lands at index level: with 1 proxy and level 3,
        /// nulls fill indexes 1 and 2 and the proxy goes to index 3.
        /// </summary>
        private string OpenForm(C1TreeColumn column, int level)
        {
            string columnName = (column == null) ? "" : column.Name;
            if (IsValidColumnName(columnName) || _owner.IsDesignMode)
            {
                bool newEditor = false;
                var p = new System.Drawing.Point(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y);
                ExpressionsProxy editors = GetLevelEditors(level);
                if (editors == null)
                {
                    editors = CreateExpressionEditor(level);
                    newEditor = true;
                }
                string result = editors.OpenForm(columnName, p);
                if (newEditor && result != null && !_owner.IsDesignMode)
                {
                    for (int i = _editors.Count; i < level; i++)
                    {
                        _editors.Add(null);
                    }
                    _editors.Add(editors);
                }
                return result;
            }
            return "";
        }

        /// <summary>
        /// Any non-null, non-empty string is accepted.
        /// </summary>
        private bool IsValidColumnName(string name)
        {
            return !string.IsNullOrEmpty(name);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Setting the list to null below makes IsEmpty true and IsExpressionSupported
                // false; Attach can create a new list afterwards.
                _expressionsDialog?.Dispose();
                if (_editors != null)
                {
                    foreach (ExpressionsProxy expr in _editors)
                    {
                        expr?.Dispose();
                    }
                    _editors.Clear();
                    _editors = null;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }   
}
