/*
 * Exposes the model's expression items to a WPF view, split into per-category sorted collections,
 * and edits the model's expression text at a tracked cursor. The constructor takes the model's
 * item list and subscribes to its alias, function and property events. Each of those events
 * reloads the list through UpdateItems, which notifies only the categories whose contents changed.
 * The subscriptions are removed only by Dispose, so the model keeps this object alive until
 * Dispose is called.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using C1.ExpressionEditor.Engine;
using C1.ExpressionEditor.Model;

namespace BELVIVAN.ExpressionEditor
{
    internal class ExpressionEditorViewModel : INotifyPropertyChanged, IDisposable
    {
        private int _cursorPosition;
        private ExpressionEditorModel _model;
        private ICommand insertItem;
        /// <summary>
        /// The latest item list from the model; UpdateItems swaps it for a new one and compares the
        /// two.
        /// </summary>
        private List<ExpressionItem> _items;

        public ExpressionEditorViewModel(ExpressionEditorModel model)
        {
            _model = model;
            _items = model.GetExpressionItems();
            _model.AliasAdded += _model_ItemsAdded;
            _model.PropertyChanged += _model_PropertyChanged;
            _model.FunctionAdded += _model_ItemsAdded;
            UpdateItems();
        }

        public void Dispose()
        {
            _model.AliasAdded -= _model_ItemsAdded;
            _model.PropertyChanged -= _model_PropertyChanged;
            _model.FunctionAdded -= _model_ItemsAdded;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Each category getter builds a fresh collection on every read, filtered by ItemType and
        /// sorted by the items' default ordering.
        /// </summary>
        public ObservableCollection<ExpressionItem> ConvertFunctions
        {
            get
            {
                return new ObservableCollection<ExpressionItem>(_items.Where(x => x.ItemType == ItemType.ConvertFuncs).OrderBy(x => x));
            }
        }

        public ObservableCollection<ExpressionItem> MathFunctions
        {
            get
            {
                return new ObservableCollection<ExpressionItem>(_items.Where(x => x.ItemType == ItemType.MathFuncs).OrderBy(x => x));
            }
        }

        public ObservableCollection<ExpressionItem> TextFunctions
        {
            get
            {
                return new ObservableCollection<ExpressionItem>(_items.Where(x => x.ItemType == ItemType.TextFuncs).OrderBy(x => x));
            }
        }

        public ObservableCollection<ExpressionItem> LogicalFunctions
        {
            get
            {
                return new ObservableCollection<ExpressionItem>(_items.Where(x => x.ItemType == ItemType.LogicalFuncs).OrderBy(x => x));
            }
        }

        public ObservableCollection<ExpressionItem> DateTimeFunctions
        {
            get
            {
                return new ObservableCollection<ExpressionItem>(_items.Where(x => x.ItemType == ItemType.DateTimeFuncs).OrderBy(x => x));
            }
        }

        public ObservableCollection<ExpressionItem> AggregateFunctions
        {
            get
            {
                return new ObservableCollection<ExpressionItem>(_items.Where(x => x.ItemType == ItemType.AggregateFuncs).OrderBy(x => x));
            }
        }

        public ObservableCollection<ExpressionItem> Fields
        {
            get
            {
                return new ObservableCollection<ExpressionItem>(_items.Where(x => x.ItemType == ItemType.Field).OrderBy(x => x));
            }
        }

        public ObservableCollection<ExpressionItem> Operators
        {
            get
            {
                return new ObservableCollection<ExpressionItem>(_items.Where(x => x.ItemType == ItemType.Operator).OrderBy(x => x));
            }
        }

        public ObservableCollection<ExpressionItem> Constants
        {
            get
            {
                return new ObservableCollection<ExpressionItem>(_items.Where(x => x.ItemType == ItemType.Constant).OrderBy(x => x));
            }
        }

        /// <summary>
        /// Includes every item whose ItemType is greater than Field. UpdateItems raises no notice
        /// for this list, Operators or Constants, so they are read again only when a binding
        /// re-queries them.
        /// </summary>
        public ObservableCollection<ExpressionItem> Functions 
        {
            get
            {
                return new ObservableCollection<ExpressionItem>(_items.Where(x => x.ItemType > ItemType.Field).OrderBy(x => x));
            }
        }

        public string Expression
        {
            get { return _model.Expression; }
            set
            {
                // The value is stored in the model. The model's own "Expression" notice is ignored
                // by _model_PropertyChanged, so only this line tells the view.
                _model.Expression = value;
                OnPropertyChanged("Expression");
            }
        }

        /// <summary>
        /// Raises no change notice. InsertStringToExpression reads it as the insertion index and
        /// then advances it.
        /// </summary>
        public int CursorPosition
        {
            get { return _cursorPosition; }
            set { _cursorPosition = value; }
        }

        public ICommand InsertItem
        {
            // Created on first access and cached. It is always executable and inserts the
            // parameter's ToString text at the cursor.
            get { return insertItem ?? (insertItem = new CommandHandler(str => { InsertStringToExpression(str.ToString()); }, true)); }
        }

        private void _model_ItemsAdded(object sender, EventArgs e)
        {
            UpdateItems();
        }

        private void _model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a DataSource change reloads the items; Expression and other property names are
            // ignored.
            switch (e.PropertyName)
            {
                case "Expression":
                    break;
                case "DataSource":
                    UpdateItems();
                    break;
            }
        }

        /// <summary>
        /// Fields and the six function categories are each compared old against new, and a property
        /// notice is raised only for those that differ.
        /// </summary>
        internal void UpdateItems()
        {
            var oldItems = _items;
            _items = _model.GetExpressionItems();

            if (!CheckItems(oldItems.Where(x => x.ItemType == ItemType.Field), _items.Where(x => x.ItemType == ItemType.Field)))
            {
                OnPropertyChanged("Fields");
            }
            if (!CheckItems(oldItems.Where(x => x.ItemType == ItemType.ConvertFuncs), _items.Where(x => x.ItemType == ItemType.ConvertFuncs)))
            {
                OnPropertyChanged("ConvertFunctions");
            }
            if (!CheckItems(oldItems.Where(x => x.ItemType == ItemType.MathFuncs), _items.Where(x => x.ItemType == ItemType.MathFuncs)))
            {
                OnPropertyChanged("MathFunctions");
            }
            if (!CheckItems(oldItems.Where(x => x.ItemType == ItemType.TextFuncs), _items.Where(x => x.ItemType == ItemType.TextFuncs)))
            {
                OnPropertyChanged("TextFunctions");
            }
            if (!CheckItems(oldItems.Where(x => x.ItemType == ItemType.LogicalFuncs), _items.Where(x => x.ItemType == ItemType.LogicalFuncs)))
            {
                OnPropertyChanged("LogicalFunctions");
            }
            if (!CheckItems(oldItems.Where(x => x.ItemType == ItemType.DateTimeFuncs), _items.Where(x => x.ItemType == ItemType.DateTimeFuncs)))
            {
                OnPropertyChanged("DateTimeFunctions");
            }
            if (!CheckItems(oldItems.Where(x => x.ItemType == ItemType.AggregateFuncs), _items.Where(x => x.ItemType == ItemType.AggregateFuncs)))
            {
                OnPropertyChanged("AggregateFunctions");
            }
        }

        /// <summary>
        /// Compares the two sequences as unordered sets: the counts must match and every item of
        /// the first must be contained in the second. Duplicates are not matched one to one, so {A,
        /// A} against {A, B} has equal counts, finds A both times and returns true.
        /// </summary>
        private bool CheckItems(IEnumerable<ExpressionItem> fields1, IEnumerable<ExpressionItem> fields2)
        {
            if (fields1.Count() == fields2.Count())
            {
                foreach (var fld in fields1)
                {
                    if (!fields2.Contains(fld))
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// CursorPosition must lie between 0 and the expression length, or String.Insert throws.
        /// For example, with "ab", cursor 1 and str "X", the expression becomes "aXb" and the
        /// cursor becomes 2.
        /// </summary>
        public void InsertStringToExpression(string str)
        {
            // The old position is saved because the cursor is advanced before the text is changed.
            var sp = CursorPosition;
            CursorPosition = CursorPosition + str.Length;
            if (Expression != null)
            {
                Expression = Expression.Insert(sp, str);
            }
            else
            {
                // With no expression yet, str becomes the whole text whatever the cursor was, but
                // the cursor still moves on by str.Length.
                Expression = str;
            }
        }
    }
}
