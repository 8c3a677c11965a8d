/*
 * Base zoom policy: Initialize and Terminate bracket a zoom of each control, and ZoomBounds and
 * ZoomFont do the scaling that subclasses extend and mostly chain to. By default a control and its
 * children may be zoomed, and its Controls collection is reported as the children.
 */
namespace C1.Win.TouchToolKit
{
	using System;
	using System.Collections.Generic;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Windows.Forms;

	public abstract class ZoomPolicy
	{
		private bool enabled = true;

		protected ZoomPolicy()
		{
		}

		[Browsable(false)]
		public abstract Type TargetType { get; }

		[DefaultValue(true)]
		public bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				enabled = value;
			}
		}

		internal virtual string TargetTypeFullName
		{
			get { return "Control"; }
		}

		internal bool MatchesTargetType(Type t)
		{
			// Match is by exact type, so subclasses of TargetType do not match; the name is
			// compared only when TargetType is null.
			if (TargetType != null)
				return TargetType == t;
			return TargetTypeFullName == t.FullName;
		}

		public virtual bool CanZoom(Control control)
		{
			return true;
		}

		public virtual bool CanZoomChildren(Control control)
		{
			return true;
		}

		public virtual void ZoomBounds(Control control, ZoomBoundsInfo infos)
		{
			Rectangle bounds = infos.Zoom(infos.CurrentBounds);

			// Limits are zoomed before SetBounds so the new bounds are not clamped by the old
			// ones; empty sizes mean no limit and stay empty.
			if (!control.MaximumSize.IsEmpty)
				control.MaximumSize = infos.Zoom(control.MaximumSize);
			if (!control.MinimumSize.IsEmpty)
				control.MinimumSize = infos.Zoom(control.MinimumSize);

			control.SetBounds(bounds.X, bounds.Y, bounds.Width, bounds.Height);
			ControlScaler.ScalePadding(control, infos.CurrentFactor, infos.TargetFactor);
		}

		public virtual void ZoomFont(Control control, ZoomFontInfo infos)
		{
			try
			{
				control.Font = infos.Zoom(control.Font);
			}
			catch
			{
			}
		}

		public virtual void Initialize(Control control)
		{
		}

		public virtual void Terminate(Control control)
		{
		}

		public static bool ShouldSerializeValue(object obj, string propertyName)
		{
			// propertyName must name a property of obj; otherwise the indexer gives null and the
			// call throws.
			return TypeDescriptor.GetProperties(obj)[propertyName].ShouldSerializeValue(obj);
		}

		public virtual IEnumerable<Control> GetChildren(Control control) 
		{ 
			foreach(Control child in control.Controls) 
				yield return child;
		}
	}
}
