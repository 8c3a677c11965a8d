/*
 * Builds ADO.NET commands for Visual Studio's data tools on the current connection. It checks the
 * arguments, then sets the text, type and parameters, and sets the timeout unless it is -1.
 */
using System;
using Microsoft.VisualStudio.Data.Framework.AdoDotNet;
using System.Data.Common;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace C1.AdoNet.ServiceNow
{
	public class C1ServiceNowConnectionSupport : AdoDotNetConnectionSupport
	{
		public C1ServiceNowConnectionSupport()
		{
		}

		protected override DbCommand GetCommand(string command, DataCommandType commandType, IVsDataParameter[] parameters, int commandTimeout)
		{
			if (command == null)
			{
				throw new ArgumentNullException("command");
			}
			// Zero and positive values are accepted, values below -1 are rejected, and -1 keeps
			// the timeout the new command was created with.
			if (commandTimeout < -1)
			{
				throw new ArgumentOutOfRangeException("commandTimeout");
			}
			var dbCommand = this.Connection.CreateCommand();
			dbCommand.CommandText = command;
			// Maps the designer's command type onto an ADO.NET CommandType.
			dbCommand.CommandType = AdoDotNetConnectionSupport.GetCommandType(commandType);
			AdoDotNetConnectionSupport.SetParameters(dbCommand, parameters);
			if (commandTimeout != -1)
			{
				dbCommand.CommandTimeout = commandTimeout;
			}
			return dbCommand;
		}
	}
}
