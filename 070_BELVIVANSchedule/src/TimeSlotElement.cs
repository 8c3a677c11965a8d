/*
 * Covered element for a time slot whose data context must be a VisualInterval. It records the
 * slot's start and end and refines lane checks by comparing chunk rectangles.
 */
namespace BELVIVAN.Schedule
{
	using System;
	using System.Linq;
	using System.Windows;

	internal class TimeSlotElement : CoveredElement
	{
		public TimeSlotElement(FrameworkElement owner)
			: base(owner)
		{
			VisualInterval interval = owner.DataContext as VisualInterval;
			if (interval == null)
			{
				throw new ArgumentException("DataContext for TimelotElement should be VisualInterval object.");
			}
			this.Start = interval.StartTime;
			this.End = interval.EndTime;
		}

		internal DateTime Start { get; private set; }

		internal DateTime End { get; private set; }

		/// <summary>
		/// Slot length in minutes, used as the divisor when appointment bounds are trimmed inside a
		/// slot.
		/// </summary>
		internal double Scale
		{
			get
			{
				return (this.End - this.Start).TotalMinutes;
			}
		}

		/// <summary>
		/// A lane marked busy counts only if another cover element whose first chunk is in that
		/// lane covers this slot with a chunk that intersects this element's own chunk. The own
		/// chunk is shrunk by half a pixel on each side so rectangles that only touch don't
		/// collide. Appointments that share a slot without overlapping can therefore share a lane.
		/// </summary>
		internal override bool IsBusyLane(int laneNumber, CoverElement el, CoverElementCollection coverElementCollection)
		{
			if (base.IsBusyLane(laneNumber, el, coverElementCollection))
			{
				Rect ownRect = new Rect();
				foreach (CoverElementChunk chunk in el.Chunks)
				{
					if (chunk.CoveredElements.Contains(this))
					{
						ownRect = chunk.TunnelBoundRect;
						ownRect = new Rect(ownRect.X + 0.5, ownRect.Y + 0.5, ownRect.Width - 1, ownRect.Height - 1);
						break;
					}
				}

				int count = coverElementCollection.Count;
				for (int i = 0; i < count; i++)
				{
					CoverElement other = coverElementCollection[i];
					if (other != el && other.Chunks[0].Lane == laneNumber && other.CoveredElements.Contains(this))
					{
						foreach (CoverElementChunk chunk in other.Chunks)
						{
							if (chunk.CoveredElements.Contains(this))
							{
								if (!chunk.TunnelBoundRect.IntersectsWith(ownRect))
								{
									// Only the other element's first chunk covering this slot is
									// compared. On a miss, the next cover element is tried.
									break;
								}
								return true;
							}
						}
					}
				}
			}
			return false;
		}
	}
}
