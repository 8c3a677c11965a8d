// Element-framework members the rules manager's view (099) and the data filter's view (145) use:
// buttons whose click is handled in an override of the parameterless OnClick, as those views do.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;

namespace C1.Framework
{
    public partial class ButtonElement
    {
        private static readonly Dictionary<Type, bool> s_overridesClick = new Dictionary<Type, bool>();

        /// <summary>
        /// How many clicks buttons have raised (on the UI thread); the view compares it around a button's
        /// OnMouseUp, as buttons that raise their click there (the rules manager's) are not clicked twice.
        /// </summary>
        internal static int ClicksRaised { get; set; }
        private bool _clicking;

        /// <summary>
        /// When the button's class overrides the parameterless <see cref="OnClick()"/>, a click the view reports
        /// (OnClick(EventArgs)) runs that override once; its base call comes back to raise <see cref="Click"/>.
        /// </summary>
        private bool RouteClick()
        {
            if (_clicking || !OverridesParameterlessClick(GetType()))
                return false;
            _clicking = true;
            try
            {
                OnClick();
            }
            finally
            {
                _clicking = false;
            }
            return true;
        }

        private static bool OverridesParameterlessClick(Type type)
        {
            lock (s_overridesClick)
            {
                bool result;
                if (!s_overridesClick.TryGetValue(type, out result))
                {
                    var method = type.GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                    result = method != null && method.GetBaseDefinition().DeclaringType == typeof(ButtonElement) && method.DeclaringType != typeof(ButtonElement);
                    s_overridesClick[type] = result;
                }
                return result;
            }
        }
    }

    /// <summary>
    /// The element <see cref="IconElement.CreateElement(C1Icon)"/> makes for a <see cref="C1BitmapIcon"/>: its image and
    /// monochrome drawing can be changed in place.
    /// </summary>
    public partial class BitmapIconElement : IconElement
    {
        private C1BitmapIcon BitmapIcon => Icon as C1BitmapIcon ?? (C1BitmapIcon)(Icon = new C1BitmapIcon());

        /// <summary>The image drawn.</summary>
        public System.Drawing.Image Source
        {
            get => BitmapIcon.Source;
            set { BitmapIcon.Source = value; SetDirty(); }
        }

        /// <summary>True draws every pixel in the fore color (keeping its alpha).</summary>
        public bool ShowAsMonochrome
        {
            get => BitmapIcon.ShowAsMonochrome == C1.Framework.ShowAsMonochrome.Always;
            set { BitmapIcon.ShowAsMonochrome = value ? C1.Framework.ShowAsMonochrome.Always : C1.Framework.ShowAsMonochrome.Never; Invalidate(); }
        }
    }

    public partial class Element
    {
        /// <summary>
        /// Takes the automatic width and height from the laid-out visible children (one after another in a row or
        /// column, else their extent from the content area's corner) and, when <paramref name="measure"/> is set,
        /// the element's own content.
        /// </summary>
        protected virtual void SizeToContent(Graphics g, bool measure = true)
        {
            Rectangle b = ContentBounds;
            var content = Size.Empty;
            var line = this as LinePanel;
            int count = 0;
            if (HasChildren)
                foreach (Element e in Children)
                {
                    if (!e.Visible)
                        continue;
                    if (line == null)
                        content = new Size(Math.Max(content.Width, e.Left + e.Width - b.X), Math.Max(content.Height, e.Top + e.Height - b.Y));
                    else if (line.IsRow)
                        // A row or column is placed after it is measured: its content is the children's sizes one after another.
                        content = new Size(content.Width + e.Width + (count++ > 0 ? RenderStyle.ChildSpacing.Width : 0), Math.Max(content.Height, e.Height));
                    else
                        content = new Size(Math.Max(content.Width, e.Width), content.Height + e.Height + (count++ > 0 ? RenderStyle.ChildSpacing.Height : 0));
                }
            SizeToContent(g, measure, content);
        }

        /// <summary>Moves every visible child vertically, each on its own, within content.</summary>
        protected void AlignVertically(Rectangle content, Alignment a) => AlignVertically(content, a, 0, Children.Count);
    }
}
