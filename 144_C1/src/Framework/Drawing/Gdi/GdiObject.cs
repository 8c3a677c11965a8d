using System;
using C1.Framework;
using C1.Framework.Platform;

namespace C1.Framework.Drawing.Gdi
{
	/// <summary>
	/// Defines the base class for all GDI objects.
	/// </summary>
	public abstract partial class GdiObject : MarshalByRefObject, IDisposable, ICloneable
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="GdiObject"/> class.
		/// </summary>
		public GdiObject()
		{
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the handle of GdiObject.
		/// </summary>
		/// <value>The handle.</value>
		public virtual IntPtr Handle
		{
			get
			{
				return _handle;
			}
			protected set
			{
				_handle = value;
			}
		}
		#endregion

		#region Data members

		// The adress of object
		private IntPtr _handle = IntPtr.Zero;

		#endregion

		#region Constructor and Destructor

		~GdiObject()
		{
			// Called by the finalizer with disposing false, so only unmanaged state may be touched
			// in that path.
			this.Dispose(false);
		}

		#endregion

		#region IDisposable Members
		public void Dispose()
		{
			// The finalizer is suppressed before disposing, so the handle is never released twice
			// by this object.
			GC.SuppressFinalize(this);
			this.Dispose(true);
		}
		#endregion

		#region ICloneable Members
		/// <summary>
		/// Creates a new object that is a copy of the current GdiObject.
		/// </summary>
		/// <returns>An object that is a copy of the current instance.</returns>
		public abstract object Clone();
		#endregion
	}
}
