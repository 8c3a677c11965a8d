using System.ComponentModel.Design;

namespace C1.Win.FlexReport.FlexDesigner
{
    /// <summary>
    /// Defines host services required for FlexDesigner.
    /// </summary>
    public class FlexDesignerHostServices : ServiceContainer
    {
        /// <summary>
        /// Returns service implementing <see cref="IScriptEditorService"/> or <see langword="null"/>, if not available.
        /// </summary>
        /// <returns>Service implementing <see cref="IScriptEditorService"/> or <see langword="null"/>, if not available.</returns>
        public IScriptEditorService GetScriptEditorService()
        {
            return GetService(typeof(IScriptEditorService)) as IScriptEditorService;
        }

        /// <summary>
        /// Returns service implementing <see cref="ISettingsPersisterService"/> or <see langword="null"/>, if not available.
        /// </summary>
        /// <returns>Service implementing <see cref="ISettingsPersisterService"/> or <see langword="null"/>, if not available.</returns>
        public ISettingsPersisterService GetSettingsPersisterService()
        {
            return GetService(typeof(ISettingsPersisterService)) as ISettingsPersisterService;
        }

        /// <summary>
        /// Returns service implementing <see cref="IGetReportsService"/> or <see langword="null"/>, if not available.
        /// </summary>
        /// <returns>Service implementing <see cref="IGetReportsService"/> or <see langword="null"/>, if not available.</returns>
        public IGetReportsService GetGetReportService()
        {
            return GetService(typeof(IGetReportsService)) as IGetReportsService;
        }

        /// <summary>
        /// Returns service implementing <see cref="ISubreportDesignService"/> or <see langword="null"/>, if not available.
        /// </summary>
        /// <returns>Service implementing <see cref="ISubreportDesignService"/> or <see langword="null"/>, if not available.</returns>
        public ISubreportDesignService GetSubreportDesignService()
        {
            return GetService(typeof(ISubreportDesignService)) as ISubreportDesignService;
        }

        /// <summary>
        /// Returns service implementing <see cref="ITooltipService"/> or <see langword="null"/>, if not available.
        /// </summary>
        /// <returns>Service implementing <see cref="ITooltipService"/> or <see langword="null"/>, if not available.</returns>
        public ITooltipService GetTooltipService()
        {
            return GetService(typeof(ITooltipService)) as ITooltipService;
        }

        /// <summary>
        /// Returns service implementing <see cref="IScriptValueListService"/> or <see langword="null"/>, if not available.
        /// </summary>
        /// <returns>Service implementing <see cref="IScriptValueListService"/> or <see langword="null"/>, if not available.</returns>
        public IScriptValueListService GetScriptValueListService()
        {
            return GetService(typeof(IScriptValueListService)) as IScriptValueListService;
        }

        /// <summary>
        /// Returns service implementing <see cref="IThemeService"/> or <see langword="null"/>, if not available.
        /// </summary>
        /// <returns>Service implementing <see cref="IThemeService"/> or <see langword="null"/>, if not available.</returns>
        public IThemeService GetThemeService()
        {
            return GetService(typeof(IThemeService)) as IThemeService;
        }

        /// <summary>
        /// Returns service implementing <see cref="IPictureHolderEditorService"/> or <see langword="null"/>, if not available.
        /// </summary>
        /// <returns>Service implementing <see cref="IPictureHolderEditorService"/> or <see langword="null"/>, if not available.</returns>
        public IPictureHolderEditorService GetPictureHolderEditorService()
        {
            return GetService(typeof(IPictureHolderEditorService)) as IPictureHolderEditorService;
        }

        /// <summary>
        /// Returns service implementing <see cref="IDirtyStateService"/> or <see langword="null"/>, if not available.
        /// </summary>
        /// <returns>Service implementing <see cref="IDirtyStateService"/> or <see langword="null"/>, if not available.</returns>
        public IDirtyStateService GetDirtyStateService()
        {
            return GetService(typeof(IDirtyStateService)) as IDirtyStateService;
        }
    }
}
