/*
 * Lets an implementer recompute manipulation modes while a manipulation runs, given the source
 * control and the prior mode, if any.
 */
namespace C1.Win.TouchToolKit {
    using System.Drawing.Imaging;
    using System.Windows.Forms;

    internal interface IManipulationModeVolatile {
        ManipulationModes GetManipulationModeWhileManipulatting(Control originalSource, ManipulationModes? orgMode);
    }
}
