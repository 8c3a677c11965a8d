/*
 * Keeps one optional PageLayout per value of PageLayoutKindEnum in an array indexed by the enum's
 * integer value. Default is created in the constructor, and the other slots stay null until set.
 * The indexer handles ownership: it detaches the old layout and makes this object the new layout's
 * Owner. A RenderSection owns the instance and supplies Document.
 */
using System;
using System.ComponentModel;

namespace BELVIVAN.Document
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PageLayouts : OwnedObject, IDocumentObjectOwner
	{
		/// <summary>
		/// The array has one slot per enum value. The indexer casts the kind to an int to pick the
		/// slot, so the values are expected to run from zero upward without gaps.
		/// </summary>
		private PageLayout[] _layouts = new PageLayout[Enum.GetValues(typeof(PageLayoutKindEnum)).Length];

		public PageLayouts()
		{
			this[PageLayoutKindEnum.Default] = new PageLayout();
		}

		public override object CreateSame()
		{
			return new PageLayouts();
		}

		public override void AssignFrom(object source)
		{
			// handle null
			PageLayouts layouts = source as PageLayouts;
			if (layouts != null)
			{
				// Mirrors the source slot by slot. An empty source slot detaches and clears ours.
				// A filled one is copied into our existing layout, or into a new layout first
				// attached through the indexer so that its Owner is set.
				for (int i = 0; i < layouts._layouts.Length; i++)
				{
					PageLayout pl = layouts._layouts[i];
					if (pl == null)
					{
						if (_layouts[i] != null)
						{
							_layouts[i].Owner = null;
							_layouts[i] = null;
						}
					}
					else
					{
						if (_layouts[i] == null)
							this[(PageLayoutKindEnum)i] = new PageLayout();
						this[(PageLayoutKindEnum)i].AssignFrom(pl);
					}
				}
			}
		}
		/// <summary>
		/// Asks each non-null layout in index order and returns the first match, or null if none is
		/// found.
		/// </summary>
		public RenderObject FindRenderObject(string name)
		{
			for (int l = 0; l < _layouts.Length; l++)
			{
				if (_layouts[l] != null)
				{
					RenderObject ro = _layouts[l].FindRenderObject(name);
					if (ro != null)
						return ro;
				}
			}
			return null;
		}

		public C1Document Document
		{
			get
			{
				if (Owner != null)
					return Owner.Document;
				else
					return null;
			}
		}
		public new RenderSection Owner
		{
			get
			{
				return (RenderSection)base.Owner;
			}
			internal set
			{
				base.Owner = value;
			}
		}

		public PageLayout this[PageLayoutKindEnum kind]
		{
			get
			{
				return _layouts[(int)kind];
			}
			set
			{
				// ignore if not actually changing value
				PageLayout old = _layouts[(int)kind];
				if (old == value)
					return;

				// reset owner on old layout
				if (old != null)
					old.Owner = null;

				// set new value
				_layouts[(int)kind] = value;

				// set owner on new layout
				if (_layouts[(int)kind] != null)
					_layouts[(int)kind].Owner = this;
			}
		}
		/// <summary>
		/// FirstPage, LastPage, EvenPages, OddPages and Default are shorthands for the indexer with
		/// a fixed kind, so they keep the same ownership rules.
		/// </summary>
		public PageLayout FirstPage
		{
			get
			{
				return this[PageLayoutKindEnum.FirstPage];
			}
			set
			{
				this[PageLayoutKindEnum.FirstPage] = value;
			}
		}
		public PageLayout LastPage
		{
			get
			{
				return this[PageLayoutKindEnum.LastPage];
			}
			set
			{
				this[PageLayoutKindEnum.LastPage] = value;
			}
		}
		public PageLayout EvenPages
		{
			get
			{
				return this[PageLayoutKindEnum.EvenPages];
			}
			set
			{
				this[PageLayoutKindEnum.EvenPages] = value;
			}
		}
		public PageLayout OddPages
		{
			get
			{
				return this[PageLayoutKindEnum.OddPages];
			}
			set
			{
				this[PageLayoutKindEnum.OddPages] = value;
			}
		}
		public PageLayout Default
		{
			get
			{
				return this[PageLayoutKindEnum.Default];
			}
			set
			{
				this[PageLayoutKindEnum.Default] = value;
			}
		}
	}
}
