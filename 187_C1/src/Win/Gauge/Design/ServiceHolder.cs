/*
 * Gathers the Windows Forms designer services for one C1Gauge and keeps the designer's shared
 * state. That state is the current element selection, the hovered element, the status glyph and
 * whether the control itself is selected. CreateInstance returns null unless the gauge is sited
 * and the host, change, selection, behavior and designer-action services all exist. Menu,
 * serialization and event-binding services are optional and are reported together through
 * SupportsMenuService. Helpers convert gauge coordinates to the adorner window for invalidation
 * and hit tests, wrap component-change notifications, and use reflection to check whether the
 * Visual Studio debugger is running.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Collections.Generic;
using System.Security.Permissions;
using C1.Win.Gauge;

namespace C1.Win.Gauge.Design
{
	internal class ServiceHolder
	{
		private C1Gauge _container;
		private C1GaugeDesigner _designer;
		private IDesignerHost _designerHost;
		private IComponentChangeService _changeService;
		private ISelectionService _selectionService;
		private BehaviorService _behaviorService;
		private DesignerActionUIService _actionUIService;
		private IMenuCommandService _menuService;
		private IDesignerSerializationService _serializationService;
		private IEventBindingService _eventBindingService;
		private StatusGlyph _statusGlyph;
		private C1GaugeBase _hovering;
		private List<C1GaugeBase> _selection;
		private bool _supportsMenuService;
		private bool _controlSelected;

		/// <summary>
		/// Initializes a new instance of the <see cref="ServiceHolder" /> class.
		/// </summary>
		private ServiceHolder(ISite site)
		{
			// Any lookup may return null; CreateInstance checks the required services before
			// returning the instance.
			_designerHost = (IDesignerHost)site.GetService(typeof(IDesignerHost));
			_changeService = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
			_selectionService = (ISelectionService)site.GetService(typeof(ISelectionService));
			_behaviorService = (BehaviorService)site.GetService(typeof(BehaviorService));
			_actionUIService = (DesignerActionUIService)site.GetService(typeof(DesignerActionUIService));
			_menuService = (IMenuCommandService)site.GetService(typeof(IMenuCommandService));
			_serializationService = (IDesignerSerializationService)site.GetService(typeof(IDesignerSerializationService));
			_eventBindingService = (IEventBindingService)site.GetService(typeof(IEventBindingService));

			// Menu commands need all three services, so any one missing turns that support off.
			_supportsMenuService = (_menuService != null) && (_serializationService != null) && (_eventBindingService != null);

			_selection = new List<C1GaugeBase>();
		}

		/// <summary>
		/// Creates an instance of class <see cref="ServiceHolder" />.
		/// </summary>
		internal static ServiceHolder CreateInstance(C1Gauge container, C1GaugeDesigner designer)
		{
			ISite site = container.Site;
			if (site != null)
			{
				ServiceHolder sh = new ServiceHolder(site);

				// Container and designer are assigned only after the checks pass, so every
				// returned instance has both set.
				if ((sh.DesignerHost != null) && (sh.ChangeService != null) &&
					(sh.SelectionService != null) && (sh.BehaviorService != null) &&
					(sh.ActionUIService != null))
				{
					sh._container = container;
					sh._designer = designer;

					return sh;
				}
			}
			return null;
		}

		#region Services accesibility

		internal C1Gauge C1Gauge
		{
			get { return _container; }
		}

		internal C1GaugeDesigner Designer
		{
			get { return _designer; }
		}

		internal IDesignerHost DesignerHost
		{
			get { return _designerHost; }
		}

		internal IComponentChangeService ChangeService
		{
			get { return _changeService; }
		}

		internal ISelectionService SelectionService
		{
			get { return _selectionService; }
		}

		internal BehaviorService BehaviorService
		{
			get { return _behaviorService; }
		}

		internal DesignerActionUIService ActionUIService
		{
			get { return _actionUIService; }
		}

		internal IMenuCommandService MenuService
		{
			get { return _menuService; }
		}

		internal IDesignerSerializationService SerializationService
		{
			get { return _serializationService; }
		}

		internal IEventBindingService EventBindingService
		{
			get { return _eventBindingService; }
		}

		internal bool SupportsMenuService
		{
			get { return _supportsMenuService; }
		}

		#endregion Services accesibility

		internal StatusGlyph StatusGlyph
		{
			get { return _statusGlyph; }
			set { _statusGlyph = value; }
		}

		internal Point ControlToAdornerOffset
		{
			// This is the gauge's location in adorner window coordinates, recomputed on every
			// read.
			get { return _behaviorService.ControlToAdornerWindow(_container); }
		}

		internal C1GaugeBase Hovering
		{
			get { return _hovering; }
			set { _hovering = value; }
		}

		internal List<C1GaugeBase> Selection
		{
			get { return _selection; }
		}

		internal bool ControlSelected
		{
			get { return _controlSelected; }
			set { _controlSelected = value; }
		}

		internal void HideUI()
		{
			_actionUIService.HideUI(_container);
		}

		internal bool Changing(PropertyDescriptor pd)
		{

			// An InvalidOperationException from the change service is shown to the user and
			// reported as false so the caller can skip the change; other exceptions propagate.
			try
			{
				_changeService.OnComponentChanging(_container, pd);
			}
			catch (InvalidOperationException ivoex)
			{
				_designer.DisplayExceptionMessage(ivoex);
				return false;
			}
			return true;
		}

		internal void Changed(PropertyDescriptor pd)
		{
			// Old and new values are passed as null, so only the component and the property
			// descriptor are reported.
			_changeService.OnComponentChanged(_container, pd, null, null);
		}

        internal bool BelongsToGauge(Point p)
        {
            // The loop walks from the gauge up through its parents and stops before the top-level
            // control, which has no parent; for a gauge on a panel on a form, it checks the gauge
            // within the panel and then the panel within the form.
            for (Control ctrl = _container; ctrl.Parent != null; ctrl = ctrl.Parent)
            {
                // The point fails if any level is hidden or is covered at p by a sibling above it.
                if (!ctrl.Visible || HasControlsOver(ctrl, p))
                { return false; }
            }
            return true;
        }

		// returns true when some visible sibling located above the control covers the point
        private bool HasControlsOver(Control ctrl, Point p)
        {
	        bool res = false;
			// Controls earlier in the parent's collection are higher in z-order, so the scan stops
			// on reaching ctrl itself.
			foreach (Control c in ctrl.Parent.Controls)
			{
				if (c == ctrl)
				{ break; }
				if (c.Visible)
				{
					Point op = _behaviorService.ControlToAdornerWindow(c);
					Rectangle r = c.Bounds;
					// Bounds are moved into adorner coordinates to match p, then widened by 2
					// pixels per side; a 100×20 sibling at adorner (50,40) covers x from 48 up to
					// 152 and y from 38 up to 62.
					r.X = op.X;
					r.Y = op.Y;
					r.Inflate(2, 2);
					if (r.Contains(p))
					{
						res = true;
						break;
					}
				}
			}
			return res;
		}

		#region internal

		internal void InvalidateGauge(C1GaugeBase gauge)
		{
			// Empty bounds mean the element has no area, so nothing is invalidated.
			Rectangle rect = gauge.Bounds;
			if (!rect.IsEmpty)
			{
				Point offset = _behaviorService.ControlToAdornerWindow(_container);
				rect.Offset(offset.X, offset.Y);
				// The rectangle is converted to adorner coordinates and enlarged so the repainted
				// area reaches 5 pixels beyond each edge of the element.
				rect.Inflate(5, 5);
				_behaviorService.Invalidate(rect);
			}
		}

		#region Selection

		internal bool IsSelected(C1GaugeBase gauge)
		{
			bool s = false;
			// This is a linear scan of the selection list.
			for (int i = 0; i < _selection.Count; i++)
			{
				if (_selection[i] == gauge)
				{
					s = true;
					break;
				}
			}
			return s;
		}

		internal void UpdateStatus(string text)
		{
			// Remeasuring and repainting are skipped when the text is unchanged; the StatusGlyph
			// constructor must have registered the glyph before this runs.
			if (_statusGlyph.Text != text)
			{
				_statusGlyph.Text = text;
				// The returned bounds never shrink in width, so invalidating them also clears
				// longer text shown earlier.
				Rectangle r = _statusGlyph.UpdateBounds();
				r.Inflate(1, 1);
				_behaviorService.Invalidate(r);
			}
		}

		internal string GetGaugeHint()
		{
			string hint = _container.GetType().ToString();
			// For a type named C1.Win.Gauge.C1Gauge with Name c1Gauge1 the hint is C1Gauge
			// [c1Gauge1], and an empty Name leaves just C1Gauge.
			hint = hint.Substring(hint.LastIndexOf('.') + 1);

			string name = _container.Name;
			if (name.Length > 0)
			{
				hint = string.Format("{0} [{1}]", hint, name);
			}
			return hint;
		}
		#endregion Selection

		internal bool InDebugMode()
		{
			return InDebugMode(_designerHost);
		}

		internal static bool InDebugMode(IDesignerHost dh)
		{
			// Each missing piece makes the method return false: the resolution service, the EnvDTE
			// assembly, any of the five types, or the ProjectItem service.
			ITypeResolutionService tr = dh.GetService(typeof(ITypeResolutionService))
				as ITypeResolutionService;
			if (tr == null)
			{
				return false;
			}

			AssemblyName an = new AssemblyName();
			an.Name = "EnvDTE";
			Assembly asm = tr.GetAssembly(an, false); // EnvDTE.dll
			if (asm == null)
			{
				return false;
			}

			Type t1 = asm.GetType("EnvDTE.ProjectItem", false, false);
			Type t2 = asm.GetType("EnvDTE.Project", false, false);
			Type t3 = asm.GetType("EnvDTE._DTE", false, false);
// directly accessing DTE interface if it does not have interop wrapper
			if (t3 == null || t3.GetTypeInfo().DeclaredMembers.Count() == 0)
			{
				t3 = asm.GetType("EnvDTE.DTE", false, false);
			}
			Type t4 = asm.GetType("EnvDTE.Debugger", false, false);
			Type t5 = asm.GetType("EnvDTE.dbgDebugMode", false, false);
			if ((t1 == null) || (t2 == null) || (t3 == null) || (t4 == null) || (t5 == null))
			{
				return false;
			}
			object o1 = dh.GetService(t1);
			if (o1 == null)
			{
				return false;
			}

			// The chain follows ProjectItem.ContainingProject, Project.DTE, DTE.Debugger and
			// Debugger.CurrentMode through property getters found by reflection.
			object o2 = t1.GetMethod("get_ContainingProject").Invoke(o1, null);
			object o3 = t2.GetMethod("get_DTE").Invoke(o2, null);
			object o4 = t3.GetMethod("get_Debugger").Invoke(o3, null);
			object o5 = t4.GetMethod("get_CurrentMode").Invoke(o4, null);
			// Only design mode counts as not debugging, and any other mode name, such as break or
			// run, returns true.
			if (Enum.GetName(t5, o5) == "dbgDesignMode")
			{
				return false;
			}
			return true;
		}

		#endregion internal
	}
}
