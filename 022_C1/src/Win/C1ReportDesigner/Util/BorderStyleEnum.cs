/*
 * Lists four border styles with explicit values 0 through 3.
 */
namespace C1.Win.C1ReportDesigner.Util
{
    public enum BorderStyleEnum
    {
        None = 0,
        FixedSingle = 1,
        Fixed3D = 2,
        Light3D = 3
    }
}
