/*
 * Loads the editor's icon strings and images once and shares them through a lazily created single
 * instance. The private constructor runs InitIcons, which copies string values from C1IconTemplate
 * and loads images from resources by file name. Icon sets are lists of images whose resource names
 * follow a "name-N.png" pattern. GetIcons maps an IconListKey to one of these prebuilt lists.
 */
using System.Collections.Generic;
using System.Drawing;
using C1.Framework;

namespace C1.Win.RulesManager.Model
{
    class ImageHolder : IImageHolder
    {
        /// <summary>
        /// Null until Instance is first read; after that it holds the one object every caller
        /// shares.
        /// </summary>
        private static ImageHolder _instance;

        /// <summary>
        /// Runs once, from the private constructor, so each property is set a single time and the
        /// private setters are never used again.
        /// </summary>
        private void InitIcons()
        {
            Delete = C1IconTemplate.Delete;
            Up = C1IconTemplate.Up;
            Down = C1IconTemplate.Down;
            Bold = C1IconTemplate.Bold;
            Italic = C1IconTemplate.Italic;
            Underline = C1IconTemplate.Underline;
            Strikeout = C1IconTemplate.Strikeout;
            ForeColor = C1IconTemplate.ForeColor;
            BackColor = C1IconTemplate.BackColor;
            BorderColor = C1IconTemplate.BorderColor;
            Grid = C1IconTemplate.Grid;
            DownArrow = C1IconTemplate.DownArrow;
            UpArrow = C1IconTemplate.UpArrow;
            Transparent = C1IconTemplate.Transparent;
            Edit = C1IconTemplate.Edit1;
            Plus = C1IconTemplate.Plus1;
            // The chained assignment gives Align and AlignMiddle the same template value.
            Align = AlignMiddle = C1IconTemplate.Align;
            AlignLeft = C1IconTemplate.AlignLeft;
            AlignRight = C1IconTemplate.AlignRight;
            AlignTop = C1IconTemplate.AlignTop;
            AlignBottom = C1IconTemplate.AlignBottom;
            AlignTopLeft = C1IconTemplate.AlignTopLeft;
            AlignTopRight = C1IconTemplate.AlignTopRight;
            AlignBottomLeft = C1IconTemplate.AlignBottomLeft;
            AlignBottomRight = C1IconTemplate.AlignBottomRight;
            Histogram = C1IconTemplate.Histogram;
            Gradient = C1IconTemplate.Gradient;
            Expression = C1IconTemplate.Expression;
            CheckBox = C1IconTemplate.CheckBox;

            Icon = ImageWorkerService.GetImageFromResource("Icons.png");

            // A count of 3 with "Triangle" loads Triangle-1.png, Triangle-2.png and
            // Triangle-3.png.
            Triangle = GetIconList(3, "Triangle");
            // The 3- and 4-arrow sets pick items out of the numbered Arrow images, so Arrow3 holds
            // Arrow-1.png, Arrow-3.png and Arrow-5.png in that order.
            Arrow3 = GetIconList("Arrow", new int[]{ 1,3,5 });
            Arrow4 = GetIconList("Arrow", new int[]{ 1,2,4,5 });
            Arrow5 = GetIconList(5, "Arrow");
            TrafficLight = GetIconList(3, "TrafficLight");
            RimmedTrafficLight = GetIconList(3, "RimmedTrafficLight");
            Sign = GetIconList(3, "Sign");
            Symbol = GetIconList(3, "Symbol");
            UncircledSymbol = GetIconList(3, "UncircledSymbol");
            Flag = GetIconList(3, "Flag");
            Star = GetIconList(3, "Star");
            Quarter = GetIconList(5, "Quarter");
            Box = GetIconList(5, "Box");
            Rating = GetIconList(5, "Rating");
        }

        /// <summary>
        /// Loads one image per index, in the order given, named name-index.png. An empty index
        /// array gives an empty list.
        /// </summary>
        private IList<Image> GetIconList(string name, params int[] idxs)
        {
            var res = new List<Image>();

            for (var i = 0; i < idxs.Length; i++)
                res.Add(ImageWorkerService.GetImageFromResource($"{name}-{idxs[i]}.png"));
            return res;
        }

