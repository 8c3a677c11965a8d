/*
 * One visible piece of a cover element: a content control whose bounds, orientation and lane are
 * set during layout, and whose content and template come from the pane's host. The owner's chunk
 * list sets Owner. IsFirst and IsLast read that list, and GetMouseAction combines them with the
 * orientation to choose between moving and resizing either end.
 */
namespace BELVIVAN.Schedule
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using Cursor = System.Windows.Input.Cursor;
	using Cursors = System.Windows.Input.Cursors;

	public class CoverElementChunk : ContentControl
	{
		#region Fields

		/// <summary>
		/// Pixel widths of the move strip along the left edge and of the resize strips at the
		/// chunk's ends.
		/// </summary>
		private const double _moveAreaWidth = 8;
		private const double _resizeAreaWidth = 7;
		private readonly CoveredElementsCollection _coveredElements;
		private Orientation? _orientation;
		private CoverElement _owner;
		private Rect _tunnelBoundRect = Rect.Empty;
		private Rect _drawRect = Rect.Empty;
		private static Cursor dragCursor = Cursors.SizeAll;
		private int _lane = -1;

		#endregion Fields

		#region Constructors

		public CoverElementChunk()
		{
			this._coveredElements = new CoveredElementsCollection();
			// Marks bring-into-view requests handled so they stop here instead of bubbling to
			// ancestors such as a ScrollViewer.
			RequestBringIntoView += new RequestBringIntoViewEventHandler(CoverElementChunk_RequestBringIntoView);
		}

		private void CoverElementChunk_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
		{
			e.Handled = true;
		}

		#endregion Constructors

		#region Public

		/// <summary>
		/// Gets the <see cref="CoverElement"/> that owns this chunk.
		/// </summary>
		public CoverElement Owner
		{
			get
			{
				return this._owner;
			}
		}

		/// <summary>
		/// Gets a <see cref="CoveredElementsCollection"/> of the elements covered by this chunk.
		/// </summary>
		public CoveredElementsCollection CoveredElements
		{
			get
			{
				return this._coveredElements;
			}
		}

		/// <summary>
		/// Gets a boolean value that identifies the first chunk in a chain.
		/// </summary>
		public bool IsFirst
		{
			get
			{
				// A chunk without an owner is neither first nor last, so it offers no resize
				// areas.
				return this._owner != null && this._owner.Chunks.IndexOf(this) == 0;
			}
		}

		/// <summary>
		/// Gets a boolean value that identifies the last chunk in a chain.
		/// </summary>
		public bool IsLast
		{
			get
			{
				return this._owner != null && this._owner.Chunks.IndexOf(this) == this._owner.Chunks.Count - 1;
			}
		}

		#endregion Public

		#region Internal

		/// <summary>
		/// Set by BuildChunks. Null means no direction was found, and GetMouseAction then reports
		/// no action.
		/// </summary>
		internal Orientation? Orientation
		{
			get
			{
				return this._orientation;
			}
			set
			{
				this._orientation = value;
			}
		}

		internal Rect TunnelBoundRect
		{
			get
			{
				return this._tunnelBoundRect;
			}
			set
			{
				this._tunnelBoundRect = value;
			}
		}

		internal Rect DrawRect
		{
			get
			{
				return this._drawRect;
			}
			set
			{
				this._drawRect = value;
			}
		}

		internal int Lane
		{
			get
			{
				return this._lane;
			}
			set
			{
				this._lane = value;
			}
		}

		internal void SetOwner(CoverElement owner)
		{
			this._owner = owner;
		}

		/// <summary>
		/// Checks run in order: first-chunk areas, then last-chunk areas, then the default Move. A
		/// single chunk that is both first and last therefore gets both ends. For a single
		/// horizontal chunk 100 wide: X = 5 resizes the beginning, X = 12 moves, X = 95 resizes the
		/// end, and X = 50 moves with a null cursor.
		/// </summary>
		internal CoverPaneChunkActionEnum GetMouseAction(Point position, out Cursor cursor)
		{
			cursor = null;

			if (this.Orientation.HasValue)
			{
				if (this.IsFirst)
				{
					if (this.Orientation.Value == System.Windows.Controls.Orientation.Vertical)
					{
						// In a vertical first chunk, the left move strip wins over the top resize
						// strip where the two overlap.
						if (position.X <= _moveAreaWidth)
						{
							cursor = dragCursor;
							return CoverPaneChunkActionEnum.Move;
						}
						if (position.Y <= _resizeAreaWidth)
						{
							cursor = Cursors.SizeNS;
							return CoverPaneChunkActionEnum.ResizeBeginning;
						}
					}
					else
					{
						if (position.X <= _resizeAreaWidth)
						{
							cursor = Cursors.SizeWE;
							return CoverPaneChunkActionEnum.ResizeBeginning;
						}
						// Horizontal first chunks put the move strip right after the resize strip,
						// reaching 15 pixels in.
						if (position.X <= _moveAreaWidth * 2 - 1)
						{
							cursor = dragCursor;
							return CoverPaneChunkActionEnum.Move;
						}
					}
				}
				if (this.IsLast)
				{
					if (this.Orientation.Value == System.Windows.Controls.Orientation.Vertical)
					{
						if (position.X <= _moveAreaWidth)
						{
							cursor = dragCursor;
							return CoverPaneChunkActionEnum.Move;
						}
						if (position.Y >= this.ActualHeight - _resizeAreaWidth)
						{
							cursor = Cursors.SizeNS;
							return CoverPaneChunkActionEnum.ResizeEnding;
						}
					}
					else
					{
						if (position.X >= this.ActualWidth - _resizeAreaWidth)
						{
							cursor = Cursors.SizeWE;
							return CoverPaneChunkActionEnum.ResizeEnding;
						}
					}
				}
				// Elsewhere the chunk still moves, but the drag cursor appears only inside the
				// left strip.
				if (position.X <= _moveAreaWidth)
				{
					cursor = dragCursor;
				}
				return CoverPaneChunkActionEnum.Move;
			}
			return CoverPaneChunkActionEnum.None;
		}

		/// <summary>
		/// Does nothing without a host. The data context is also set as content so the host's
		/// template binds to it, and the current template stays when the host returns null.
		/// </summary>
		internal void InitUIandData(object dataObject, CoverElementsPane pane)
		{
			ICoverPaneHost host = pane.Host;
			if (host != null)
			{
				this.DataContext = host.GetChunkDataContext(pane, dataObject, this.CoveredElements.Elements);
				this.Content = this.DataContext;
				DataTemplate chunkTempate = host.GetChunkDataTemplate(pane, this);
				if (chunkTempate != null)
				{
					this.ContentTemplate = chunkTempate;
				}
			}
		}
		#endregion Internal
	}
}
