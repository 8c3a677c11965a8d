/*
 * Models one named category of expression items, with a category type and a nested collection of
 * sub-categories. It raises PropertyChanged both when Text changes and when the sub-category list
 * reports a change, so listeners need only one event. The ShouldSerialize and Reset methods let
 * the designer skip or restore values, and the default text is derived from the current Type.
 * Dispose detaches the list handler and drops the collection.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using C1.ExpressionEditor.Localization;

namespace C1.Win.ExpressionEditor.Model
{
	/// <summary>
	/// Represents a group of expressions and functions, which belong to one category, in the library.
	/// </summary>
	public class ExpressionItemCategory : INotifyPropertyChanged, IDisposable
	{
		#region Private Variables
		private string _text;
		/// <summary>
		/// Set only by the internal constructor. The public constructor leaves it at the enum's
		/// default value, which IsDefaultType and ResetType then compare against and restore.
		/// </summary>
		private readonly CategoryType _defaultType;

        #endregion

        /// <summary>
        /// Initializes a new instance of <see cref="ExpressionItemCategory" />.
        /// </summary>
        public ExpressionItemCategory()
		{
			SubCategories = new ExpressionItemCategoriesCollection(null);
			// Forwarding ListChanged turns each list notification from the collection into a
			// PropertyChanged for SubCategories.
			SubCategories.ListChanged += SubCategories_ListChanged;
		}

		internal ExpressionItemCategory(string text, CategoryType type)
		{
			Text = text;
			Type = _defaultType = type;
			SubCategories = new ExpressionItemCategoriesCollection(null);
			SubCategories.ListChanged += SubCategories_ListChanged;
		}
		/// <summary>
		/// Occurs when the value of a property has been changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Raises the PropertyChanged event.
		/// </summary>
		protected void OnPropertyChanged(string name)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}

		internal bool Initialized { get; set; }
		#region Public Properties

		public CategoryType Type { get; set; }

		internal bool IsDefaultType
		{
			get { return Type == _defaultType; }
		}

		public bool ShouldSerializeType()
		{
			return true;
		}
		protected void ResetType()
		{
			Type = _defaultType;
		}

		/// <summary>
		/// Gets or sets the text of the category.
		/// </summary>
		public string Text
		{
			get { return _text; }
			set
			{
				// An empty string is stored as null, so Text never holds an empty string. Setting
				// the value it already has raises no event.
				string v = (value == "") ? null : value;
				if (_text != v)
				{
					_text = v;
					OnPropertyChanged("Text");
				}

			}
		}
		public bool ShouldSerializeText()
		{
			// DefaultText depends on the current Type, so changing Type can change whether the
			// same Text counts as default. For example, Text equal to the Functions category
			// string is not serialized while Type is Functions, but is serialized once Type
			// changes to Math.
			return Text != null && !Text.Equals(DefaultText);
		}
		protected internal void ResetText()
		{
			Text = DefaultText;
		}

		/// <summary>
		/// Gets the sub-category items collection.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("C1.Win.ExpressionEditor.Design.ExpressionItemCategoriesCollectionEditor, C1.Win.ExpressionEditor.6.Design, Version=6.0.20223.584", typeof (UITypeEditor))]
		public ExpressionItemCategoriesCollection SubCategories { get; private set; }

		protected bool ShouldSerializeCategories()
		{
			return true;
		}
		protected void ResetCategories()
		{
			SubCategories.Clear();
		}
		#endregion

		#region Internal and private methods
		/// <summary>
		/// Passes the model on to the sub-category collection; the category itself keeps no
		/// reference to it.
		/// </summary>
		internal void SetModel(ExpressionEditorPanelViewModel model)
		{
			SubCategories.SetModel(model);
		}

		private string DefaultText
		{
			get
			{
				// Types without a case get an empty string. Because Text never stores an empty
				// string, such a category serializes any non-null Text.
				switch (Type)
				{
					case CategoryType.Functions:
						return RuntimeStrings.Categories.Functions;
					case CategoryType.AggregateFuncs:
						return RuntimeStrings.Categories.Aggregate;
					case CategoryType.TextFuncs:
						return RuntimeStrings.Categories.Text;
					case CategoryType.DateTimeFuncs:
						return RuntimeStrings.Categories.DateTime;
					case CategoryType.LogicalFuncs:
						return RuntimeStrings.Categories.Logical;
					case CategoryType.MathFuncs:
						return RuntimeStrings.Categories.Math;
					case CategoryType.ConvertFuncs:
						return RuntimeStrings.Categories.Convert;
					case CategoryType.Operator:
						return RuntimeStrings.Categories.Operators;
					case CategoryType.Field:
						return RuntimeStrings.Categories.Fields;
					case CategoryType.Constant:
						return RuntimeStrings.Categories.Constants;
					default:
						return "";
				}
			}
		}

		private void SubCategories_ListChanged(object sender, ListChangedEventArgs e)
		{
			OnPropertyChanged("SubCategories");
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Only the disposing branch does any work. After disposal SubCategories is null, so
		/// SetModel and ResetCategories would throw a NullReferenceException if called.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (SubCategories != null)
				{
					SubCategories.ListChanged -= SubCategories_ListChanged;
					SubCategories = null;
				}
			}
		}
		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		#endregion
	}
}
