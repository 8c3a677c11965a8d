using System;
using System.Windows;
using System.Windows.Media;

namespace BELVIVAN.Word
{
	/// <summary>
	/// Information about a drawing element being rendered to a document.
	/// </summary>
	public class DrawingElementEventArgs : EventArgs
	{
		/// <summary>
		/// These fields are set only in the constructor and have no setters, so every handler sees
		/// the same element, bounds and transform.
		/// </summary>
		private FrameworkElement _e;
		private FrameworkElement _root;
		private Rect _bounds;
		private Transform _transform;

		/// <summary>
		/// Initializes a new instance of the <see cref="DrawingElementEventArgs"/> class.
		/// </summary>
		/// <param name="e">Element being rendered.</param>
		/// <param name="root">The root element of the drawing. This may be set to 'null'.</param>
		/// <param name="bounds">Bounds (in pixels) of the element on a printed or exported page.</param>
		/// <param name="documentTransform">The matrix for transforming the rendered document or report to the canvas</param>
		public DrawingElementEventArgs(FrameworkElement e, FrameworkElement root, Rect bounds, Transform documentTransform)
		{
			_e = e;
			// Root may be null, so handlers must check it before use.
			_root = root;
			// Rect is a value type, so the bounds are copied here and later changes to the
			// caller's Rect do not reach this instance.
			_bounds = bounds;
			// The transform is stored by reference, so changes made to that Transform object later
			// are seen through DocumentTransform.
			_transform = documentTransform;
		}

		/// <summary>
		/// Gets the element that is being rendered.
		/// </summary>
		public FrameworkElement Element
		{
			get
			{
				return _e;
			}
		}

		/// <summary>
		/// Gets the root element of the drawing.
		/// This is the root element of the drawing that is being rendered.
		/// </summary>
		public FrameworkElement Root
		{
			get
			{
				return _root;
			}
		}

		/// <summary>
		/// Gets the bounds in pixels of the element on a printed or exported page.
		/// </summary>
		public Rect Bounds
		{
			get
			{
				return _bounds;
			}
		}

		/// <summary>
		/// Gets the matrix for transforming the rendered document or report to the canvas.
		/// </summary>
		public Transform DocumentTransform
		{
			get
			{
				return _transform;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the element and its children should not
		/// be rendered to the Document.
		/// </summary>
		public bool Handled { get; set; }
	}
}
