// The annotation's IStyleProvider.SetStyle, in no part: the reverse of its GetStyle, "Content" writing the
// content style and any other name the shape style.
using C1.Chart;

namespace C1.Blazor.Chart.Annotation
{
    public abstract partial class AnnotationBase
    {
        void IStyleProvider.SetStyle(_Style style, string name)
        {
            if (style == null)
                style = new _Style();
            if (name == "Content")
                (_contentStyle ?? (_contentStyle = new ChartStyle())).FromStyle(style);
            else
                (_style ?? (_style = new ChartStyle())).FromStyle(style);
        }
    }
}
