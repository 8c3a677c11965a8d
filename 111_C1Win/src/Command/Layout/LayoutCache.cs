/*
 * Remembers arrangements of the visible child controls of an ILayoutable host, so that a control
 * that shows up again can be put back where it last sat. SaveLayout takes a snapshot of each
 * visible child's bounds, together with the client rectangle, into _lastLayout and adds it to
 * _layouts. It drops any older snapshot that holds the same set of controls. GetMovedControl then
 * looks for a visible child that the last snapshot lacks. If a stored snapshot holds exactly the
 * current visible set and its rectangles tile the client area, the control moves to the location
 * saved there.
 */
namespace C1.Win.Command.Layout {
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;

	internal class LayoutCache {

		#region private classes

		private class Layout : List<CtrlRect> {
			public Rectangle Bounds;

			/// <summary>
			/// True only when every rectangle lies inside Bounds, no two rectangles intersect, and
			/// their areas add up to the area of Bounds, so together they tile it exactly. Example:
			/// two 50x100 rectangles side by side in a 100x100 Bounds pass. An empty Bounds fails
			/// because its area is zero.
			/// </summary>
			public bool Well {
				get {
					int totalBounds = Bounds.Height * Bounds.Width;
					bool overlap = false;
					int totalControlBounds = 0;

					for (int i = 0; i < this.Count; i++) {
						Rectangle r = base[i].Bounds;
						overlap = overlap || !Bounds.Contains(r);
						totalControlBounds += r.Width * r.Height;
						for (int j = i + 1; j < this.Count; j++) {
							overlap = overlap || r.IntersectsWith((base[j].Bounds));
						}
						if (overlap) break;
					}
					return !overlap && totalControlBounds == totalBounds && totalBounds != 0;
				}
			}

			public bool ContainsControl(Control control) {
				foreach (CtrlRect ctrl in this) {
					if (ctrl.Control == control)
						return true;
				}
				return false;
			}

			public bool ControlsMatch(Control.ControlCollection controls) {
				int visibleCount = 0;
				foreach (Control control in controls) {
					if (!control.Visible) continue;
					visibleCount++;
					if (!ContainsControl(control)) {
						return false;
					}
				}
				return (visibleCount == this.Count);
			}

			public Point GetControlLocation(Control control) {
				foreach (var ctrl in this) {
					if (ctrl.Control == control) {
						return ctrl.Bounds.Location;
					}
				}

				return control.Location;
			}

			public void RestoreWidths() {
				foreach (var r in this) {
					r.Control.Bounds = r.Bounds;
				}
			}
		}

		private class Layouts : List<Layout> {
			public bool TryFindOldLocation(Control c, Control.ControlCollection controls, bool restoreWidths, out Point point) {
				point = c.Location;

				foreach (Layout layout in this) {
					if (layout.ControlsMatch(controls)) {
						if (layout.Well) {
							if (restoreWidths) {
								layout.RestoreWidths();
							}
							point = layout.GetControlLocation(c);
							return true;
						}
					}
				}

				return false;
			}
		}

		#endregion

		private Layout _lastLayout = new Layout();
		readonly private Layouts _layouts = new Layouts();
		readonly private ILayoutable _commandDock;

		internal LayoutCache(ILayoutable commandDock) {
			_commandDock = commandDock;
		}

		public void Clear() {
			_layouts.Clear();
			_lastLayout.Clear();
		}

		public Control GetMovedControl() {
			Control movedControl = null;
			foreach (Control c in _commandDock.Controls) {
				// If several visible children are missing from the last snapshot, the last one in
				// collection order is the one returned.
				if (c.Visible && !_lastLayout.ContainsControl(c)) {
					movedControl = c;
				}
			}

			if (movedControl != null) {
				Point p;
				bool restoreWidths = _commandDock.IsDockingTabDock;
				if (_layouts.TryFindOldLocation(movedControl, _commandDock.Controls, restoreWidths, out p)) {
					movedControl.Location = p;
				}
			}

			return movedControl;
		}

		public void SaveLayout() {
			_lastLayout = new Layout();
			_lastLayout.Bounds = _commandDock.ClientRectangle;
			foreach (Control c in _commandDock.Controls) {
				if (c.Visible) {
					_lastLayout.Add(new CtrlRect(c, c.Bounds, false));
				}
			}

			// Removes each stored snapshot whose control set equals the new one, meaning the same
			// count and every control present. Each set is therefore kept once, and the new
			// snapshot replaces the old one. The index i only advances when nothing was removed at
			// that position.
			for (int i = 0; i < _layouts.Count; ) {
				bool needsRemove = false;
				if (_layouts[i].Count == _lastLayout.Count) {
					needsRemove = true;
					foreach (CtrlRect r in _lastLayout) {
						if (!_layouts[i].ContainsControl(r.Control)) {
							needsRemove = false;
						}
					}
				}
				if (needsRemove) {
					_layouts.RemoveAt(i);
				}
				else {
					i++;
				}
			}

			_layouts.Add(_lastLayout);

		}
	}
}
