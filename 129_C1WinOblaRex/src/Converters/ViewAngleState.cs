/*
 * Holds the rotation, scale and perspective settings of a 3D chart view, along with a fixed set of
 * named presets that other code can pick from. The numbers are used exactly as written in each
 * preset.
 */
namespace C1.Win.OblaRex.Converters
{
    /// <summary>
    /// 图表视角
    /// </summary>
    internal class ViewAngleState
    {
        /// <summary>
        /// Arguments are stored as given, in this order: rotation about X, Y and Z, then X and Y
        /// scale, then perspective. Nothing is checked or clamped.
        /// </summary>
        public ViewAngleState(int rotateX, int rotateY, int rotateZ, float scaleX, float scaleY, float perspective)
        {
            RotateX = rotateX;
            RotateY = rotateY;
            RotateZ = rotateZ;
            ScaleX = scaleX;
            ScaleY = scaleY;
            Perspective = perspective;
        }

        public int RotateX { get; set; }
        public int RotateY { get; set; }
        public int RotateZ { get; set; }
        public float ScaleX { get; set; }
        public float ScaleY { get; set; }
        public float Perspective { get; set; }

        /// <summary>
        /// The presets are shared static instances. The readonly modifier fixes only the reference,
        /// and every property has a public setter, so changing a property of a preset changes it
        /// for every piece of code that reads that preset. Build a new instance with the
        /// constructor when different values are needed.
        /// </summary>
        public static readonly ViewAngleState Standard = new ViewAngleState(45, 0, 315, 1, 1, 10);
        public static readonly ViewAngleState Tall = new ViewAngleState(45, 0, 315, 0.5f, 0.5f, 10);
        public static readonly ViewAngleState Top = new ViewAngleState(15, 0, 315, 1, 1, 2.5f);
        public static readonly ViewAngleState Distorted = new ViewAngleState(45, 0, 315, 0.5f, 0.5f, 2.5f);
        public static readonly ViewAngleState Short = new ViewAngleState(45, 0, 315, 3, 3, 10);
        public static readonly ViewAngleState GroupEye = new ViewAngleState(45, 0, 345, 2, 2, 10);
        public static readonly ViewAngleState GroupEmphasis = new ViewAngleState(75, 0, 345, 1, 1, 10);
        public static readonly ViewAngleState FewSeries = new ViewAngleState(75, 0, 315, 2, 0.5f, 10);
        public static readonly ViewAngleState FewGroups = new ViewAngleState(75, 0, 315, 0.5f, 2, 10);
        public static readonly ViewAngleState DistortedStd = new ViewAngleState(45, 0, 315, 1, 1, 1.3f);
        public static readonly ViewAngleState ThickGroups = new ViewAngleState(75, 0, 285, 1.5f, 1.5f, 10);
        public static readonly ViewAngleState Shorter = new ViewAngleState(45, 0, 315, 5, 5, 1.3f);
        public static readonly ViewAngleState ThickSeries = new ViewAngleState(60, 0, 345, 1.5f, 1.5f, 10);
        public static readonly ViewAngleState ThickStd = new ViewAngleState(45, 0, 315, 0.8f, 0.8f, 10);
        public static readonly ViewAngleState BirdsEye = new ViewAngleState(30, 0, 330, 1.3f, 1f, 10);
        public static readonly ViewAngleState Max = new ViewAngleState(60, 0, 315, 1, 1, 10);
    }
}
