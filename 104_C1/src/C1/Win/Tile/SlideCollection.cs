using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace C1.Win.Tile
{
	/// <summary>
	/// Represents a collection of tile slide objects.
	/// </summary>
	public class SlideCollection : Collection<Slide>
	{
		Template _template;

		internal SlideCollection(Template template)
		{
			_template = template;
		}

		/// <summary>
		/// Clears the collection.
		/// </summary>
		/// <param name="dispose">If true, disposes the slides.</param>
		public void Clear(bool dispose)
		{
			if (dispose)
			{
				int count = this.Count;

				if (count > 0)
				{
					Slide[] items = new Slide[count];
					this.Items.CopyTo(items, 0);
					base.Clear();

					for (int i = 0; i < count; i++)
					{
						items[i].Dispose();
					}

					return;
				}
			}
			else
			{
				base.Clear();
			}
		}

		#region Overrides.

		/// <summary>
		/// Inserts a slide into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted. The index is zero-based. Use 0 (zero) to insert the element at the beginning of the collection.</param>
		/// <param name="slide">The slide to insert.</param>
		protected override void InsertItem(int index, Slide slide)
		{
			if (slide == null)
			{
				throw new ArgumentNullException("slide");
			}

			// The owner is set before the insert; if the slide already belongs to a template this
			// throws and the list stays unchanged.
			this.SetTemplate(slide);

			base.InsertItem(index, slide);
			_template.InvalidateSlides();
		}

		/// <summary>
		/// Replaces the slide at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted. The index is zero-based. Use 0 (zero) to replace the element at the beginning of the collection.</param>
		/// <param name="slide">The slide that replaces the collection element at the specified index.</param>
		protected override void SetItem(int index, Slide slide)
		{
			if (slide == null)
			{
				throw new ArgumentNullException("slide");
			}

			Slide current = this.Items[index];

			if (slide != current)
			{
				// The new slide is claimed first so that an already-owned slide throws before the
				// current one is replaced.
				this.SetTemplate(slide);

				base.SetItem(index, slide);

				// The outgoing slide is released only after the replace succeeds.
				this.ClearTemplate(current);
				_template.InvalidateSlides();
			}
		}

		/// <summary>
		/// Removes the slide at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the slide to be removed.</param>
		protected override void RemoveItem(int index)
		{
			Slide current = this.Items[index];

			base.RemoveItem(index);

			this.ClearTemplate(current);
			_template.InvalidateSlides();
		}

		/// <summary>
		/// Removes all elements from the collection.
		/// </summary>
		protected override void ClearItems()
		{
			int count = this.Items.Count;

			if (count > 0)
			{
				Slide[] items = new Slide[count];
				this.Items.CopyTo(items, 0);
				base.ClearItems();

				for (int i = 0; i < count; i++)
				{
					this.ClearTemplate(items[i]);
				}

				_template.InvalidateSlides();
			}
		}

		#endregion

		#region Private.

		// Clear the template reference in the specified slide.
		private void ClearTemplate(Slide slide)
		{
			slide.SetTemplate(null);
		}

		// Set the template referenceto the specified slide.
		private void SetTemplate(Slide slide)
		{
			// Any template owner, even this same one, throws, so a slide can appear in only one
			// template and only once.
			if (slide.Template != null)
			{
				Util.ThrowAlreadyAdded("Slide");
			}

			slide.SetTemplate(_template);
		}

		#endregion
	}
}
