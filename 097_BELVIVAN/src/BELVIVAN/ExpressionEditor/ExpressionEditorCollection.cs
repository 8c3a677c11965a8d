/*
 * Keeps one expression editor per computed column name and evaluates each editor's expression row
 * by row against the owner's items. Add binds the editor to the owner, subscribes to
 * ExpressionChanged and evaluates it for every row; a later valid expression change re-evaluates
 * that editor for all rows. Rows are read through GetItemContext and counted by RowCount, which
 * accept a DataTable, an IList, or an ICollectionView whose SourceCollection is an IList. Each
 * per-row evaluation points the editor's DataSource at that row's item before calling Evaluate on
 * the editor.
 */
using C1.ExpressionEditor.Engine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;

namespace BELVIVAN.ExpressionEditor
{
    /// <summary>
    /// Will keep track of all Editors to let them update
    /// itself accordingly when a change occurs
    /// </summary>
    public class ExpressionEditorCollection : IDisposable
    {
        /// <summary>
        /// May be null; every path that reads ItemsSource checks it first, so a null owner turns
        /// evaluation into a no-op.
        /// </summary>
        ISupportExpressions _owner;

        /// <summary>
        /// Keyed by column name with the default case-sensitive ordinal comparer, so "Total" and
        /// "total" are separate entries.
        /// </summary>
        Dictionary<string, C1ExpressionEditor> _editors = new Dictionary<string, C1ExpressionEditor>();

