/*
 * Places an appointment's chunk at its real start and end times inside its first and last time
 * slots, not at whole slot edges. The covered slots are created as TimeSlotElement instances,
 * which carry the start, end and minute length this trim needs.
 */
namespace BELVIVAN.Schedule
{
	using System.Windows;
	using System.Windows.Controls;
	using C1.Schedule;

	internal class AppointmentElement : CoverElement
	{
		public AppointmentElement(Appointment appointment)
			: base(appointment)
		{
		}

		protected override CoveredElement GetCoveredElement(FrameworkElement owner)
		{
			return new TimeSlotElement(owner);
		}

		protected internal override void SetChunkTunnelBoundRect(CoverElementsPane pane, CoverElementChunk chunk)
		{
			Appointment appointment = this.DataObject as Appointment;
			// Appointments being edited, and data objects that are not appointments, keep the
			// whole-slot bounds from the base class.
			if (appointment == null || appointment.IsEdit)
			{
				base.SetChunkTunnelBoundRect(pane, chunk);
				return;
			}

			TimeSlotElement firstSlot = chunk.CoveredElements[0] as TimeSlotElement;
			TimeSlotElement lastSlot = chunk.CoveredElements[chunk.CoveredElements.Count - 1] as TimeSlotElement;
			Point start = pane.GetStartRefPoint(firstSlot.Owner);
			Point end = pane.GetEndRefPoint(lastSlot.Owner);

			if (appointment.Start > firstSlot.Start)
			{
				double minSize = pane.GetMinElementSize();
				// Fraction of the first slot that passes before the appointment starts. A
				// 30-minute slot from 9:00 with a 9:10 start gives 10 / 30, so the start moves a
				// third of the slot's size.
				double ratio = (appointment.Start.TimeOfDay.TotalMinutes - firstSlot.Start.TimeOfDay.TotalMinutes) / firstSlot.Scale;
				if (chunk.Orientation == Orientation.Vertical)
				{
					start.Y += firstSlot.Owner.ActualHeight * ratio;
					// Keeps the trimmed span at least the pane's minimum element size by pulling
					// the start back toward the end.
					if (end.Y - start.Y < minSize)
					{
						start.Y = end.Y - minSize;
					}
				}
				else
				{
					start.X += firstSlot.Owner.ActualWidth * ratio;
					if (end.X - start.X < minSize)
					{
						start.X = end.X - minSize;
					}
				}
			}

			if (appointment.End < lastSlot.End)
			{
				double minSize = pane.GetMinElementSize();
				// Zero or negative fraction by which the end is pulled back. A 10:00–10:30 slot
				// with a 10:20 end gives (20 − 30) / 30 = −1/3.
				double ratio = (appointment.End.Subtract(lastSlot.Start).TotalMinutes - lastSlot.Scale) / lastSlot.Scale;
				if (chunk.Orientation == Orientation.Vertical)
				{
					end.Y += firstSlot.Owner.ActualHeight * ratio;
					if (end.Y - start.Y < minSize)
					{
						end.Y = start.Y + minSize;
					}
				}
				else
				{
					end.X += firstSlot.Owner.ActualWidth * ratio;
					if (end.X - start.X < minSize)
					{
						end.X = start.X + minSize;
					}
				}
			}

			chunk.TunnelBoundRect = new Rect(start, end);
		}
	}
}
