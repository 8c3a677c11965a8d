using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace C1.Win.Tile
{
	/// <summary>
	/// Represents a collection of tile template objects.
	/// </summary>
	public class TemplateCollection : Collection<Template>
	{
		C1TileControl _tc;

		internal TemplateCollection(C1TileControl tc)
		{
			_tc = tc;
		}

		/// <summary>
		/// Gets the specified <see cref="Template"/> object, using the template name as the index value.
		/// </summary>
		/// <remarks>Null if no template matches the specified name.</remarks>
		public Template this[string name]
		{
			get
			{
				int index = this.IndexOf(name);
				
				if (index >= 0)
				{
					return this[index];
				}

				return null;
			}
		}

		/// <summary>
		/// Determines whether the collection contains a template with the specified name.
		/// </summary>
		/// <param name="name">The template name to locate in the collection.</param>
		/// <returns>True if the collection contains a template with the specified name; otherwise false.</returns>
		public bool Contains(string name)
		{
			if (name != null)
			{
				IList<Template> items = this.Items;

				for (int i = 0; i < items.Count; i++)
				{
					if (name.Equals(items[i].Name))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Gets the index of the specified template.
		/// </summary>
		/// <param name="name">The template name.</param>
		/// <returns>The zero-based index of the specified template.</returns>
		public int IndexOf(string name)
		{
			if (name != null)
			{
				IList<Template> items = this.Items;

				for (int i = 0; i < items.Count; i++)
				{
					if (name.Equals(items[i].Name))
					{
						return i;
					}
				}
			}

			return -1;
		}

		/// <summary>
		/// Removes the first occurrence of the specified template.
		/// </summary>
		/// <param name="name">The template name.</param>
		/// <returns>True if the template was found and removed; otherwise false.</returns>
		public bool Remove(string name)
		{
			int index = this.IndexOf(name);

			if (index < 0)
			{
				return false;
			}

			this.RemoveItem(index);
			return true;
		}

		/// <summary>
		/// Clears the collection.
		/// </summary>
		/// <param name="dispose">If true, disposes the templates.</param>
		public void Clear(bool dispose)
		{
			if (dispose)
			{
				int count = this.Count;

				if (count > 0)
				{
					// Remove template references.
					GroupCollection groups = _tc.Groups;
					
					// Every tile's template link is cleared first, so no tile is left pointing to
					// a disposed template.
					for (int g = 0; g < groups.Count; g++)
					{
						TileCollection tiles = groups[g].Tiles;
						
						for (int t = 0; t < tiles.Count; t++)
						{
							tiles[t].Template = null;
						}
					}					

					Template[] items = new Template[count];
					this.Items.CopyTo(items, 0);
					base.Clear();

					for (int i = 0; i < count; i++)
					{
						Template template = items[i];
						template.SetTileControl(null);
						template.Dispose();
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
		/// Inserts a template into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted. The index is zero-based. Use 0 (zero) to insert the element at the beginning of the collection.</param>
		/// <param name="template">The template to insert.</param>
		protected override void InsertItem(int index, Template template)
		{
			if (template == null)
			{
				throw new ArgumentNullException("template");
			}

			this.InitTemplate(template);
			base.InsertItem(index, template);
		}

		/// <summary>
		/// Replaces the template at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted. The index is zero-based. Use 0 (zero) to replace the element at the beginning of the collection.</param>
		/// <param name="template">The template that replaces the collection element at the specified index.</param>
		protected override void SetItem(int index, Template template)
		{
			if (template == null)
			{
				throw new ArgumentNullException("template");
			}

			// The replaced template keeps its control link and its place in the designer
			// container.
			this.InitTemplate(template);
			base.SetItem(index, template);
		}

		#endregion

		#region Private.

		// Init the specified template.
		private void InitTemplate(Template template)
		{
			C1TileControl tc = template.TileControl;

			// A template owned by another control throws; one already owned by this control is
			// accepted again.
			if (tc != null && tc != _tc)
			{
				Util.ThrowAlreadyAdded("Template");
			}

			template.SetTileControl(_tc);

			// If the given template is not on the container of the control, add the template to the container.
			if (template.Site == null && _tc.Site != null)
			{
				IContainer cont = _tc.Site.Container;

				if (cont != null)
				{
					cont.Add(template, Util.CreateUniqueName(cont, template.StoredName));
				}
			}
		}

		#endregion
	}
}
