using System.ComponentModel;
#if !WPF
using DPIAwareRect = C1.Win.Interop.Rect;
using DPIAwarePoint = C1.Win.Interop.Point;
namespace C1
#else
using DPIAwareRect = BELVIVAN.Interop.Rect;
using DPIAwarePoint = BELVIVAN.Interop.Point;
namespace BELVIVAN
#endif
{
    namespace FlexMap
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class HitTestInfo
        {
            internal HitTestInfo(IMapLayer layer, VectorItem vector, DPIAwarePoint point)
            {
                Layer = layer;
                Vector = vector;
                Point = point;
            }

            public IMapLayer Layer
            {
                get;
                private set;
            }

            public VectorItem Vector
            {
                get;
                private set;
            }

            public DPIAwarePoint Point
            {
                get;
                private set;
            }
        }
    }
}
