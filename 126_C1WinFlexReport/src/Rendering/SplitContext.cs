/*
 * Records, per RenderObject, whether keep-together is honored or ignored while bricks are split
 * for a report. AddKeepTogether and IgnoreKeepTogetherFor each create at most one entry per
 * object. HasKeepTogether is true while any entry is still honored, and DisableKeepTogether
 * switches every entry to ignored at once.
 */
using System;
using System.Collections.Generic;
using C1.Win.C1Document;
using System.Collections.ObjectModel;

namespace C1.Win.FlexReport.Rendering
{
	internal class SplitContext
	{
		private class KeepTogetherEntry
		{
			public RenderObject ID;
			public bool IgnoreKeepTogether;
		}

		private class KeepTogetherEntries : KeyedCollection<RenderObject, KeepTogetherEntry>
		{
			protected override RenderObject GetKeyForItem(KeepTogetherEntry item)
			{
				return item.ID;
			}

			/// <summary>
			/// KeyedCollection creates its lookup dictionary only when the first item is added, so
			/// Dictionary is null while empty. This check returns false instead of dereferencing
			/// it.
			/// </summary>
			public bool TryGetValue(RenderObject id, out KeepTogetherEntry value)
			{
				if (this.Dictionary == null)
				{
					value = null;
					return false;
				}

				return this.Dictionary.TryGetValue(id, out value);
			}
		}

		private KeepTogetherEntries _keepTogetherEntries;

		public C1FlexReport Report;

		public SplitContext(C1FlexReport report)
		{
			this.Report = report;
			this._keepTogetherEntries = new KeepTogetherEntries();
		}

		public bool HasKeepTogether()
		{
			foreach (KeepTogetherEntry entry in this._keepTogetherEntries)
			{
				if (!entry.IgnoreKeepTogether)
					return true;
			}
			return false;
		}

		public void DisableKeepTogether()
		{
			foreach (KeepTogetherEntry entry in this._keepTogetherEntries)
			{
				entry.IgnoreKeepTogether = true;
			}
		}

		public bool IsKeepTogetherIgnored(RenderObject id)
		{
			KeepTogetherEntry entry;

			// Objects with no entry report false, meaning not ignored.
			return _keepTogetherEntries.TryGetValue(id, out entry) && entry.IgnoreKeepTogether;
		}
		public void AddKeepTogether(RenderObject id)
		{
			// An object already present is skipped, so an ignore flag set earlier is not reset.
			if (!this._keepTogetherEntries.Contains(id))
			{
				KeepTogetherEntry entry = new KeepTogetherEntry();
				entry.ID = id;
				entry.IgnoreKeepTogether = false;
				this._keepTogetherEntries.Add(entry);
			}
		}

		/// <summary>
		/// Creates the entry when missing, so ignoring works even for objects never added with
		/// AddKeepTogether.
		/// </summary>
		public void IgnoreKeepTogetherFor(RenderObject id)
		{
			KeepTogetherEntry entry;
			if (!_keepTogetherEntries.TryGetValue(id, out entry))
			{
				entry = new KeepTogetherEntry();
				entry.ID = id;
				this._keepTogetherEntries.Add(entry);
			}

			entry.IgnoreKeepTogether = true;
		}
	}
}
