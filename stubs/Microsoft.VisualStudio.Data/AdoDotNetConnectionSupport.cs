// Stand-in for the Visual Studio data designer host API (Microsoft.VisualStudio.Data.Framework.AdoDotNet):
// runs the host's commands on the provider's ADO.NET connection.
using System.Data;
using System.Data.Common;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Microsoft.VisualStudio.Data.Framework.AdoDotNet
{
    public abstract class AdoDotNetConnectionSupport
    {
        public DbConnection Connection { get; private set; }

        public virtual void Initialize(object providerObj)
        {
            Connection = (DbConnection)providerObj;
        }

        public virtual IDataReader Execute(string command, DataCommandType commandType, IVsDataParameter[] parameters, int commandTimeout)
        {
            return GetCommand(command, commandType, parameters, commandTimeout).ExecuteReader();
        }

        protected abstract DbCommand GetCommand(string command, DataCommandType commandType, IVsDataParameter[] parameters, int commandTimeout);

        protected static CommandType GetCommandType(DataCommandType commandType)
        {
            switch (commandType)
            {
                case DataCommandType.Procedure: return CommandType.StoredProcedure;
                case DataCommandType.Direct: return CommandType.TableDirect;
                default: return CommandType.Text;
            }
        }

        protected static void SetParameters(DbCommand command, IVsDataParameter[] parameters)
        {
            if (parameters == null)
                return;
            foreach (var parameter in parameters)
            {
                var dbParameter = command.CreateParameter();
                dbParameter.ParameterName = parameter.Name;
                dbParameter.Direction = parameter.Direction;
                dbParameter.Value = parameter.Value ?? System.DBNull.Value;
                command.Parameters.Add(dbParameter);
            }
        }
    }
}
