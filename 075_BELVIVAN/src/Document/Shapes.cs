using BELVIVAN.Document.Util;
using System.Windows;
using System.Windows.Media;

namespace BELVIVAN.Document
{
    public enum WritingMode
    {
        Horizontal, VerticalRightToLeft, VerticalLeftToRight,
        // The names the WPF report engine (037) writes for the horizontal mode (left to right, lines top to bottom).
        Default = Horizontal, LeftToRight = Horizontal, LeftToRightTopToBottom = Horizontal,
        // The name 037's text brick writes for the vertical mode of East Asian text (columns right to left), as 095's TopToBottom.
        RightToLeftTopToBottom = VerticalRightToLeft,
    }

    public enum ShapeType
    {
        None, Line, IsoscelesTriangle, RightTriangle, Rectangle, Ellipse, Arc, Pie, Polygon
    }

    public enum StretchEnum
    {
        None, 
        Uniform, 
        Stretch
    }

    /// <summary>
    /// NoLine draws nothing, while NoSlant draws a line with no slant.
    /// </summary>
    public enum LineSlantEnum
    {
        NoLine, 
        NoSlant, 
        Down, 
        Up
    }
}
