/*
 * Renders chart output through a caller-supplied draw delegate into metafiles or bitmaps of a set
 * size, optionally redrawing the result through ImageAttributes, and saves it to a stream, file or
 * byte array. A zero width or height produces nothing at every entry point. Metafiles are created
 * against the parent control's device context, so the control must be able to create a Graphics.
 * The file and byte-array savers both go through SaveImageToStream, which calls CreateImage. For
 * EMF/WMF with attributes set, the filtered image is built first, parked in _tmpMetafileImage, and
 * then replayed into the stream-backed metafile by a substitute draw delegate.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace C1.Win.C1ChartBase
{
	internal class baseChartImage
	{
		System.Windows.Forms.Control m_parentControl = null;
		/// <summary>
		/// Passed to every Metafile constructor; EmfPlusDual records both EMF+ and plain EMF
		/// records.
		/// </summary>
		System.Drawing.Imaging.EmfType m_emfType = System.Drawing.Imaging.EmfType.EmfPlusDual;
		System.Drawing.Size m_size = Size.Empty;
		/// <summary>
		/// When non-null, each image is drawn a second time through these attributes into a fresh
		/// image of the same kind.
		/// </summary>
		System.Drawing.Imaging.ImageAttributes m_imageAttributes = null;
        /// <summary>
        /// Carries the prepared image from SaveImageToStream to _internalMetafileImageDrawFunc,
        /// which disposes it and clears this field.
        /// </summary>
        private System.Drawing.Image _tmpMetafileImage = null;

		public baseChartImage(Control ctl)
		{
			m_parentControl = ctl;
		}
		
		public baseChartImage(Control ctl, Size sz)
		{
			m_parentControl = ctl;
			m_size = sz;
		}

		public baseChartImage(Control ctl, Size sz, EmfType emfType)
		{
			m_parentControl = ctl;
			m_size = sz;
			m_emfType = emfType;
		}

		public Size Size 
		{
			get { return m_size; }
			set { m_size = value; }
		}

		public EmfType EmfType 
		{
			get { return m_emfType; }
			set { m_emfType = value; }
		}

		public ImageAttributes ImageAttributes
		{
			get { return m_imageAttributes; }
			set { m_imageAttributes = value; }
		}

		/// <summary>
		/// Returns null if no Graphics or HDC can be obtained or the constructor throws; the
		/// control's DC sets the reference resolution, and the frame r is in pixels. With a stream,
		/// the metafile records into it.
		/// </summary>
		private Metafile _makeMetafile(Stream stream, Rectangle r)
		{
            Metafile mf = null;

            Graphics graphics = null;
            try
            {
                graphics = m_parentControl.CreateGraphics();
            }
            catch (Exception) { return mf; }
         
            IntPtr ipDC = new IntPtr(0);
		    try
            {
                ipDC = graphics.GetHdc();
            }
			catch(Exception)
			{
				try
                {
                    if (graphics != null)
                    {
                        graphics.Dispose();
                    }
                }
				catch{ }
				return mf;
			}
			
            try
            {
                if (stream != null)
                {
                    mf = new Metafile(stream, ipDC, r, MetafileFrameUnit.Pixel, m_emfType);
                }
                else
                {
                    mf = new Metafile(ipDC, r, MetafileFrameUnit.Pixel, m_emfType);
                }
            }
			catch(Exception)
			{
			}
            finally
            {
                try
                {
                    // The HDC must be released before the Graphics that produced it is disposed.
                    graphics.ReleaseHdc(ipDC);
                }
                catch{ }
                try
                {
                    graphics.Dispose();
                }
                catch { }
            }
            return mf;
		}

		public Image CreateImage(DrawFunction DrawFunc)
		{
			// A zero size returns null, so callers must check the result.
			if (m_size.Width == 0 || m_size.Height == 0) return null;
			Rectangle r = new Rectangle(Point.Empty, m_size);

			Image bm = _makeMetafile(null, r);
			if (bm != null)
			{
				Graphics g = null;
				try
				{
					g = Graphics.FromImage(bm);
					// Exceptions from the draw delegate are swallowed here, and the metafile is
					// still returned.
					DrawFunc(g, r);
				}
				catch(Exception)
				{
				}
                finally
                {
                    try
                    {
                        if (g != null)
                        {
                            g.Dispose();
                        }
                    }
                    catch { }
                }
			}
			
			// The first image is drawn over the whole rectangle through the attributes into bm2;
			// in the finally block the first image is disposed and bm2 replaces it whenever bm2
			// was created.
			if (bm != null && m_imageAttributes != null)
			{
				Image bm2 = _makeMetafile(null, r);
				if (bm2 != null)
				{
					Graphics g2 = null;
					try
					{
						g2 = Graphics.FromImage(bm2);
						g2.DrawImage(bm, r, r.X, r.Y, r.Width, r.Height, GraphicsUnit.Pixel, m_imageAttributes);
					}
					catch(Exception)
					{
					}
					finally
					{
						if (g2 != null)
						{
							g2.Dispose();
						}
						bm.Dispose();
						bm = bm2;
					}
				}
			}
			return bm;
		}

		public Image CreateImage(DrawFunction DrawFunc, ImageFormat imgfmt)
		{
			if (m_size.Width == 0 || m_size.Height == 0) return null;
			Rectangle r = new Rectangle(Point.Empty, m_size);

			Image bm = null;
			// EMF and WMF get a metafile; any other format gets a Bitmap of m_size, e.g. Png at
			// 400x300 gives Bitmap(400, 300).
			if (imgfmt.Equals(ImageFormat.Emf) || imgfmt.Equals(ImageFormat.Wmf))
				bm = _makeMetafile(null, r);
			else
				bm = new Bitmap(m_size.Width, m_size.Height);

			if (bm != null)
			{
				Graphics g = null;
				try
				{
					g = Graphics.FromImage(bm);
					DrawFunc(g, r);
				}
				catch(Exception)
				{
				}
                finally
                {
                    try
                    {
                        if (g != null)
                        {
                            g.Dispose();
                        }
                    }
                    catch { }
                }
			}

			if (bm != null && m_imageAttributes != null)
			{
				Image bm2 = null;
				// The second pass keeps the same kind of image as the first, so a metafile is not
				// turned into a raster image.
				if (bm is Metafile)
					bm2 = _makeMetafile(null, r);
				else
					bm2 = new Bitmap(m_size.Width, m_size.Height);

				if (bm2 != null)
				{
					Graphics g2 = null;
					try
					{
						g2 = Graphics.FromImage(bm2);
						g2.DrawImage(bm, r, r.X, r.Y, r.Width, r.Height, GraphicsUnit.Pixel, m_imageAttributes);
					}
					catch(Exception)
					{
					}
					finally
					{
						if (g2 != null)
						{
							g2.Dispose();
						}
						bm.Dispose();
						bm = bm2;
					}
				}
			}
			return bm;
		}
		
        /// <summary>
        /// Draws the prepared image unscaled at the origin, then disposes it and clears the field,
        /// so it is replayed only once.
        /// </summary>
        private void _internalMetafileImageDrawFunc(Graphics g, Rectangle r)
        {
            if (_tmpMetafileImage != null)
            {
                try
                {
                    g.DrawImageUnscaled(_tmpMetafileImage, 0,0);
                }
                finally
                {
                    _tmpMetafileImage.Dispose();
                    _tmpMetafileImage = null;
                }
            }
        }

		public void SaveImageToStream(Stream stream, ImageFormat imgfmt, DrawFunction DrawFunc)
		{
			if (m_size.Width == 0 || m_size.Height == 0) return;

			if (imgfmt.Equals(ImageFormat.Emf) || imgfmt.Equals(ImageFormat.Wmf))
			{
                // we need to make image first, which will be inserted 
                // after into Metafile (if image attributes are not empty)
                if (m_imageAttributes != null)
                {
                    _tmpMetafileImage = CreateImage(DrawFunc);
                    if (_tmpMetafileImage != null)
                    {
                        // we created the neccessary image first,
                        // replace draw function to just insert it into new Metafile
                        DrawFunc = new DrawFunction(_internalMetafileImageDrawFunc);
                    }
                }


				Rectangle r = new Rectangle(Point.Empty, m_size);
				// Here the metafile records straight into the caller's stream rather than into
				// memory.
				Metafile mf = _makeMetafile(stream, r);
				if (mf != null)
				{
					Graphics g = null;
					try
					{
						g = Graphics.FromImage(mf);
						DrawFunc(g, r);
						// The metafile is disposed first so its records are complete before the
						// stream is flushed.
						mf.Dispose();
                        g.Dispose();
                        g = null;
                        // Save actual metafile to Stream
						stream.Flush();
					}
					catch(Exception)
					{
                        // need to close metafile in this case
                        try
                        {
                            mf.Dispose();
                        }
                        catch { }
                        try
                        {
                            if (g != null)
                            {
                                g.Dispose();
                            }
                        }
                        catch { }
						// Unlike CreateImage, failures here are rethrown after the metafile and
						// Graphics are closed.
						throw;
					}
				}
			}
			else
			{
				// The raster path renders a Bitmap, saves it in the requested format and disposes
				// it even if Save throws.
				Image bm = CreateImage(DrawFunc, imgfmt);
				if (bm != null)
				{
					try
					{
						bm.Save(stream, imgfmt);
					}
                    finally
                    {
                        bm.Dispose();
                    }
				}
			}
		}

		/// <summary>
		/// File.Create replaces any existing file, and the stream is closed even when saving
		/// throws.
		/// </summary>
		public void SaveImageToFile(string filename, ImageFormat imgfmt, DrawFunction DrawFunc)
		{
            FileStream fs = null;
            try
            {
                fs = File.Create(filename);
                SaveImageToStream(fs, imgfmt, DrawFunc);
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }
		}

		public void SaveImageToByteArray(ref byte[] ByteArray, ImageFormat imgfmt, DrawFunction DrawFunc)
		{
			// Cleared first, so the caller gets null on zero size or when an exception escapes.
			ByteArray = null;
			if (m_size.Width == 0 || m_size.Height == 0) return;

            MemoryStream ms = null;
            try
            {
                ms = new MemoryStream();
                SaveImageToStream(ms, imgfmt, DrawFunc);
                ms.Seek(0, SeekOrigin.Begin);
                // The buffer is sized to the whole stream and filled in one Read after rewinding
                // to the start.
                int siz = (int)ms.Length;
                byte[] brr = new byte[siz];
                ms.Read(brr, 0, (int)(siz));
                ms.Close();
                ms = null;

                ByteArray = brr;
            }
            finally
            {
                if (ms != null)
                {
                    ms.Close();
                }
            }
		}

		/// <summary>
		/// The rectangle passed to the delegate always starts at (0,0) with the image's size.
		/// </summary>
		public delegate void DrawFunction(Graphics e, Rectangle r);
	}

	/// <summary>
	/// Helper class to store/read named types in the .xml file
	/// </summary>
	internal class MemberTypeEncoderHelper : IMemberTypeEncoder
	{
		/// <summary>
		/// Rows pair a Type in column 0 with its stored name in column 1; both lookups scan them
		/// linearly.
		/// </summary>
		object[,] _namedTypes;

		public MemberTypeEncoderHelper(object[,] namedTypes)
		{
			_namedTypes = namedTypes;
		}

		/// <summary>
		/// Matches the object's exact runtime type, not base types; the first matching row wins,
		/// and null is returned if none matches.
		/// </summary>
		public string TypeToString(object o)
		{
			for(int i = _namedTypes.GetLowerBound(0); i <= _namedTypes.GetUpperBound(0); ++i)
			{
				if(((System.Type)_namedTypes[i, 0]).Equals(o.GetType()))
					return (string)_namedTypes[i, 1];
			}
			return null;
		}

		/// <summary>
		/// Name comparison is an exact, case-sensitive string match; null is returned when no row
		/// matches.
		/// </summary>
		public System.Type StringToType(string str)
		{
			for(int i = _namedTypes.GetLowerBound(0); i <= _namedTypes.GetUpperBound(0); ++i)
			{
				if((string)_namedTypes[i, 1] == str)
					return (System.Type)_namedTypes[i, 0];
			}
			return null;
		}
	}

	/// <summary>
	/// Marks a property or field with the way its type is serialized.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field , AllowMultiple = false)]    
	internal class TypeSerializationAttribute : Attribute
	{
		private TypeSerialization _type;

		public TypeSerializationAttribute(TypeSerialization ts)
		{
			this._type = ts;
		}

		public TypeSerialization TypeSerialization 
		{ 
			get { return _type; }
		}

		public override string ToString()
		{
			return _type.ToString();
		}
	}
}
