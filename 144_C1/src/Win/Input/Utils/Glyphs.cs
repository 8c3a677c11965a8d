/*
 * Builds vector glyphs for check box states, radio buttons, and small More, Plus, Minus and arrow
 * marks. Every getter creates new icon objects on each access, so changing a returned icon does
 * not affect other callers. Each check box state is a C1CompositeIcon holding a CheckBoxBack path
 * and then a state path, and the Checked state adds a check mark last. Radio states follow the
 * same pattern with RadioBack on a 14×14 view box.
 */
using C1.Framework;
using System.Drawing;

namespace C1.Win.Input.Utils
{
    internal static class Glyphs
    {
        /// <summary>
        /// Uses a 12×12 view box offset to (1,1). This differs from the 0-based 13×13 view box of
        /// the check box layers it is combined with in Checked.
        /// </summary>
        public static C1Icon CheckMark
        {
            get
            {
                C1PathIcon checkIcon = new C1PathIcon();
                checkIcon.ViewBox = new Rectangle(1, 1, 12, 12);
                checkIcon.Data = C1IconTemplate.CheckMark;
                return checkIcon;
            }
        }

        public static C1Icon Checked
        {
            get
            {
                // Layers are added in this order: background, then the CheckBoxRect path with
                // smoothing turned off, then a fresh CheckMark instance. The background keeps its
                // default smoothing.
                C1CompositeIcon composite = new C1CompositeIcon();

                var bodyIcon = new C1PathIcon
                {
                    ViewBox = new Rectangle(0, 0, 13, 13),
                    Data = C1IconTemplate.CheckBoxRect,
                    AllowSmoothing = false
                };
                
                C1PathIcon boxIcon = new C1PathIcon();
                boxIcon.Data = C1IconTemplate.CheckBoxBack;                
                boxIcon.ViewBox = new Rectangle(0, 0, 13, 13);
                
                composite.Icons.Add(boxIcon);
                composite.Icons.Add(bodyIcon);
                composite.Icons.Add(CheckMark);

                return composite;
            }
        }

        public static C1Icon Indeterminate
        {
            get
            {
                // Uses the same background and 13×13 view box as Checked, but the second layer is
                // the CheckBoxIndeterminate path and no check mark is added.
                C1CompositeIcon composite = new C1CompositeIcon();

                var bodyIcon = new C1PathIcon
                {
                    ViewBox = new Rectangle(0, 0, 13, 13),
                    Data = C1IconTemplate.CheckBoxIndeterminate,
                    AllowSmoothing = false
                };

                C1PathIcon boxIcon = new C1PathIcon();
                boxIcon.Data = C1IconTemplate.CheckBoxBack;
                boxIcon.ViewBox = new Rectangle(0, 0, 13, 13);

                composite.Icons.Add(boxIcon);
                composite.Icons.Add(bodyIcon);

                return composite;
            }
        }

        public static C1Icon Unchecked
        {
            get
            {
                // Identical to Checked without the third, check mark layer.
                C1CompositeIcon composite = new C1CompositeIcon();

                var bodyIcon = new C1PathIcon
                {
                    ViewBox = new Rectangle(0, 0, 13, 13),
                    Data = C1IconTemplate.CheckBoxRect,
                    AllowSmoothing = false
                };

                C1PathIcon boxIcon = new C1PathIcon();
                boxIcon.Data = C1IconTemplate.CheckBoxBack;
                boxIcon.ViewBox = new Rectangle(0, 0, 13, 13);

                composite.Icons.Add(boxIcon);
                composite.Icons.Add(bodyIcon);

                return composite;
            }
        }

        public static C1Icon CheckedRadio
        {
            get
            {
                // The RadioBack path, held in sizeIcon, is added before the state path, and
                // smoothing is left at its default on both.
                C1CompositeIcon composite = new C1CompositeIcon();

                var boxIcon = new C1PathIcon
                {
                    Data = C1IconTemplate.RadioChecked,
                    ViewBox = new Rectangle(0, 0, 14, 14)
                };

                C1PathIcon sizeIcon = new C1PathIcon();
                sizeIcon.Data = C1IconTemplate.RadioBack;
                sizeIcon.ViewBox = new Rectangle(0, 0, 14, 14);

                composite.Icons.Add(sizeIcon);
                composite.Icons.Add(boxIcon);

                return composite;
            }
        }

        public static C1Icon UncheckedRadio
        {
            get
            {
                // Differs from CheckedRadio only in using the RadioUnchecked path.
                C1CompositeIcon composite = new C1CompositeIcon();

                var boxIcon = new C1PathIcon
                {
                    Data = C1IconTemplate.RadioUnchecked,
                    ViewBox = new Rectangle(0, 0, 14, 14)
                };

                C1PathIcon sizeIcon = new C1PathIcon();
                sizeIcon.Data = C1IconTemplate.RadioBack;
                sizeIcon.ViewBox = new Rectangle(0, 0, 14, 14);

                composite.Icons.Add(sizeIcon);
                composite.Icons.Add(boxIcon);

                return composite;
            }
        }

        /// <summary>
        /// Returns C1PathIcon rather than C1Icon, so callers can reach Data and ViewBox without a
        /// cast. The 14×6 view box is wider than it is tall, and smoothing is on.
        /// </summary>
        public static C1PathIcon More
        {
            get
            {
                var icon = new C1PathIcon
                {
                    Data = C1IconTemplate.More,
                    ViewBox = new Rectangle(0, 0, 14, 6),
                    AllowSmoothing = true,
                };
                return icon;
            }
        }

        /// <summary>
        /// Plus and Minus share an 8×8 view box with smoothing turned off.
        /// </summary>
        public static C1PathIcon Plus
        {
            get
            {
                var icon = new C1PathIcon
                {
                    Data = C1IconTemplate.Plus,
                    ViewBox = new Rectangle(0, 0, 8, 8),
                    AllowSmoothing = false,
                };
                return icon;
            }
        }

        public static C1PathIcon Minus
        {
            get
            {
                var icon = new C1PathIcon
                {
                    Data = C1IconTemplate.Minus,
                    ViewBox = new Rectangle(0, 0, 8, 8),
                    AllowSmoothing = false,
                };
                return icon;
            }
        }

        /// <summary>
        /// The up and down arrows share an 8×5 view box and leave smoothing at its default.
        /// </summary>
        public static C1PathIcon ArrowUp
        {
            get
            {
                var icon = new C1PathIcon
                {
                    Data = C1IconTemplate.ArrowUp2,
                    ViewBox = new Rectangle(0, 0, 8, 5),
                };
                return icon;
            }
        }

        public static C1PathIcon ArrowDown
        {
            get
            {
                var icon = new C1PathIcon
                {
                    Data = C1IconTemplate.ArrowDown2,
                    ViewBox = new Rectangle(0, 0, 8, 5),
                };
                return icon;
            }
        }

        /// <summary>
        /// The view box starts at (5,5) and spans 7×9, so it covers x 5–12 and y 5–14 of the
        /// ArrowRight path's coordinates rather than starting at the origin.
        /// </summary>
        public static C1PathIcon ArrowRight
        {
            get
            {
                var icon = new C1PathIcon
                {
                    Data = C1IconTemplate.ArrowRight,
                    ViewBox = new Rectangle(5, 5, 7, 9),
                };
                return icon;
            }
        }
    }
}
