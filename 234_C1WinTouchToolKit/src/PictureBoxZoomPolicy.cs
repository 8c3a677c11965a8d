/*
 * Zoom policy for PictureBox that makes the image follow the box's size while zoomed. A box whose
 * SizeMode is AutoSize, CenterImage or Normal is switched to Zoom whenever the target factor is
 * not 1. The original mode, recorded at Initialize, is put back once the target factor returns to
 * exactly 1.0.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    public class PictureBoxZoomPolicy : ControlZoomPolicy
    {
        /// <summary>
        /// Maps each picture box to the SizeMode it had before zooming. Only boxes in one of the
        /// three switched modes are entered.
        /// </summary>
        private Dictionary<PictureBox, PictureBoxSizeMode> _startSizeModes = new Dictionary<PictureBox, PictureBoxSizeMode>();

        public override Type TargetType
        {
            get
            {
                return typeof(PictureBox);
            }
        }

        public override void Initialize(Control control)
        {
            PictureBox pictureBox = (control as PictureBox);
            // Only the first Initialize for a box records its mode, so a later Initialize does not
            // overwrite the original with Zoom.
            if (!_startSizeModes.ContainsKey(pictureBox))
            {
                if (pictureBox.SizeMode == PictureBoxSizeMode.AutoSize || pictureBox.SizeMode == PictureBoxSizeMode.CenterImage || pictureBox.SizeMode == PictureBoxSizeMode.Normal)
                {
                    _startSizeModes.Add(pictureBox, pictureBox.SizeMode);
                }
            }
            base.Initialize(control);
        }

        public override void ZoomFont(Control control, ZoomFontInfo infos)
        {
            base.ZoomFont(control, infos);
        }


        public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
        {
            PictureBox pictureBox = (control as PictureBox);
            // The comparison is an exact float check, so only a target factor of exactly 1.0
            // triggers the restore.
            if (infos.TargetFactor != 1.0f)
            {
                if (pictureBox.SizeMode == PictureBoxSizeMode.AutoSize || pictureBox.SizeMode == PictureBoxSizeMode.CenterImage || pictureBox.SizeMode == PictureBoxSizeMode.Normal)
                {
                    pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
                }
            }
            else
            {
                // The entry is removed after restoring, so the next zoom-in can record the mode
                // again.
                if (_startSizeModes.ContainsKey(pictureBox))
                {
                    pictureBox.SizeMode = _startSizeModes[pictureBox];
                    _startSizeModes.Remove(pictureBox);
                }
            }
            base.ZoomBounds(control, infos);
        }
    }
}
