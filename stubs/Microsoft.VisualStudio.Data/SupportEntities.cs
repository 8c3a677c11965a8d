// Stand-in for the Visual Studio data designer host API (Microsoft.VisualStudio.Data.Services.SupportEntities):
// the connection properties and command parameters the host hands to a provider's support classes.
using System.Data;

namespace Microsoft.VisualStudio.Data.Services.SupportEntities
{
    public interface IVsDataConnectionProperties
    {
        void Parse(string connectionString);
    }

    public interface IVsDataParameter
    {
        string Name { get; }
        ParameterDirection Direction { get; }
        object Value { get; }
    }

    public enum DataCommandType
    {
        Text = 1,
        Prepared = 2,
        Procedure = 4,
        Direct = 8
    }
}
