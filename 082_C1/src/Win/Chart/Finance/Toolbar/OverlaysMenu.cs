using C1.Win.Chart.Toolbar;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Chart.Finance.Toolbar
{
	/// <summary>
	/// Drop-down menu to manage <see cref="FlexChart"/> overlays.
	/// </summary>
    public class OverlaysMenu : FinancialChartMenuItemBase
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="OverlaysMenu"/> class.
		/// </summary>
		public OverlaysMenu() : base(null, "Overlays")
        {
			Image = GetImage("Overlays");
        }

        /// <inheritdoc/>
        protected override System.Drawing.Image GetImage(string name)
        {
            // Images are loaded from resources embedded in this assembly rather than in the base
            // toolbar assembly.
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            // For example, "Overlays" resolves to
            // C1.Win.Chart.Finance.Toolbar.Resources.Overlays.png.
            name = string.Format("C1.Win.Chart.Finance.Toolbar.Resources.{0}.png", name);

            var imageStream = assembly.GetManifestResourceStream(name);

            if (imageStream != null)
            {
                return Image.FromStream(imageStream);
            }

            // A missing resource produces no image instead of an exception.
            return null;
        }
    }
}
