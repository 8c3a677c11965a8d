namespace C1.Win.Command.Resizer {
	using System.Collections.Generic;
	using System.Windows.Forms;
	using System.Drawing;
	using C1.Win.Command;

	/// <summary>
	/// Adjusts sizes for a set of <see cref="Control"/>s.
	/// </summary>
	internal class Resizer {
		/// <summary>
		/// Stores ratio for each <see cref="Control"/> associated with a <see cref="Form"/>.
		/// </summary>
		private readonly Dictionary<Control, float> _ratios;

		/// <summary>
		/// Stores reference to a <see cref="Form"/>.
		/// </summary>
		private Form _form;

		/// <summary>
		/// Initializes a new instance of the <see cref="Resizer"/> class.
		/// </summary>
		public Resizer() {
			_ratios = new Dictionary<Control, float>();
		}

		/// <summary>
		/// Gets or sets a <see cref="Form"/> to manage.
		/// </summary>
		public Form Form {
			get {
				return _form;
			}
			set {
				// Assigning the same form again is ignored, so ratios are not re-recorded. A
				// different form first loses the handlers and ratios of the old one.
				if (_form != value) {
					if (_form != null) {
						Detach(_form);
					}
					// RecordSizes reads _form, so the field is assigned before Attach runs. Ratios
					// are then available before the first drag.
					_form = value;
					if (_form != null) {
						Attach(_form);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a resizing mode.
		/// </summary>
		public ResizingMode ResizingMode {
			get;
			set;
		}

		/// <summary>
		/// Attaches event handlers for resizing.
		/// </summary>
		/// <param name="form"></param>
		private void Attach(Form form) {
			form.ResizeBegin += Form_ResizeBegin;
			form.Resize += Form_Resize;
			RecordSizes();
		}

		/// <summary>
		/// Detach event handlers for resizing.
		/// </summary>
		/// <param name="form"></param>
		private void Detach(Form form) {
			_ratios.Clear();
			form.ResizeBegin -= Form_ResizeBegin;
			form.Resize -= Form_Resize;
		}

		/// <summary>
		/// Called when the user begins to resize a <see cref="Form"/>.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Form_ResizeBegin(object sender, System.EventArgs e) {
			// ResizeBegin is raised only when the user starts dragging the border. Maximizing or
			// setting Size raises Resize alone, which then scales with the ratios taken at the
			// last drag or attach.
			if (ResizingMode == Command.ResizingMode.Proportional) {
				RecordSizes();
			}
		}

		/// <summary>
		/// Called when the user resizes a <see cref="Form"/>.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Form_Resize(object sender, System.EventArgs e) {
			if (ResizingMode == Command.ResizingMode.Proportional) {
				AdjustSizes();
			}
		}

		/// <summary>
		/// Records sizes for <see cref="Control"/>s contained in a <see cref="Form"/>.
		/// </summary>
		private void RecordSizes() {
			_ratios.Clear();
			foreach (Control control in _form.Controls) {
				// Only CalviNixDock children that are not Fill are tracked. Left and Right keep a
				// width share; Top, Bottom and None keep a height share. Example: a 200-wide left
				// dock in an 800-wide client stores 0.25 and becomes 250 wide at 1000.
				if (control is CalviNixDock && control.Dock != DockStyle.Fill) {
					if (control.Dock == DockStyle.Left || control.Dock == DockStyle.Right) {
						_ratios[control] = (float)control.Width / _form.ClientSize.Width;
					}
					else {
						_ratios[control] = (float)control.Height / _form.ClientSize.Height;
					}
				}
			}
		}

		internal void AdjustSizes(Size offset, ResizingMode adjustMode, DockStyle dock) {
			if (adjustMode != Command.ResizingMode.Proportional) {
				return;
			}

			if (offset.IsEmpty) {
				return;
			}

			switch (dock) {
				case DockStyle.Top:
				case DockStyle.Bottom:
					// Example: an offset of 100 on a 400-high client gives 1.25, so a 200-high top
					// control becomes 160. Every Top or Bottom child is scaled, not only
					// CalviNixDock ones; Fill and None leave sizes unchanged.
					float dh = 1 + (float)offset.Height / _form.ClientSize.Height;
					if (dh != 1) {
						foreach (Control control in _form.Controls) {
							if (control.Dock == DockStyle.Top || control.Dock == DockStyle.Bottom) {
								control.Height = (int)(control.Height / dh);
							}
						}
					}
					break;
				case DockStyle.Left:
				case DockStyle.Right:
					float dw = 1 + (float)offset.Width / _form.ClientSize.Width;
					if (dw != 1) {
						foreach (Control control in _form.Controls) {
							if (control.Dock == DockStyle.Left || control.Dock == DockStyle.Right) {
								control.Width = (int)(control.Width / dw);
							}
						}
					}
					break;
			}
		}

		/// <summary>
		/// Adjusts sizes of Control's contained in a Form.
		/// </summary>
		private void AdjustSizes() {
			// Suspending layout makes the form lay out once after all sizes are set rather than
			// after each one. The int casts truncate.
			_form.SuspendLayout();
			foreach (Control control in _ratios.Keys) {
				if (control.Dock == DockStyle.Left || control.Dock == DockStyle.Right) {
					control.Width = (int)(_ratios[control] * _form.ClientSize.Width);
				}
				else {
					control.Height = (int)(_ratios[control] * _form.ClientSize.Height);
				}
			}
			_form.ResumeLayout();
		}
	}
}
