using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.TrueDBGrid
{
	/// <summary>
	/// The form used to preview the printed grid.
	/// </summary>
	public class PrintForm : System.Windows.Forms.Form
    {
		#region ** fields
		private C1TrueDBGrid _grid;
        #endregion end of ** fields.

        #region ** constructor

        /// <summary>
        /// Creates an instance of the <see cref="PrintForm"/> class.
        /// </summary>
        public PrintForm()
		{
		}
        #endregion end of ** constructor.

        #region ** initialization methods

        /// <summary>
        /// Initializes the preview form.
        /// </summary>
        protected virtual void Init()
        {
            // An empty PreviewInfo.Size means no size was set, so a default is computed from the
            // screen.
            if (Grid.PreviewInfo.Size != Size.Empty)
            {
                Size = Grid.PreviewInfo.Size;
            }
            else
            {
                Rectangle workingArea = Screen.GetWorkingArea(this);
                // Both sides use the working area height, giving a square form at three quarters
                // of the screen height; for example a 1040-pixel-high working area gives 780 x
                // 780.
                Size = new Size((int)Math.Round(workingArea.Height * 0.75, 0),
                    (int)Math.Round(workingArea.Height * 0.75, 0));
            }

            // Point.Empty stands for no stored location, so a form placed exactly at (0, 0) is
            // centred instead.
            if (Grid.PreviewInfo.Location != Point.Empty)
            {
                Location = new Point(Grid.PreviewInfo.Location.X, Grid.PreviewInfo.Location.Y);
            }
            else
            {
                Rectangle workingArea = Screen.GetWorkingArea(this);
                // Centres within the working area using the size just set, so the size must be
                // decided before this step.
                Location = new System.Drawing.Point((workingArea.Width - Width) / 2, (workingArea.Height - Height) / 2);
            }

            // Without sizing the form uses a fixed dialog border, which the user cannot resize.
            if (Grid.PreviewInfo.AllowSizing)
                FormBorderStyle = FormBorderStyle.Sizable;
            else
                FormBorderStyle = FormBorderStyle.FixedDialog;

            Text = Grid.PreviewInfo.Caption;
            ResumeLayout();
        }
        #endregion end of ** initialization methods.

        #region ** disposing and finalizing

        /// <summary>
        /// Disposes of the PrintForm.
        /// </summary>
        /// <param name="disposing">Whether we are disposing or finalizing.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        #endregion end of ** disposing and finalizing

        #region ** object model

        /// <summary>
        /// Gets or sets the <see cref="C1TrueDBGrid"/> object that will be printed.
        /// </summary>
        /// <exclude/>
        internal C1TrueDBGrid Grid
        {
            get { return _grid; }
            set { _grid = value; }
        }

        #endregion end of ** object model.

        #region ** internals

        internal static Type GetDefaultPreviewFormType()
        {
            return typeof(PrintForm);
        }
        internal static PrintForm CreateInstanceOfPreviewForm(string formClassName, C1TrueDBGrid grid)
        {
            PrintForm previewForm = null;

            // With no class name the default form is created, with Grid set and Init called.
            if (formClassName == null || formClassName.Length == 0)
            {
                previewForm = Activator.CreateInstance(GetDefaultPreviewFormType()) as PrintForm;
            }
            else
            {
                // A custom form must be found by name and derive from PrintForm; otherwise an
                // ArgumentException names the type at fault.
                Type type = FindTypeByName.Find(formClassName);

                if (type == null)
                {
                    throw new ArgumentException("Could not find preview form type " + formClassName + ".");
                }
                else if (!GetDefaultPreviewFormType().IsAssignableFrom(type))
                {
                    throw new ArgumentException(type.FullName + " must inherit from " + GetDefaultPreviewFormType().FullName + ".");
                }
                else
                {
                    previewForm = System.Activator.CreateInstance(type) as PrintForm;
                    if (previewForm == null)
                    {
                        throw new ArgumentException("Could not create preview form of type " + type.FullName + ".");
                    }
                }
            }

            // Grid must be set before Init, since Init reads all its settings from
            // Grid.PreviewInfo.
            previewForm.Grid = grid;
            previewForm.Init();

            return previewForm;
        }

        #endregion end of ** internals
	}

	/// <summary>
	/// The exception thrown when printing is cancelled by the user.
	/// </summary>
	public class PrintCancelException : System.Exception
	{
		#region ** constructor & destructor

		/// <summary>
		/// Creates an instance of the PrintCancelException class.
		/// </summary>
		public PrintCancelException() : base("Cancelled by user")
		{
		}
		#endregion end of ** constructor & destructor
	}
}
