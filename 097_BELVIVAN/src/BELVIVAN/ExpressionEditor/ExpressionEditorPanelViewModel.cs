/*
 * Builds a category tree of expression items for a panel and keeps it pointed at the item lists of
 * the current ExpressionEditorViewModel. The constructor builds the tree before any view model
 * exists, so every category starts with null items; SetEditorViewModel later swaps the
 * subscription and calls UpdateCategories to fill them. Each item property forwards to the view
 * model and returns null while none is set. When the view model raises PropertyChanged for one of
 * its item lists, the categories are refreshed again.
 */
using C1.ExpressionEditor.Engine;
using C1.ExpressionEditor.Localization;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BELVIVAN.ExpressionEditor
{
    internal class ExpressionEditorPanelViewModel : IDisposable
    {
        /// <summary>
        /// Null until SetEditorViewModel is called, and again after Dispose; the forwarding
        /// properties and InsertStringToExpression all tolerate null.
        /// </summary>
        private ExpressionEditorViewModel _editorViewModel;

        public ExpressionEditorPanelViewModel()
        {
            Categories = new ObservableCollection<ExpressionItemCategory>();
            ResetCategories();
        }

        /// <summary>
        /// Cleared and refilled in place by ResetCategories, never replaced, so anything holding
        /// this instance sees the rebuilt tree.
        /// </summary>
        public ObservableCollection<ExpressionItemCategory> Categories { get; private set; }       


        #region database model

        public ObservableCollection<ExpressionItem> ConvertFunctions
        {
            get
            {
                return _editorViewModel?.ConvertFunctions;
            }
        }

        public ObservableCollection<ExpressionItem> MathFunctions
        {
            get
            {
                return _editorViewModel?.MathFunctions;
            }
        }

        public ObservableCollection<ExpressionItem> TextFunctions
        {
            get
            {
                return _editorViewModel?.TextFunctions;
            }
        }

        public ObservableCollection<ExpressionItem> LogicalFunctions
        {
            get
            {
                return _editorViewModel?.LogicalFunctions;
            }
        }

        public ObservableCollection<ExpressionItem> DateTimeFunctions
        {
            get
            {
                return _editorViewModel?.DateTimeFunctions;
            }
        }

        public ObservableCollection<ExpressionItem> AggregateFunctions
        {
            get
            {
                return _editorViewModel?.AggregateFunctions;
            }
        }

        public ObservableCollection<ExpressionItem> Fields
        {
            get
            {
                return _editorViewModel?.Fields;
            }
        }

        public ObservableCollection<ExpressionItem> Operators
        {
            get
            {
                return _editorViewModel?.Operators;
            }
        }

        public ObservableCollection<ExpressionItem> Constants
        {
            get
            {
                return _editorViewModel?.Constants;
            }
        }

        public ObservableCollection<ExpressionItem> Functions
        {
            get
            {
                return _editorViewModel?.Functions;
            }
        }
        #endregion

        #region public
        /// <summary>
        /// Unsubscribes from the previous view model so it no longer drives updates, then refreshes
        /// every category's items. Passing null leaves all categories with null items.
        /// </summary>
        public void SetEditorViewModel(ExpressionEditorViewModel model)
        {
            if (_editorViewModel != null)
            {
                _editorViewModel.PropertyChanged -= _editorViewModel_PropertyChanged;
            }
            _editorViewModel = model;
            UpdateCategories();
            if (_editorViewModel != null)
            {
                _editorViewModel.PropertyChanged += _editorViewModel_PropertyChanged;
            }
        }

        /// <summary>
        /// Does nothing when no view model is set.
        /// </summary>
        public void InsertStringToExpression(string str)
        {
            _editorViewModel?.InsertStringToExpression(str);
        }
        #endregion

        /// <summary>
        /// Builds four top-level categories: Functions, holding six subcategories (aggregate, text,
        /// date-time, logical, math, convert), then Operators, Fields and Constants. Items are read
        /// from the properties at this moment, so calling it with no view model set leaves every
        /// category with null items until UpdateCategories runs.
        /// </summary>
        public void ResetCategories()
        {
            Categories.Clear();
            // functions
            var functions = new ExpressionItemCategory(RuntimeStrings.Categories.Functions, CategoryType.Functions, Functions);
            functions.SubCategories.Add(new ExpressionItemCategory(RuntimeStrings.Categories.Aggregate, CategoryType.AggregateFuncs, AggregateFunctions));
            functions.SubCategories.Add(new ExpressionItemCategory(RuntimeStrings.Categories.Text, CategoryType.TextFuncs, TextFunctions));
            functions.SubCategories.Add(new ExpressionItemCategory(RuntimeStrings.Categories.DateTime, CategoryType.DateTimeFuncs, DateTimeFunctions));
            functions.SubCategories.Add(new ExpressionItemCategory(RuntimeStrings.Categories.Logical, CategoryType.LogicalFuncs, LogicalFunctions));
            functions.SubCategories.Add(new ExpressionItemCategory(RuntimeStrings.Categories.Math, CategoryType.MathFuncs, MathFunctions));
            functions.SubCategories.Add(new ExpressionItemCategory(RuntimeStrings.Categories.Convert, CategoryType.ConvertFuncs, ConvertFunctions));
            Categories.Add(functions);
            Categories.Add(new ExpressionItemCategory(RuntimeStrings.Categories.Operators, CategoryType.Operator, Operators));
            Categories.Add(new ExpressionItemCategory(RuntimeStrings.Categories.Fields, CategoryType.Field, Fields));
            Categories.Add(new ExpressionItemCategory(RuntimeStrings.Categories.Constants, CategoryType.Constant, Constants));
        }

        /// <summary>
        /// Depth-first search that collects every category of the given type. A matching category
        /// is not searched further, so a match nested under another match is not returned. Returns
        /// an empty list, not null, when nothing matches.
        /// </summary>
        private List<ExpressionItemCategory> FindCategoryByType(ObservableCollection<ExpressionItemCategory> collection, CategoryType type)
        {
            List<ExpressionItemCategory> result = new List<ExpressionItemCategory>();
            foreach (var category in collection)
            {
                if (type == category.Type)
                {
                    result.Add(category);
                }
                else
                {
                    var res = FindCategoryByType(category.SubCategories, type);
                    if (res != null)
                    {
                        result.AddRange(res);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Assigns the same collection instance to every category of that type.
        /// </summary>
        private void UpdateCategoryByType(CategoryType type, ObservableCollection<ExpressionItem> items)
        {
            var categories = FindCategoryByType(Categories, type);
            foreach (var item in categories)
            {
                item.Items = items;
            }
        }

        /// <summary>
        /// Covers all ten category types used in ResetCategories, so afterwards each node in the
        /// tree holds the view model's current collection.
        /// </summary>
        private void UpdateCategories()
        {
            UpdateCategoryByType(CategoryType.AggregateFuncs, AggregateFunctions);
            UpdateCategoryByType(CategoryType.Constant, Constants);
            UpdateCategoryByType(CategoryType.ConvertFuncs, ConvertFunctions);
            UpdateCategoryByType(CategoryType.DateTimeFuncs, DateTimeFunctions);
            UpdateCategoryByType(CategoryType.Field, Fields);
            UpdateCategoryByType(CategoryType.LogicalFuncs, LogicalFunctions);
            UpdateCategoryByType(CategoryType.MathFuncs, MathFunctions);
            UpdateCategoryByType(CategoryType.Operator, Operators);
            UpdateCategoryByType(CategoryType.TextFuncs, TextFunctions);
            UpdateCategoryByType(CategoryType.Functions, Functions);
        }

        /// <summary>
        /// Matches property names as literal strings. Changes to Operators, Constants or Functions
        /// are not in the list and do not refresh the tree. Any listed change reassigns every
        /// category, not just the one that changed.
        /// </summary>
        private void _editorViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch(e.PropertyName)
            {
                case "Fields":
                case "ConvertFunctions":
                case "MathFunctions":
                case "TextFunctions":
                case "LogicalFunctions":
                case "DateTimeFunctions":
                case "AggregateFunctions":
                    {
                        UpdateCategories();
                    }
                    break;
            }
        }

        #region IDisposable Support
        /// <summary>
        /// Only the view model subscription is released, and nothing is done when disposing is
        /// false.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_editorViewModel != null)
                {
                    _editorViewModel.PropertyChanged -= _editorViewModel_PropertyChanged;
                    _editorViewModel = null;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
