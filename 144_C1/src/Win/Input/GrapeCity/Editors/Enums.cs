/*
 * Three internal enums for editor options: allowed days, allowed space widths and the AM/PM
 * designator form.
 */
namespace C1.Win.Input.GrapeCity.Editors
{
    using System;

    /// <summary>
    /// Only this enum is marked Serializable.
    /// </summary>
    [Serializable]
    internal enum AllowSelection
    {
        Anyday,
        Workday,
        Holiday,
    }

    internal enum AllowSpace
    {
        None,
        Narrow,
        Wide,
        Both,
    }

    internal enum AmPmPattern
    {
        AmPmDesignator,
        AbbreviatedAmPmDesignator,
    }
}
