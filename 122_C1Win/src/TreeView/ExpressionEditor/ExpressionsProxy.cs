/*
 * Wraps an object created by type name through an AssemblyLoader and drives it only through
 * reflection. The constructor creates the instance, Initialize looks up its methods and properties
 * once, and each public member forwards a call to the cached member. IsValid is true while the
 * instance exists and guards every forwarder, so when the instance could not be created, or after
 * Dispose, the calls do nothing and return false or null. The setters report whether a value was
 * actually assigned, which tells callers when data changed.
 */
using System;
using System.Drawing.Design;
using System.Reflection;
using C1.Reflection;
using C1.Win.TreeView.Localization;

namespace C1.Win.TreeView.ExpressionEditor
{
    internal class ExpressionsProxy: IDisposable
    {
        private object _expressionEditors;
        private MethodInfo _update;
        private MethodInfo _remove;
        private MethodInfo _clear;
        private MethodInfo _rename;
        private MethodInfo _evaluate;
        private MethodInfo _themeChanged;
        private MethodInfo _openForm;
        private MethodInfo _openCustomForm;
        private PropertyInfo _dataSource;
        private PropertyInfo _dataMember;
        private PropertyInfo _itemContext;

        public ExpressionsProxy(AssemblyLoader loader)
        {
            // A null loader leaves the instance null, so the object stays invalid and Initialize
            // is skipped.
            _expressionEditors = loader?.CreateInstance("C1.Win.ExpressionEditor.ExpressionEditorCollection");
            if (IsValid)
            {
                Initialize();
            }
        }

        public bool IsValid
        {
            get
            {
                return _expressionEditors != null;
            }
        }

        public bool SetDataSource(object dataSource)
        {
            return SetProperty(_dataSource, dataSource);
        }

        public bool SetDataMember(string dateMember)
        {
            return SetProperty(_dataMember, dateMember);
        }

        public bool SetItemContext(object context)
        {
            return SetProperty(_itemContext, context);
        }

        public void Update(string columnName, string expression)
        {
            if (IsValid)
            {
                _update.Invoke(_expressionEditors, new object[] { columnName, expression });
            }
        }

        public bool Remove(string columnName)
        {
            // The target's Remove must return bool because its result is unboxed directly; an
            // invalid proxy returns false without calling it.
            return IsValid && (bool)(_remove.Invoke(_expressionEditors, new object[] { columnName }));
        }

        public void Clear()
        {
            if (IsValid)
            {
                _clear.Invoke(_expressionEditors, null);
            }
        }

        public bool Rename(string oldName, string newName)
        {
            return IsValid && (bool)(_rename.Invoke(_expressionEditors, new object[] { oldName, newName }));
        }

        public object Evaluate(string columnName)
        {
            if (IsValid)
            {
                return _evaluate.Invoke(_expressionEditors, new object[] { columnName });
            }
            return null;
        }

        public void ThemeChanged(object theme)
        {
            if (IsValid)
            {
                _themeChanged.Invoke(_expressionEditors, new object[] {theme});
            }
        }

        public string OpenForm(string column, System.Drawing.Point location)
        {
            if (IsValid)
            {
                string formCaption = string.Format(Strings.EditExpression, column);
                // The arguments are the column, a caption built from the localized EditExpression
                // format with the column name, false, and the screen location; the string result
                // is returned as is, null included.
                return (string)(_openForm.Invoke(_expressionEditors, new object[] {column, formCaption, false, location}));
            }
            return null;
        }

        public string OpenCustomForm(string column, string expression, System.Drawing.Point location)
        {
            if (IsValid)
            {
                string formCaption = string.Format(Strings.EditExpression, column);
                // Unlike OpenForm, the first argument is the expression text; the column only
                // feeds the caption.
                return (string)(_openCustomForm.Invoke(_expressionEditors, new object[] {expression, formCaption, false, location}));
            }
            return null;
        }

        internal object ExpressionEditors
        {
            get
            {
                return _expressionEditors;
            }
        }

        /// <summary>
        /// Runs only once a valid instance exists. Evaluate is looked up by its single string
        /// parameter, so only that overload is bound; the other members are found by name alone.
        /// </summary>
        private void Initialize()
        {
            Type t = _expressionEditors.GetType();
            _update = t.GetMethod("Update");
            _remove = t.GetMethod("Remove");
            _clear = t.GetMethod("Clear");
            _rename = t.GetMethod("Rename");
            _evaluate = t.GetMethod("Evaluate", new Type[] {typeof(string)});
            _themeChanged = t.GetMethod("ThemeChanged");
            _openForm = t.GetMethod("OpenExpressionEditorForm");
            // The custom form method is also searched among non-public instance members.
            _openCustomForm = t.GetMethod("OpenCustomExpressionEditorForm", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            _dataSource = t.GetProperty("DataSource");
            _dataMember = t.GetProperty("DataMember");
            _itemContext = t.GetProperty("ItemContext");
        }

        /// <summary>
        /// Returns true only when pi exists and the current value differs from value. The
        /// comparison is the object operator !=, which compares by reference, so an equal but
        /// distinct instance, such as a separately boxed value, counts as a change and is assigned.
        /// A missing property yields false.
        /// </summary>
        protected bool SetProperty(PropertyInfo pi, object value)
        {
            if (pi != null && pi.GetValue(_expressionEditors, null) != value)
            {
                pi.SetValue(_expressionEditors, value, null);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears the wrapped collection before releasing it; after that IsValid is false and all
        /// forwarders do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Clear();
                _expressionEditors = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
