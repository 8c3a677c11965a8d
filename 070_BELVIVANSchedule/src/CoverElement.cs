/*
 * Splits one data object's run of covered elements into chunks and places those chunks in one
 * lane. AddCoveredElements reuses one CoveredElement per FrameworkElement from the pane's shared
 * collection, so different cover elements over the same slot share its lane table. BuildChunks
 * groups consecutive elements by direction and gives each chunk its bounds and content.
 * AssignLanes and AdjustLanes later work on the shared lane tables.
 */
namespace BELVIVAN.Schedule
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using C1.Schedule;

	public class CoverElement : DependencyObject
	{
		private readonly object _dataObject;
		private readonly CoverElementChunkCollection _chunks;
		private readonly CoveredElementsCollection _coveredElements;

		public CoverElement(object dataObject)
		{
			if (dataObject == null)
			{
				throw new ArgumentNullException("dataObject");
			}
			this._dataObject = dataObject;
			this._chunks = new CoverElementChunkCollection(this);
			this._coveredElements = new CoveredElementsCollection();
		}

		public object DataObject
		{
			get
			{
				return this._dataObject;
			}
		}

		public CoverElementChunkCollection Chunks
		{
			get
			{
				return this._chunks;
			}
		}

		public CoveredElementsCollection CoveredElements
		{
			get
			{
				return this._coveredElements;
			}
		}

		protected virtual CoveredElement GetCoveredElement(FrameworkElement owner)
		{
			return new CoveredElement(owner);
		}

		/// <summary>
		/// Elements the pane rejects are skipped. An element the pane already holds is reused;
		/// otherwise one from GetCoveredElement is added to the pane first.
		/// </summary>
		internal void AddCoveredElements(ICoverElementsPane pane, IList<FrameworkElement> coveredElements)
		{
			if (coveredElements != null)
			{
				int elementsCount = coveredElements.Count;
				CoveredElementsCollection paneCoveredElements = pane.CoveredElements;
				for (int i = 0; i < elementsCount; i++)
				{
					FrameworkElement element = coveredElements[i];
					if (pane.IsPaneElement(element))
					{
						if (!paneCoveredElements.Contains(element))
						{
							paneCoveredElements.Add(this.GetCoveredElement(element));
						}
						this._coveredElements.Add(paneCoveredElements[element]);
					}
				}
			}
		}

		/// <summary>
		/// A new chunk starts when an element's own orientation changes, or when the step from the
		/// previous start point has no orientation or differs from the chunk's. The breaking
		/// element is not added. The current chunk is closed, the state is reset, and i-- revisits
		/// that element as the first of a fresh chunk.
		/// </summary>
		internal void BuildChunks(CoverElementsPane pane)
		{
			this.Chunks.Clear();

			CoverElementChunk currentChunk = null;
			FrameworkElement lastElement = null;
			Vector lastVector = new Vector();
			Orientation? lastOrientation = null;
			for (int i = 0, count = this.CoveredElements.Count; i < count; i++)
			{
				if (currentChunk == null)
				{
					currentChunk = new CoverElementChunk();
					this.Chunks.Add(currentChunk);
				}
				FrameworkElement curElement = this.CoveredElements[i].Owner;

				Point startRefPoint = pane.GetStartRefPoint(curElement);
				Vector curVector = new Vector(startRefPoint.X, startRefPoint.Y);

				Orientation? elementOrienitation = CoverElementsPane.GetOrientation(curElement);
				bool start = false;
				Orientation? curOrientation;
				if (lastElement == null)
				{
					curOrientation = elementOrienitation;
				}
				else
				{
					var vDelta = Vector.Subtract(curVector, lastVector);
					var chunkOrientation = elementOrienitation;
					if (lastOrientation != elementOrienitation)
					{
						start = elementOrienitation != null;
						chunkOrientation = lastOrientation;
					}
					curOrientation = pane.GetVectorOrientation(vDelta);
					if (!start)
					{
						start = curOrientation == null || curOrientation != chunkOrientation && chunkOrientation != null;
					}
				}

				if (!start)
				{
					currentChunk.CoveredElements.Add(this.CoveredElements[curElement]);
					lastElement = curElement;
					lastVector = curVector;
					lastOrientation = curOrientation;
					currentChunk.Orientation = curOrientation;
				}

				// A chunk is finished when a break is found or at the last element. Only then does
				// it get its bounds and its content.
				if (start || i == count - 1)
				{
					this.SetChunkTunnelBoundRect(pane, currentChunk);
					currentChunk.InitUIandData(this.DataObject, pane);
					if (start)
					{
						currentChunk = null;
						lastElement = null;
						i--;
					}
				}
			}
		}
		/// <summary>
		/// Default bounds run from the first covered element's start point to the last one's end
		/// point.
		/// </summary>
		protected internal virtual void SetChunkTunnelBoundRect(CoverElementsPane pane, CoverElementChunk chunk)
		{
			CoveredElementsCollection cel = chunk.CoveredElements;
			Point start = pane.GetStartRefPoint(cel[0].Owner);
			Point end = pane.GetEndRefPoint(cel[cel.Count - 1].Owner);
			chunk.TunnelBoundRect = new Rect(start, end);
		}

		/// <summary>
		/// Pads every covered element's lane table up to the largest lane count among them. AddLane
		/// fills through index lanes − 1, so all tables end up the same length.
		/// </summary>
		internal void AdjustLanes()
		{
			int lanes = this.CoveredElements.TotalLanes;
			if (lanes > 0)
			{
				int cellsCount = this.CoveredElements.Count;
				lanes--;
				for (int i = 0; i < cellsCount; i++)
				{
					this.CoveredElements[i].AddLane(lanes);
				}
			}
		}

		/// <summary>
		/// Takes the first lane that is free across all covered elements (the lookup also marks it
		/// busy) and puts every chunk in that lane.
		/// </summary>
		internal void AssignLanes(CoverElementCollection coverElementCollection)
		{
			int freeLane = this.CoveredElements.GetFreeLane(this, coverElementCollection);
			for(int i = 0, count = this.Chunks.Count; i < count; i++)
			{
				this.Chunks[i].Lane = freeLane;
			}
		}
	}
}
