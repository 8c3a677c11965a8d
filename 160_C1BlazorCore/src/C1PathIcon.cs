using C1.CodeGeneration;

namespace C1.Blazor.Core
{
    [C1Control]
    public partial class C1PathIcon : C1VectorIcon
    {
        /// <summary>
        /// The path's data to render in svg.
        /// </summary>
        protected override string ActualData
        {
            get
            {
                // Data defaults to an empty string, so nothing is measured until path data is
                // given.
                return Data;
            }
        }
    }
}
