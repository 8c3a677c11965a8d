/*
 * Event data that carries the single GradientPoint an event concerns; the point is set at
 * construction and cannot be replaced.
 */
namespace GardeRel.Controls
{
    using System;
    using System.Windows.Forms;

    public class GradientPointEventArgs : EventArgs
    {
        private GradientPoint _point;


        public GradientPointEventArgs(GradientPoint point)
            : base()
        {
            _point = point;
        }

        public GradientPoint Point
        {
            get
            {
                return _point;
            }
        }
    }
}
