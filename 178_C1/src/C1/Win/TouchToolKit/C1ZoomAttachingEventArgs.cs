using System;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Provides data for the <see cref='C1Zoom.ZoomAttaching'/> event.
	/// </summary>
	public class C1ZoomAttachingEventArgs : System.EventArgs
	{
		/// <summary>
		/// These arguments only carry the zoom component and the form, and handlers can set Cancel.
		/// </summary>
		private C1Zoom _gcZoom;
		private Form _form;
		/// <summary>
		/// Starts false, so the form is attached unless a handler sets Cancel to true.
		/// </summary>
		private bool _cancel;

		/// <summary>
		/// The <see cref="C1ZoomAttachingEventArgs"/> constructor.
		/// </summary>
		/// <param name="gcZoom"><see cref="C1.Win.TouchToolKit.C1Zoom"/></param>
		/// <param name="form"><see cref="System.Windows.Forms.Form"/></param>
		public C1ZoomAttachingEventArgs(C1Zoom gcZoom, Form form)
		{
			_gcZoom = gcZoom;
			_form = form;
		}

		/// <summary>
		/// Gets the <see cref="C1.Win.TouchToolKit.C1Zoom"/> component.
		/// </summary>
		public C1Zoom GcZoom { get { return _gcZoom; } }

		/// <summary>
		/// Gets the <see cref="System.Windows.Forms.Form"/> whcih is attaching to the <see cref="C1.Win.TouchToolKit.C1Zoom"/>.
		/// </summary>
		public Form Form { get { return _form; } }

		/// <summary>
		/// Gets or sets whether the zoom cancels to attach.
		/// </summary>
		public bool Cancel { get { return _cancel; } set { _cancel = value; } }
	}

	/// <summary>
	/// Provides data for the <see cref='C1Zoom.ZoomAttached'/> event.
	/// </summary>
	public class C1ZoomAttachedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Raised after the form is attached, so there is no Cancel here.
		/// </summary>
		private C1Zoom _gcZoom;
		private Form _form;

		/// <summary>
		/// The <see cref="C1ZoomAttachedEventArgs"/> constructor.
		/// </summary>
		/// <param name="gcZoom"><see cref="C1.Win.TouchToolKit.C1Zoom"/></param>
		/// <param name="form"><see cref="System.Windows.Forms.Form"/></param>
		public C1ZoomAttachedEventArgs(C1Zoom gcZoom, Form form)
		{
			_gcZoom = gcZoom;
			_form = form;
		}

		/// <summary>
		/// Gets the <see cref="C1.Win.TouchToolKit.C1Zoom"/> component.
		/// </summary>
		public C1Zoom GcZoom { get { return _gcZoom; } }

		/// <summary>
		/// Gets the <see cref="System.Windows.Forms.Form"/> whcih is attaching to the <see cref="C1.Win.TouchToolKit.C1Zoom"/>.
		/// </summary>
		public Form Form { get { return _form; } }
	}

	/// <summary>
	/// Provides data for the <see cref='C1Zoom.ZoomDetached'/> event.
	/// </summary>
	public class C1ZoomDetachedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Carries the same pair as the attach events, but there is nothing left to cancel after
		/// detaching.
		/// </summary>
		private C1Zoom _gcZoom;
		private Form _form;

		/// <summary>
		/// The <see cref="C1ZoomDetachedEventArgs"/> constructor.
		/// </summary>
		/// <param name="gcZoom"><see cref="C1.Win.TouchToolKit.C1Zoom"/></param>
		/// <param name="form"><see cref="System.Windows.Forms.Form"/></param>
		public C1ZoomDetachedEventArgs(C1Zoom gcZoom, Form form)
		{
			_gcZoom = gcZoom;
			_form = form;
		}

		/// <summary>
		/// Gets the <see cref="C1.Win.TouchToolKit.C1Zoom"/> component.
		/// </summary>
		public C1Zoom GcZoom { get { return _gcZoom; } }

		/// <summary>
		/// Gets the <see cref="System.Windows.Forms.Form"/> whcih is attaching to the <see cref="C1.Win.TouchToolKit.C1Zoom"/>.
		/// </summary>
		public Form Form { get { return _form; } }
	}    
}
