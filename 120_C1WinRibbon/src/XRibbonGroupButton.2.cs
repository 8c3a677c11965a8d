using System.Windows.Forms;
using C1.Framework;
using Override = C1.Framework.RuntimeCompatibility;

namespace C1.Win.Ribbon
{
}
