namespace C1.Win.DxToolkit
{
	/// <summary>
	/// Variant whose panel keeps a key lookup that must follow removals and replacements.
	/// </summary>
	internal class DxKeyedElementCollection : DxElementCollection
	{
		internal DxKeyedElementCollection(DxBasePanel panel)
			: base(panel)
		{
		}

		protected override void SetItem(int index, DxElement element)
		{
			base.SetItem(index, element);
			Panel.CheckOrphanedKeys();
		}

		protected override void RemoveItem(int index)
		{
			// Keys of a disposed item are removed before it leaves the list, so Items[index] still
			// holds it.
			if (DisposingItems)
			{
				Panel.RemoveFromKeys(Items[index]);
			}
			base.RemoveItem(index);
			if (!DisposingItems)
			{
				Panel.CheckOrphanedKeys();
			}
		}

		protected override void ClearItems()
		{
			// Disposing clears every key at once; a plain clear only checks for orphaned keys.
			if (DisposingItems)
			{
				Panel.ClearKeys();
			}
			base.ClearItems();
			if (!DisposingItems)
			{
				Panel.CheckOrphanedKeys();
			}
		}
	}
}
