/*
 * Keeps the per-level expressions for one tree column, with flags saying which levels a user may
 * edit, add or delete. Each entry of AllowEdit and Expressions matches a tree level by index, and
 * ExpandLastExpression lets the last edit flag stand for every deeper level. Setting AllowEdit or
 * Expressions pushes the change to the tree model reached through the column, then raises the
 * column's change event. The internal level queries all read the same flag array.
 */
using System;
using System.ComponentModel;
using C1.Framework;
using C1.Win.TreeView.Localization;

namespace C1.Win.TreeView
{
    #region information
    [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
    #endregion information

    /// <summary>
    ///     Represents information about binding column to tree level.
    /// </summary>
    public class ExpressionInfo
    {
        #region ctor

        /// <summary>
        /// Column-bound instance: the flag array starts null, so no level is editable until
        /// AllowEdit is assigned.
        /// </summary>
        internal ExpressionInfo(C1TreeColumn column)
        {
            _column = column;
        }

        /// <summary>
        /// Column-less instance whose single true flag, combined with ExpandLastExpression, makes
        /// every level from zero down editable; TreeModel is null here, so the setters notify
        /// nobody.
        /// </summary>
        internal ExpressionInfo(string[] expressions)
        {
            _expressions = expressions;
            AllowDelete = true;
            AllowAddNew = true;
            _allowEdit = new bool[] { true };
            _extended = true;
        }

        #endregion ctor

        #region Public Properties

        /// <summary>
        ///     Gets or sets a value indicating whether the expressions of this column can be edited by clicking on
        ///     the ExpressionEditor icon in the column header.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("ExpressionInfo.AllowEdit", "Gets or sets whether the expressions of this column can be edited by clicking on the ExpressionEditor icon in the column header.")]
        [DefaultValue(null)]
        public bool[] AllowEdit
        {
            get { return _allowEdit; }

            set
            {
                // Compares array references, so assigning a new array with equal contents still
                // counts as a change, while editing elements of the current array in place
                // notifies nothing.
                if (_allowEdit != value)
                {
                    _allowEdit = value;
                    var treeModel = TreeModel;
                    // Expressions are attached to the model only when at least one level is
                    // editable and the column already sits in a tree.
                    if (IsEditable && treeModel != null)
                    {
                        treeModel.Expressions.Attach();
                    }
                    _column?.OnAllowExpressionEditingChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the expressions for column.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("ExpressionInfo.Expressions", "Gets or sets the expressions for column.")]
        [DefaultValue(null)]
        public string[] Expressions
        {
            get { return _expressions; }

            set
            {
                // Reference comparison, as in AllowEdit; the model updates this column's
                // expressions before the column raises its event.
                if (_expressions != value)
                {
                    _expressions = value;
                    TreeModel?.Expressions.UpdateExpression(_column);
                    _column?.OnExpressionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the value indicating whether the last expression expand to all subsequent levels of the TreeView even
        ///     if the expression is not defined for them.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("ExpressionInfo.ExpandLastExpression", "Gets or sets the value indicating whether the last expression expand to all subsequent levels of the TreeView even if the expression is not defined for them.")]
        [DefaultValue(false)]
        public bool ExpandLastExpression
        {
            get { return _extended; }

            set
            {
                // Only stores the flag; EditableExpressionCount and IsEditableExpression pick it
                // up on their next call.
                if (_extended != value)
                {
                    _extended = value;
                }
            }
        }

        private bool[] _allowEdit;
        private bool _extended;
        private string[] _expressions;

        /// <summary>
        ///     Gets or sets a value indicating the ability to remove node level expression.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("ExpressionInfo.AllowDelete", "Gets or sets a value indicating the ability to remove node level expression.")]
        [DefaultValue(true)]
        public bool AllowDelete { get; set; } = true;

        /// <summary>
        ///     Gets or sets a value indicating the ability to add new expression for node level.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("ExpressionInfo.AllowAddNew", "Gets or sets a value indicating the ability to add new expression for node level.")]
        [DefaultValue(true)]
        public bool AllowAddNew { get; set; } = true;

        #endregion Public Properties

        #region Internal Properties

        internal C1TreeColumn Column
        {
            get { return _column; }
        }

        internal int FirstEditableExpressionLevel
        {
            get
            {
                // Index of the first true flag, or -1 when the array is null or all false; for
                // example, [false, true, true] gives 1.
                if (_allowEdit != null)
                {
                    for (int i = 0; i < _allowEdit.Length; i++)
                    {
                        if (_allowEdit[i])
                        {
                            return i;
                        }
                    }
                }
                return -1;
            }
        }

        internal int EditableExpressionCount
        {
            get
            {
                int n = 0;
                if (_allowEdit != null)
                {
                    foreach (bool e in _allowEdit)
                    {
                        if (e)
                        {
                            n++;
                        }
                    }
                    // Adds one slot for the deeper levels when the last flag is true and expansion
                    // is on; [true, false, true] gives 2 true flags plus 1, so 3.
                    if (_allowEdit.Length > 0 && _allowEdit[_allowEdit.Length - 1] && _extended)
                    {
                        n++;
                    }
                }

                return n;
            }
        }

        internal bool IsEditable
        {
            get
            {
                // True as soon as any level flag is true; a null or all-false array gives false.
                if (_allowEdit != null)
                {
                    foreach (bool anEdit in _allowEdit)
                    {
                        if (anEdit)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        #endregion Internal Properties

        #region Private Properties

        private TreeModel TreeModel
        {
            // Null when the column is missing or not yet in a collection, so every caller checks
            // before using it.
            get { return _column?.Parent?.TreeModel; }
        }

        #endregion Private Properties

        #region Internal Methods

        internal bool IsEditableExpression(int idx)
        {
            // Negative levels and a null array are never editable.
            if (_allowEdit == null || idx < 0)
            {
                return false;
            }

            if (_allowEdit.Length <= idx)
            {
                // Beyond the array, a level inherits the last flag only when ExpandLastExpression
                // is on; with [false, true] and expansion on, level 5 is editable, and with it off
                // it is not.
                return _extended && _allowEdit.Length > 0 && _allowEdit[_allowEdit.Length - 1];
            }

            return _allowEdit[idx];
        }

        /// <summary>
        /// True when any property differs from the value that Reset restores.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerialize()
        {
            return _allowEdit != null || _expressions != null || _extended || !AllowDelete || !AllowAddNew;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void Reset()
        {
            // Goes through the property setters, so the model and column notifications still run
            // when the arrays were non-null.
            AllowEdit = null;
            Expressions = null;
            ExpandLastExpression = false;
            AllowDelete = true;
            AllowAddNew = true;
        }

        #endregion Internal Methods

        #region Private Fields

        private readonly C1TreeColumn _column;

        #endregion Private Fields
    }
}
