using System.Collections.Generic;

namespace C1.Win.C1Themes.Serialization
{
    /// <summary>
    /// A collection of <see cref="SerializerLogItem"/>. Used
    /// to capture fallback items reported by <see cref="EnhancedXmlTextReader"/>.
    /// </summary>
    public class SerializerLog : List<SerializerLogItem>
    {
    }
}
