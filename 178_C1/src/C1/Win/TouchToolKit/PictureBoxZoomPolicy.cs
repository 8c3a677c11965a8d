namespace C1.Win.TouchToolKit
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// Defines rules used to determine how to scale as part of zooming on a <see cref="PictureBox"/> control.
    /// This class inherits from the <see cref="ControlZoomPolicy"/> class.
    /// </summary>
    public class PictureBoxZoomPolicy : ControlZoomPolicy
    {
        // <summary>
        // Data field to save the original size mode.
        // </summary>
        private Dictionary<PictureBox, PictureBoxSizeMode> mode = new Dictionary<PictureBox, PictureBoxSizeMode>();

        /// <summary>
        /// Gets the type of control this policy should be applied to. Returns the <see cref="PictureBox"/> class.
        /// </summary>
        public override Type TargetType
        {
            get { return typeof(PictureBox); }
        }

        /// <summary>
        /// Initialize control zoom policy.
        /// </summary>
        /// <param name="control">The control to apply to.</param>
        /// <remarks>
        /// Store the original size mode.
        /// </remarks>
        public override void Initialize(Control control)
        {
            PictureBox pb = control as PictureBox;
            // The first saved mode wins, so a repeat Initialize before restoring keeps the true
            // original mode. Modes already scaling the image (StretchImage, Zoom) are never saved
            // or changed.
            if (!this.mode.ContainsKey(pb))
            {
                if (pb.SizeMode == PictureBoxSizeMode.CenterImage ||
                    pb.SizeMode == PictureBoxSizeMode.Normal ||
                    pb.SizeMode == PictureBoxSizeMode.AutoSize)
                {
                    this.mode.Add(pb, pb.SizeMode);
                }
            }

            base.Initialize(control);
        }

        /// <summary>
        /// Zooms the font of a control.
        /// </summary>
        /// <param name="control">The control on which to zoom the font.</param>
        /// <param name="infos">The info object to use to perform zooming.</param>
        public override void ZoomFont(Control control, ZoomFontInfo infos)
        {
            base.ZoomFont(control, infos);
        }

        /// <summary>
        /// Zooms the bounds of a <see cref="PictureBox"/> control.
        /// </summary>
        /// <param name="control">The control on which to zoom.</param>
        /// <param name="infos">The info object to use to perform zooming.</param>
        public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
        {
            PictureBox pb = control as PictureBox;
            // Any factor other than exactly 1 forces Zoom mode so the image scales with the box;
            // only a return to factor 1 restores and forgets the saved mode.
            if (infos.TargetFactor != 1f)
            {
                if (pb.SizeMode == PictureBoxSizeMode.CenterImage ||
                    pb.SizeMode == PictureBoxSizeMode.Normal ||
                    pb.SizeMode == PictureBoxSizeMode.AutoSize)
                {
                    // AutoSize is replaced too, since it would otherwise size the box back to the
                    // image and undo the zoomed bounds.
                    pb.SizeMode = PictureBoxSizeMode.Zoom;
                }
            }
            else
            {
                if (this.mode.ContainsKey(pb))
                {
                    pb.SizeMode = this.mode[pb];
                    this.mode.Remove(pb);
                }
            }

            base.ZoomBounds(control, infos);
        }
    }
}
