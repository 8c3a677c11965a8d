using C1.Win.Interop;

namespace C1.FlexMap
{
    /// <summary>
    /// Provides projection and unprojection between longitude/latitude and screen coordinate.
    /// </summary>
    /// <remarks>Modules outside of C1FlexMap should not use this interface.</remarks>
    public interface IMapProjection
    {
        /// <summary>
        /// Projects longitude/latitude coordinates to screen coordinates.
        /// </summary>
        /// <param name="longLat">Longitude/latitude coordinate.</param>
        /// <returns>Corresponding screen coordinate.</returns>
        Point Project(Point longLat);

        /// <summary>
        /// Unprojects screen coordinates to longitude/latitude coordinates.
        /// </summary>
        /// <param name="point">Screen coordinate.</param>
        /// <returns>Corresponding longitude/latitude coordinate.</returns>
        Point Unproject(Point point);

        /// <summary>
        /// 检查平行线是否是弯曲的
        /// </summary>
        bool IsParallelCurved();

        /// <summary>
        /// 检查经线是否是弯曲的
        /// </summary>
        bool IsMeridianCurved();
    }
}
