using System.Collections.Generic;

using System.Collections;

namespace C1.Win.FenleVel.Design
{
	/// <summary>
	/// General collection of glyph's
	/// </summary>
    internal class GlyphBaseCollection : CollectionBase
	{
		private IGlyphCollectionOwner _owner;

		#region Ctor
		/// <summary>
		/// Initializes a new instance of the GlyphBaseCollection class.
		/// </summary>
		public GlyphBaseCollection(IGlyphCollectionOwner owner)
		{
			_owner = owner;
		}
		#endregion

		#region Methods
		#region Public
		/// <summary>
		/// Adds the specified glyph to this collection
		/// </summary>
		/// <param name="g">The glyph to add to this collection</param>
		/// <returns>The zero-based index of the newly added glyph</returns>
		public int Add(GlyphBase g)
        {		
			// Init runs via AddedToCollection after the insert, so the rebuild from
			// OnInsertComplete happens before Init.
			int index = this.List.Add(g);
			g.AddedToCollection();

			return index;
        }
		/// <summary>
        /// Gets index of the specified glyph in this collection
        /// </summary>
        /// <param name="g">The glyph ot locate in this collection</param>
        /// <returns>The zero-based index of the glyph in this collection, or -1 if the glyph
        /// is not found in this collection</returns>
        public int IndexOf(GlyphBase g)
        {
            // Compares references, not Equals.
            for(int i = 0; i < this.Count; i += 1)
            {
                if (this[i] == g)
                {
                    return i;
                }
            }
            return -1;
        }
		#endregion

		#region EventHandlers
		private void RefreshDesignerGlyphs()
		{
			if(Owner != null && Owner.Manager != null)
			{
				Owner.Manager.RebuildGlyphs();
			}
		}
		/// <summary>
		/// Every insert, replace or remove updates the glyph's Owner, which Parent depends on, and
		/// rebuilds the manager's whole adorner list.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			((GlyphBase)value).Owner = this;
			RefreshDesignerGlyphs();
		    base.OnInsertComplete(index, value);
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			((GlyphBase)newValue).Owner = this;
			((GlyphBase)oldValue).Owner = null;
			RefreshDesignerGlyphs();
			base.OnSetComplete(index, oldValue, newValue);
		}

		protected override void OnRemoveComplete(int index, object value) 
		{
			((GlyphBase)value).Owner = null;
			
			RefreshDesignerGlyphs();
			base.OnRemoveComplete(index, value);
		}
		#endregion
		#endregion
		#region Properties
		#region Public
		/// <summary>
		/// Gets a glyph at the specified index
		/// </summary>
		public GlyphBase this[int index] 
		{
			get {
					return (GlyphBase)this.List[index];

			}
			
			set { this.List[index] = value; }
		}

		public IGlyphCollectionOwner Owner
		{
			get 
			{ return _owner; }
		}
		#endregion
		#endregion
	}
}
