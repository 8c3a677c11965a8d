// Tool tip settings the input panel (part 173) reads and writes through its ToolTipSettings, the
// images a tip can show, timed shows, and the view's own tool tip.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.SuperTooltip
{
    /// <summary>An image a tool tip can show, found by its key.</summary>
    public partial class ImageEntry
    {
        public ImageEntry()
        {
        }

        public ImageEntry(string key, Image image)
        {
            Key = key;
            Image = image;
        }

        public string Key { get; set; } = string.Empty;

        public Image Image { get; set; }
    }

    /// <summary>The images of a tool tip.</summary>
    public partial class ImageCollection : CollectionBase
    {
        public ImageEntry this[int index] => (ImageEntry)List[index];

        /// <summary>The entry with the given key; null when there is none.</summary>
        public ImageEntry this[string key]
        {
            get
            {
                foreach (ImageEntry e in List)
                    if (e.Key == key)
                        return e;
                return null;
            }
        }

        public int Add(ImageEntry entry) => List.Add(entry);

        public void Remove(ImageEntry entry) => List.Remove(entry);
    }

    public partial class C1SuperTooltipBase
    {
        private readonly ImageCollection _images = new ImageCollection();
        private Timer _hideTimer;

        /// <summary>The images the tips can show.</summary>
        public ImageCollection Images => _images;

        public int AutomaticDelay { get => _toolTip.AutomaticDelay; set => _toolTip.AutomaticDelay = value; }
        public int AutoPopDelay { get => _toolTip.AutoPopDelay; set => _toolTip.AutoPopDelay = value; }
        public int InitialDelay { get => _toolTip.InitialDelay; set => _toolTip.InitialDelay = value; }
        public int ReshowDelay { get => _toolTip.ReshowDelay; set => _toolTip.ReshowDelay = value; }
        public bool ShowAlways { get => _toolTip.ShowAlways; set => _toolTip.ShowAlways = value; }
        public bool IsBalloon { get => _toolTip.IsBalloon; set => _toolTip.IsBalloon = value; }
        public bool StripAmpersands { get => _toolTip.StripAmpersands; set => _toolTip.StripAmpersands = value; }
        public bool UseFading { get => _toolTip.UseFading; set => _toolTip.UseFading = value; }

        /// <summary>The font of the tip's text.</summary>
        public Font Font { get; set; }

        /// <summary>Whether the tip draws a border.</summary>
        public bool Border { get; set; } = true;

        public Image BackgroundImage { get; set; }

        public ImageLayout BackgroundImageLayout { get; set; }

        /// <summary>Opacity of the tip window, 0 to 1.</summary>
        public double Opacity { get; set; } = 1.0;

        /// <summary>Whether the tip takes mouse input.</summary>
        public bool HitTestVisible { get; set; }

        /// <summary>Width the tip's text wraps at; 0 for none.</summary>
        public int MaximumWidth { get; set; }

        /// <summary>Shows text at a point of the control for the given milliseconds.</summary>
        public void Show(string text, Control control, Point location, int duration)
        {
            Show(text, control, location);
            if (duration <= 0)
                return;
            if (_hideTimer == null)
            {
                _hideTimer = new Timer();
                _hideTimer.Tick += (s, e) => { _hideTimer.Stop(); Hide(); };
            }
            _hideTimer.Interval = duration;
            _hideTimer.Start();
        }

        public void Show(string text, Control control, int x, int y) => Show(text, control, new Point(x, y));

        public void Show(string text, Control control, int x, int y, int duration) => Show(text, control, new Point(x, y), duration);
    }
}

namespace C1.Framework
{
    using C1.Win.SuperTooltip;

    public partial class XViewLight
    {
        /// <summary>The view's own tool tip (made on first use).</summary>
        protected C1SuperTooltipBase InnerTooltip => EffectiveTooltip;
    }
}
