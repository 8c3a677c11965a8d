using System;

namespace C1.Framework.Drawing.Gdi
{
	/// <summary>
	/// A raw Gdi object, this class is designed to reference an existing gdi object.
	/// </summary>
	public sealed class RawGdiObject : GdiObject
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="RawGdiObject"/> class.
		/// </summary>
		/// <param name="handle">The handle.</param>
		public RawGdiObject(IntPtr handle)
		{
			// The handle belongs to someone else; the finalizer is suppressed so this wrapper
			// never releases it.
			Handle = handle;
			GC.SuppressFinalize(this);
		}
		#endregion

		#region Override methods
		
		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="Gdi.GdiObject"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// do nothing
		}
		#endregion

		#region ICloneable Members
		/// <summary>
		/// Creates a new object that is a copy of the current RawGdiObject.
		/// </summary>
		/// <returns>An object that is a copy of the current instance.</returns>
		public override object Clone()
		{
			// The copy shares the same handle, and since Dispose does nothing, neither copy frees
			// it.
			return base.MemberwiseClone();
		}
		#endregion
	}
}
