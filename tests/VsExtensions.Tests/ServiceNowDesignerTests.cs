using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using C1.AdoNet.ServiceNow;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Xunit;

namespace VsExtensions.Tests
{
    public class ServiceNowDesignerTests
    {
        // The host asks the comparer whether two connection strings name the same connection.
        [Fact]
        public void ConnectionsDifferingOnlyInLetterCaseAreEquivalent()
        {
            var comparer = new C1ServiceNowConnectionEquivalencyComparer();

            Assert.True(comparer.Equals("Url=https://a.example;User=Bob", "url=HTTPS://A.EXAMPLE;USER=bob"));
            Assert.False(comparer.Equals("Url=https://a.example;User=Bob", "Url=https://a.example;User=Ann"));
        }

        class Support : C1ServiceNowConnectionSupport
        {
            public DbCommand Command(string command, DataCommandType type, int timeout) => GetCommand(command, type, null, timeout);
        }

        // -1 keeps the command's own timeout, other values replace it, below -1 and a null command are refused.
        [Fact]
        public void GetCommandAppliesTimeoutRules()
        {
            var support = new Support();
            support.Initialize(new SqlConnection());
            var byDefault = support.Command("sys_user", DataCommandType.Procedure, -1);

            Assert.Equal(new SqlCommand().CommandTimeout, byDefault.CommandTimeout);
            Assert.Equal(CommandType.StoredProcedure, byDefault.CommandType);
            Assert.Equal(0, support.Command("select 1", DataCommandType.Text, 0).CommandTimeout);
            Assert.Throws<ArgumentOutOfRangeException>(() => support.Command("select 1", DataCommandType.Text, -2));
            Assert.Throws<ArgumentNullException>(() => support.Command(null, DataCommandType.Text, 5));
        }
    }
}