        public ExpressionEditorCollection(ISupportExpressions owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Only unsubscribes; the editors stay in the dictionary and are not disposed.
        /// </summary>
        public void Dispose()
        {
            foreach (var editor in _editors)
            {
                editor.Value.ExpressionChanged -= OnExpressionChanged;
            }
        }

        public void Add(string columnName, C1ExpressionEditor editor)
        {
            if (_editors.ContainsKey(columnName))
            {
                throw new DuplicateNameException("Column with the same name already exists in the collection");
            }

            // Each property is assigned only when it differs. DataSource may still hold a row item
            // left by an earlier evaluation, in which case it is set back to ItemsSource here.
            if (_owner != null)
            {
                // Check if the original editor is unseted
                if (editor.SelectedObject != _owner)
                {
                    editor.SelectedObject = _owner;
                }

                // Check if the item soruce is unseted
                if (editor.DataSource != _owner.ItemsSource)
                {
                    editor.DataSource = _owner.ItemsSource;
                }
            }

            editor.ExpressionChanged += OnExpressionChanged;

            _editors.Add(columnName, editor);

            // Evaluates the new column for every existing row at once, which leaves the editor's
            // DataSource on the last row's item, or on ItemsSource when there are no rows.
            Evaluate(columnName);
        }

        public bool Remove(string columnName)
        {
            if (_editors.ContainsKey(columnName))
            {
                // Unsubscribes before removal so the removed editor no longer triggers
                // re-evaluation here.
                Detach(columnName);
                return _editors.Remove(columnName);
            }
            return false;
        }

        /// <summary>
        /// Evaluate() treats a null owner as zero rows. Evaluate(int) relies on the null check in
        /// the private overloads.
        /// </summary>
        public void Evaluate()
        {
            var rowCount = _owner != null ? RowCount : 0;
            for (int row = 0; row < rowCount; row++)
            {
                Evaluate(row);
            }
        }

        public void Evaluate(int row)
        {
            foreach (var editor in _editors)
            {
                Evaluate(row, editor.Value);
            }
        }

        public C1ExpressionEditor this[string name]
        {
            get
            {
                return _editors[name];
            }
            // Replacing an editor through the indexer unsubscribes the old one and subscribes the
            // new one.
            set
            {
                // Unlike Add, this path neither binds the editor to the owner nor evaluates it,
                // and a missing name is added rather than rejected.
                C1ExpressionEditor oldEditor;
                if (_editors.TryGetValue(name, out oldEditor) && oldEditor != null)
                {
                    oldEditor.ExpressionChanged -= OnExpressionChanged;
                }
                if (value != null)
                {
                    value.ExpressionChanged += OnExpressionChanged;
                }
                _editors[name] = value;
            }
        }

        /// <summary>
        /// Moves an editor to a new key through Remove then Add, so the editor is unsubscribed,
        /// resubscribed and fully re-evaluated. Renaming to the same name is allowed and just
        /// repeats that cycle; renaming onto another existing key throws before anything changes.
        /// Returns false when oldName is absent.
        /// </summary>
        public bool RenameColumn(string oldName, string newName)
        {
            if (_editors.ContainsKey(oldName))
            {
                if (oldName != newName && _editors.ContainsKey(newName))
                {
                    throw new DuplicateNameException("Column with the same name already exists in the collection");
                }
                var editor = _editors[oldName];
                if (Remove(oldName))
                {
                    Add(newName, editor);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Linear reverse lookup by editor equality; returns the first matching key, or null when
        /// the editor is not in the collection.
        /// </summary>
        public string GetColumnName(C1ExpressionEditor editor)
        {
            foreach (var actualEditor in _editors)
            {
                if (actualEditor.Value.Equals(editor))
                {
                    return actualEditor.Key;
                }
            }
            return null;
        }

        /// <summary>
        /// Check if a expression for a column exists
        /// </summary>
        /// <param name="name">Column name</param>
        public bool Contains(string name)
        {
            return _editors.ContainsKey(name);
        }

        /// <summary>
        /// Scans all entries, but keys are unique, so at most one handler is removed.
        /// </summary>
        void Detach(string name)
        {
            foreach (var editor in _editors)
            {
                if (editor.Key.Equals(name))
                {
                    editor.Value.ExpressionChanged -= OnExpressionChanged;
                }
            }
        }

        void Evaluate(string expressionColumnName)
        {
            if (_owner != null && _editors.ContainsKey(expressionColumnName))
            {
                var editor = _editors[expressionColumnName];
                // RowCount is read once, so rows added during the loop are not evaluated.
                var rowCount = RowCount;
                for (int row = 0; row < rowCount; row++)
                {
                    Evaluate(row, editor);
                }
            }
        }


        /// <summary>
        /// Skips a row when GetItemContext yields null, as it does for an ItemsSource of an
        /// unsupported type. After a call, the editor's DataSource stays on the evaluated row's
        /// item.
        /// </summary>
        internal void Evaluate(int row, C1ExpressionEditor editor)
        {
            if (_owner != null)
            {
                var rowContext = GetItemContext(row);
                if (rowContext != null)
                {
                    editor.DataSource = rowContext;
                    editor.Evaluate(row);
                }
            }
        }

        /// <summary>
        /// The branches mirror RowCount so that every index below RowCount is valid here. DataTable
        /// is tested first and yields a DataRow; an ICollectionView is indexed through its
        /// SourceCollection, so the view's own sorting or filtering is not applied.
        /// </summary>
        object GetItemContext(int row)
        {
            var source = _owner.ItemsSource;
            if (source is DataTable)
            {
                return ((DataTable)source).Rows[row];
            }
            else if (source is IList)
            {
                return ((IList)source)[row];
            }
            else if (source is ICollectionView)
            {
                var collection = (source as ICollectionView)?.SourceCollection as IList;
                if (collection != null)
                {
                    return collection[row];
                }
            }
            return null;
        }

        /// <summary>
        /// Example: a DataTable with 3 rows gives 3, a List of 5 items gives 5, and a null or any
        /// other source gives 0. It reads _owner without a null check, so callers check it.
        /// </summary>
        int RowCount
        {
            get
            {
                var source = _owner.ItemsSource;
                if (source is DataTable)
                {
                    return ((DataTable)source).Rows.Count;
                }
                else if (source is IList)
                {
                    return ((IList)source).Count;
                }
                else if (source is ICollectionView)
                {
                    var collection = (source as ICollectionView)?.SourceCollection as IList;
                    if (collection != null)
                    {
                        return collection.Count;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Invalid expressions are not evaluated. The sender is cast directly, so this handler
        /// expects only C1ExpressionEditor senders.
        /// </summary>
        void OnExpressionChanged(object sender, EventArgs e)
        {
            if (_owner != null)
            {
                var editor = (C1ExpressionEditor)sender;
                if (editor.IsValid)
                {
                    var rowCount = RowCount;
                    for (int row = 0; row < rowCount; row++)
                    {
                        Evaluate(row, editor);
                    }
                }
            }
        }
    }
}
