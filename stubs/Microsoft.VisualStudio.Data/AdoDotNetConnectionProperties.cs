// Stand-in for the Visual Studio data designer host API (Microsoft.VisualStudio.Data.Framework.AdoDotNet):
// ADO.NET connection properties kept in a DbConnectionStringBuilder.
using System.Data.Common;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Microsoft.VisualStudio.Data.Framework.AdoDotNet
{
    public class AdoDotNetConnectionProperties : IVsDataConnectionProperties
    {
        private readonly DbConnectionStringBuilder _builder = new DbConnectionStringBuilder();

        public void Parse(string connectionString)
        {
            _builder.ConnectionString = connectionString;
        }

        public override string ToString()
        {
            return _builder.ConnectionString;
        }
    }
}
