/*
 * Holds the inputs to a split pass: RequestedSplitPosition says where to cut, and SplitContext
 * records which render objects asked to be kept together and which of those requests are now
 * ignored.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Collections.Generic;
using BELVIVAN.Document;
using BELVIVAN.Document.Rendering;
using BELVIVAN.Document.Util;

namespace BELVIVAN.Report.Rendering
{
	struct RequestedSplitPosition
	{
		public double Position;
		public Break Break;
		public double AfterPosition;

		/// <summary>
		/// The position is copied from the break, so Position and Break.Position agree when the
		/// split is built from a break.
		/// </summary>
		public RequestedSplitPosition(Break brk, double afterPosition)
		{
			Break = brk;
			Position = Break.Position;
			AfterPosition = afterPosition;
		}

		public RequestedSplitPosition(double position, double afterPosition)
		{
			Position = position;
			Break = null;
			AfterPosition = afterPosition;
		}
	}

	class SplitContext
	{
		#region KeepTogether

		class KeepTogetherEntry
		{
			public RenderObject ID;
			public bool IgnoreKeepTogether;
		}

		class KeepTogetherEntries : KeyedCollection<RenderObject, KeepTogetherEntry>
		{
			protected override RenderObject GetKeyForItem(KeepTogetherEntry item)
			{
				return item.ID;
			}

			public bool TryGetValue(RenderObject id, out KeepTogetherEntry value)
			{
				// KeyedCollection can have no lookup dictionary, so this guard returns false
				// instead of dereferencing null.
				if (Dictionary == null)
				{
					value = null;
					return false;
				}
				else
					return Dictionary.TryGetValue(id, out value);
			}
		}

		KeepTogetherEntries _keepTogetherEntries;

		#endregion KeepTogether

		public FlexReport Report;

		public SplitContext(FlexReport report)
		{
			Report = report;
			_keepTogetherEntries = new KeepTogetherEntries();
		}

		#region KeepTogether
		/// <summary>
		/// True only if at least one entry is still honoured; an empty collection gives false.
		/// </summary>
		public bool HasKeepTogether()
		{
			foreach (KeepTogetherEntry entry in _keepTogetherEntries)
			{
				if (!entry.IgnoreKeepTogether)
					return true;
			}
			return false;
		}

		public void DisableKeepTogether()
		{
			foreach (KeepTogetherEntry entry in _keepTogetherEntries)
			{
				entry.IgnoreKeepTogether = true;
			}
		}

		public bool IsKeepTogetherIgnored(RenderObject id)
		{
			KeepTogetherEntry entry;
			return (_keepTogetherEntries.TryGetValue(id, out entry) && entry.IgnoreKeepTogether);
		}

		/// <summary>
		/// A duplicate call leaves the existing entry untouched, including an ignore flag set
		/// earlier.
		/// </summary>
		public void AddKeepTogether(RenderObject id)
		{
			if (!_keepTogetherEntries.Contains(id))
			{
				_keepTogetherEntries.Add(new KeepTogetherEntry { ID = id, IgnoreKeepTogether = false });
			}
		}

		/// <summary>
		/// A missing entry is created here, so an ignore request made before AddKeepTogether is
		/// remembered, and a later AddKeepTogether does not reset it.
		/// </summary>
		public void IgnoreKeepTogetherFor(RenderObject id)
		{
			KeepTogetherEntry entry;
			if (!_keepTogetherEntries.TryGetValue(id, out entry))
			{
				entry = new KeepTogetherEntry { ID = id };
				_keepTogetherEntries.Add(entry);
			}
			entry.IgnoreKeepTogether = true;
		}

		#endregion //KeepTogether

	}

	class SplitPositionBase
	{
		public double Position;

		/// <summary>
		/// The protected constructor means only derived split-position types are created.
		/// </summary>
		protected SplitPositionBase()
		{
		}
	}
}
