/*
 * Keeps the editor's category list. While a panel model is attached and BeginInit/EndInit bracket
 * the loading, Add merges each incoming category into an existing category of the same type and
 * moves it to the position the loading order gives. _index counts positions during that pass, and
 * each category's Initialized flag records whether it was supplied. In design mode, EndInit
 * discards categories that were not supplied again.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;


namespace C1.Win.ExpressionEditor.Model
{
	/// <summary>
	/// Represents a collection of expession editor categories.
	/// </summary>
	[EditorAttribute("C1.Win.ExpressionEditor.Design.ExpressionItemCategoriesCollectionEditor, C1.Win.ExpressionEditor.6.Design, Version=6.0.20223.584", typeof(System.Drawing.Design.UITypeEditor))]
	public class ExpressionItemCategoriesCollection : BindingList<ExpressionItemCategory>
	{
		#region ctors

		/// <summary>
		/// Creates ExpressionItemCategoriesCollection.
		/// </summary>
		public ExpressionItemCategoriesCollection()
			: base()
		{ }

		internal ExpressionItemCategoriesCollection(ExpressionEditorPanelViewModel model)
		{
			Model = model;
		}

		#endregion

		#region public

		internal ExpressionEditorPanelViewModel Model
		{
			get;
			private set;
		}

		/// <summary>
		/// Searches top-level categories first, then asks each category's subcategory collection;
		/// returns null when no match is found.
		/// </summary>
		internal ExpressionItemCategory this[CategoryType type]
		{
			get
			{
				foreach (var item in this)
				{
					if (type == item.Type)
					{
						return item;
					}
				}

				foreach (var item in this)
				{
					var subCategory = item.SubCategories[type];
					if (subCategory != null)
					{
						return subCategory;
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Pushes the model down to every category only when it actually changes.
		/// </summary>
		internal void SetModel(ExpressionEditorPanelViewModel model)
		{
			if (Model != model)
			{
				Model = model;

				foreach (var item in this)
				{
					item.SetModel(model);
				}
			}
		}			

		/// <summary>
		/// Clears every Initialized flag so that Add can tell which categories were supplied during
		/// this pass.
		/// </summary>
		internal void BeginInit()
		{
			_index = 0;
			_initializing = true;

			foreach (var item in this)
			{
				item.Initialized = false;
				item.SubCategories.BeginInit();
			}
		}

		internal void EndInit(bool isDesignMode)
		{
			_index = 0;
			_initializing = false;

			// Walks backwards so that removing an item does not shift indices still to be visited.
			for (int i = this.Count - 1; i >= 0; i--)
			{
				var item = this[i];
				if (item.Initialized)
				{
					item.SubCategories.EndInit(isDesignMode);
				}
				else if (isDesignMode)
				{
					this.Remove(item);
				}
			}
		}

		public new void Add(ExpressionItemCategory item)
		{
			if (item == null)
			{
				return;
			}

			if (this.Model != null)
			{
				var existing = this[item.Type];
				// Merge path: an unclaimed existing top-level category of this type is moved to
				// _index, takes the item's text if it is serialized, gains its subcategories and
				// is marked claimed. For example, with [A,B] and B added first, B moves to index
				// 0, giving [B,A].
				if (existing != null && _initializing && this.Contains(existing) && !existing.Initialized)
				{
					if (this.IndexOf(existing) != _index)
					{ 
						this.Remove(existing);
						if (_index < this.Count)
						{
							this.Insert(_index, existing);
						}
						else
						{
							base.Add(existing);
						}
					}

					if (item.ShouldSerializeText())
					{
						existing.Text = item.Text;
					}

					foreach (var subItem in item.SubCategories)
					{
						existing.SubCategories.Add(subItem);
					}

					if (_initializing)
					{
						existing.Initialized = true;
					}
				}
				else
				{
					// New category: it gets the model and default text, then goes in at the
					// loading position, or at the end when none is available.
					item.SetModel(this.Model);

					if (item.Text == null)
					{
						item.ResetText();
					}

					if (_initializing && _index < this.Count)
					{
						this.Insert(_index, item);
					}
					else
					{
						base.Add(item);
					}

					if (_initializing)
					{
						item.Initialized = true;
					}
				}
			}
			else
			{
				// With no model there is nothing to merge against, so the item is simply appended.
				base.Add(item);

				if (item.Text == null)
				{
					item.ResetText();
				}
				item.Initialized = true;
			}

			// Advances for every non-null add during loading, so the next category lands after
			// this one.
			if (_initializing)
			{
				_index++;
			}
		}

		#endregion

		#region private

		bool _initializing;
		int _index;

		#endregion
	}
}
