using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.ExpressionEditor.Engine;
using C1.ExpressionEditor.Localization;

namespace C1.Win.ExpressionEditor.Model
{
    /// <summary>
    /// The expression editor panel's model: its category tree and, through the editor it is tied to,
    /// the items of each category; inserts the picked items into the editor's expression.
    /// </summary>
    internal class ExpressionEditorPanelViewModel : IDisposable
    {
        private C1ExpressionEditor _editor;

        public ExpressionEditorPanelViewModel()
        {
            Categories = new ExpressionItemCategoriesCollection(this);
            Categories.ListChanged += Categories_ListChanged;
        }

        /// <summary>Occurs when the categories or the items they show change.</summary>
        public event EventHandler ModelChanged;

        protected void OnModelChanged()
        {
            ModelChanged?.Invoke(this, EventArgs.Empty);
        }

        public ExpressionItemCategoriesCollection Categories { get; private set; }

        /// <summary>The editor whose items the panel lists and whose expression it edits.</summary>
        public C1ExpressionEditor Editor
        {
            get { return _editor; }
            set
            {
                if (_editor != value)
                {
                    if (EditorViewModel != null)
                    {
                        EditorViewModel.ItemsUpdated -= EditorViewModel_ItemsUpdated;
                    }
                    _editor = value;
                    if (EditorViewModel != null)
                    {
                        EditorViewModel.ItemsUpdated += EditorViewModel_ItemsUpdated;
                    }
                    OnModelChanged();
                }
            }
        }

        private ExpressionEditorViewModel EditorViewModel
        {
            get { return _editor?.ViewModel; }
        }

        #region items of the categories

        public List<ExpressionItem> ConvertFunctions
        {
            get { return EditorViewModel?.ConvertFunctions; }
        }

        public List<ExpressionItem> MathFunctions
        {
            get { return EditorViewModel?.MathFunctions; }
        }

        public List<ExpressionItem> TextFunctions
        {
            get { return EditorViewModel?.TextFunctions; }
        }

        public List<ExpressionItem> LogicalFunctions
        {
            get { return EditorViewModel?.LogicalFunctions; }
        }

        public List<ExpressionItem> DateTimeFunctions
        {
            get { return EditorViewModel?.DateTimeFunctions; }
        }

        public List<ExpressionItem> AgregateFunctions
        {
            get { return EditorViewModel?.AgregateFunctions; }
        }

        public List<ExpressionItem> Fields
        {
            get { return EditorViewModel?.Fields; }
        }

        public List<ExpressionItem> Operators
        {
            get { return EditorViewModel?.Operators; }
        }

        public List<ExpressionItem> Constants
        {
            get { return EditorViewModel?.Constants; }
        }

        public List<ExpressionItem> Functions
        {
            get { return EditorViewModel?.Functions; }
        }

        #endregion

        /// <summary>Inserts the text at the editor's cursor; without an editor nothing happens.</summary>
        public void InsertStringToExpression(string str)
        {
            EditorViewModel?.InsertStringToExpression(str);
        }

        /// <summary>Puts back the default category tree: functions (with their six kinds), operators, fields and constants.</summary>
        public void ResetCategories()
        {
            Categories.Clear();
            var functions = new ExpressionItemCategory(RuntimeStrings.Categories.Functions, CategoryType.Functions);
            functions.SubCategories.Add(new ExpressionItemCategory(RuntimeStrings.Categories.Aggregate, CategoryType.AggregateFuncs));
            functions.SubCategories.Add(new ExpressionItemCategory(RuntimeStrings.Categories.Text, CategoryType.TextFuncs));
            functions.SubCategories.Add(new ExpressionItemCategory(RuntimeStrings.Categories.DateTime, CategoryType.DateTimeFuncs));
            functions.SubCategories.Add(new ExpressionItemCategory(RuntimeStrings.Categories.Logical, CategoryType.LogicalFuncs));
            functions.SubCategories.Add(new ExpressionItemCategory(RuntimeStrings.Categories.Math, CategoryType.MathFuncs));
            functions.SubCategories.Add(new ExpressionItemCategory(RuntimeStrings.Categories.Convert, CategoryType.ConvertFuncs));
            Categories.Add(functions);
            Categories.Add(new ExpressionItemCategory(RuntimeStrings.Categories.Operators, CategoryType.Operator));
            Categories.Add(new ExpressionItemCategory(RuntimeStrings.Categories.Fields, CategoryType.Field));
            Categories.Add(new ExpressionItemCategory(RuntimeStrings.Categories.Constants, CategoryType.Constant));
        }

        private void Categories_ListChanged(object sender, ListChangedEventArgs e)
        {
            OnModelChanged();
        }

        private void EditorViewModel_ItemsUpdated(object sender, EventArgs e)
        {
            OnModelChanged();
        }

        public void Dispose()
        {
            Editor = null;
            if (Categories != null)
            {
                Categories.ListChanged -= Categories_ListChanged;
            }
        }
    }
}
