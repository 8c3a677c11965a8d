using System.Linq.Expressions;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.Metadata;

namespace C1.LiveLinq.AdoNet
{
}
