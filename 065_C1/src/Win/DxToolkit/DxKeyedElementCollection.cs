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
			// Key maintenance runs before the item leaves the list, so Items[index] still holds
			// it.
			if (DisposingItems)
			{
				Panel.RemoveFromKeys(Items[index]);
			}
			else
			{
				Panel.CheckOrphanedKeys();
			}
			base.RemoveItem(index);
		}

		protected override void ClearItems()
		{
			// Disposing clears every key at once; a plain clear only checks for orphaned keys.
			if (DisposingItems)
			{
				Panel.ClearKeys();
			}
			else
			{
				Panel.CheckOrphanedKeys();
			}
			base.ClearItems();
		}
	}
}
