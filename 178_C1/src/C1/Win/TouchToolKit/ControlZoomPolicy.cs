/*
 * Zooms controls that expose their own zoom factor. The first ZoomFont for a control type looks
 * for a writable float or double property named zoomfactor, matched ignoring case, and caches the
 * result per type. For such types the font gets the absolute current font size, ZoomBounds writes
 * the target factor into that property, and CanZoomChildren reports false. Other types fall
 * through to the base policy.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
	public class ControlZoomPolicy : ZoomPolicy
	{
		/// <summary>
		/// Per control type, the zoomfactor descriptor, or null when the type was checked and has
		/// none.
		/// </summary>
		Dictionary<Type, System.ComponentModel.PropertyDescriptor> types = new Dictionary<Type, System.ComponentModel.PropertyDescriptor>();

		public ControlZoomPolicy()
		{
		}

		public override Type TargetType
		{
			get { return typeof(Control); }
		}

		public override void ZoomFont(Control control, ZoomFontInfo infos)
		{
			// For Control with ZoomFactor and must use font size not factor.
			System.ComponentModel.PropertyDescriptor pd;
			if (types.TryGetValue(control.GetType(), out pd))
			{
				if (pd != null)
				{
					control.Font = FontSizeHelper.CreateFontWithSize(control.Font, infos.CurrentFontSize);
					return;
				}
			}
			else
			{
				pd = System.ComponentModel.TypeDescriptor.GetProperties(control).Find("zoomfactor", true);
				if (pd != null)
				{
					if (pd.PropertyType == typeof(float) || pd.PropertyType == typeof(double))
					{
						if (!pd.IsReadOnly)
						{
							types.Add(control.GetType(), pd);
							control.Font = FontSizeHelper.CreateFontWithSize(control.Font, infos.CurrentFontSize);
							return;
						}
					}
				}
				types.Add(control.GetType(), null);
			}
			base.ZoomFont(control, infos);
		}

		public override bool CanZoomChildren(Control control)
		{
			System.ComponentModel.PropertyDescriptor pd;
			if (types.TryGetValue(control.GetType(), out pd))
			{
				if (pd != null)
					return false;
			}
			return base.CanZoomChildren(control);
		}

		public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
		{
			System.ComponentModel.PropertyDescriptor pd;
			// The cache is filled only by ZoomFont, so until that has run for a type, this method
			// and CanZoomChildren treat the type as having no zoomfactor property.
			if (types.TryGetValue(control.GetType(), out pd))
			{
				if (pd != null)
				{
					try
					{
						pd.SetValue(control, infos.TargetFactor);
					}
					catch
					{
					}
				}
			}
			base.ZoomBounds(control, infos);
		}
	}
}