        /// <summary>
        /// Suffixes are 1-based: i runs from 0 to count-1 and the name uses i + 1. A count of 0 or
        /// less gives an empty list.
        /// </summary>
        private IList<Image> GetIconList(int count, string name)
        {
            var res = new List<Image>();

            for (var i = 0; i < count; i++)
                res.Add(ImageWorkerService.GetImageFromResource($"{name}-{i + 1}.png"));
            return res;
        }

        /// <summary>
        /// Like the other string properties, this is set only by InitIcons.
        /// </summary>
        public string Delete { get; private set; }

        public string Up { get; private set; }

        public string Down { get; private set; }

        public string Bold { get; private set; }

        public string Italic { get; private set; }

        public string Underline { get; private set; }

        public string Strikeout { get; private set; }

        public string ForeColor { get; private set; }

        public string BackColor { get; private set; }

        public string BorderColor { get; private set; }

        public string Grid { get; private set; }

        public string DownArrow { get; private set; }

        public string UpArrow { get; private set; }

        public string Transparent { get; private set; }

        public string Edit { get; private set; }

        public string Align { get; private set; }

        public string Plus { get; private set; }

        public string AlignLeft { get; private set; }

        public string AlignRight { get; private set; }

        public string AlignTop { get; private set; }

        public string AlignBottom { get; private set; }

        public string AlignTopLeft { get; private set; }

        public string AlignTopRight { get; private set; }

        public string AlignBottomLeft { get; private set; }

        public string AlignBottomRight { get; private set; }

        public string AlignMiddle { get; private set; }

        public string Histogram { get; private set; }

        public string Gradient { get; private set; }

        public string CheckBox { get; private set; }

        public string Expression { get; private set; }

        public Image Icon { get; private set; }
        /// <summary>
        /// Each icon-list property returns the same list object on every read, so any change a
        /// caller makes to it is seen by all users of Instance.
        /// </summary>
        public IList<Image> Triangle { get; private set; }

        public IList<Image> Arrow3 { get; private set; }

        public IList<Image> Arrow4 { get; private set; }

        public IList<Image> Arrow5 { get; private set; }

        public IList<Image> TrafficLight { get; private set; }

        public IList<Image> RimmedTrafficLight { get; private set; }

        public IList<Image> Sign { get; private set; }

        public IList<Image> Symbol { get; private set; }

        public IList<Image> UncircledSymbol { get; private set; }

        public IList<Image> Flag { get; private set; }

        public IList<Image> Star { get; private set; }

        public IList<Image> Quarter { get; private set; }

        public IList<Image> Box { get; private set; }

        public IList<Image> Rating { get; private set; }

        /// <summary>
        /// Any key without a case here, such as IconListKey.None, returns null, so callers must
        /// check the result before using it.
        /// </summary>
        public IList<Image> GetIcons(IconListKey key)
        {
            switch (key)
            {
                case IconListKey.Triangle: return Triangle;
                case IconListKey.Arrow3: return Arrow3;
                case IconListKey.Arrow4: return Arrow4;
                case IconListKey.Arrow5: return Arrow5;
                case IconListKey.TrafficLight: return TrafficLight;
                case IconListKey.RimmedTrafficLight: return RimmedTrafficLight;
                case IconListKey.Sign: return Sign;
                case IconListKey.Symbol: return Symbol;
                case IconListKey.UncircledSymbol: return UncircledSymbol;
                case IconListKey.Flag: return Flag;
                case IconListKey.Star: return Star;
                case IconListKey.Quarter: return Quarter;
                case IconListKey.Box: return Box;
                case IconListKey.Rating: return Rating;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Being private, this constructor can only run through Instance.
        /// </summary>
        private ImageHolder()
        {
            InitIcons();
        }
        /// <summary>
        /// The ?? operator creates the holder on the first read and returns the cached object after
        /// that.
        /// </summary>
        public static ImageHolder Instance => _instance ?? (_instance = new ImageHolder());
    }
}
