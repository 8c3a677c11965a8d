using System;
using System.IO;
using System.Linq;
using C1.DataEngine.Tool;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DataEngine.Tests
{
    /// <summary>
    /// The tool's commands as started from the command line, on a workspace in a new folder.
    /// </summary>
    public class ToolTests : IDisposable
    {
        const string Orders = "OrderId,ProductId,Country,Date,Quantity,Price\n1,10,France,2024-01-15,3,2.5\n2,11,Germany,2024-02-03,1,10\n3,10,Germany,2024-02-20,5,2.5\n4,12,France,2024-03-08,,7.25\n";
        const string Products = "[{\"ProductId\":10,\"Name\":\"Tea\",\"Category\":\"Drinks\"},{\"ProductId\":11,\"Name\":\"Cheese\",\"Category\":\"Food\"},{\"ProductId\":12,\"Name\":\"Coffee\",\"Category\":\"Drinks\"}]";
        readonly string _folder = Path.Combine(Path.GetTempPath(), "de-tool-" + Guid.NewGuid().ToString("N"));
        readonly string _oldFolder = Environment.CurrentDirectory;

        public ToolTests()
        {
            Directory.CreateDirectory(_folder);
            File.WriteAllText(Path.Combine(_folder, "orders.csv"), Orders);
            File.WriteAllText(Path.Combine(_folder, "products.json"), Products);
            Environment.CurrentDirectory = _folder;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = _oldFolder;
            Directory.Delete(_folder, true);
        }

        static (string output, string error) Run(params string[] args)
        {
            var output = new StringWriter();
            var error = new StringWriter();
            TextWriter oldOut = Console.Out, oldError = Console.Error;
            Console.SetOut(output);
            Console.SetError(error);
            try
            {
                Program.Main(args);
            }
            finally
            {
                Console.SetOut(oldOut);
                Console.SetError(oldError);
            }
            return (output.ToString().Replace("\r", ""), error.ToString());
        }

        void ImportTables()
        {
            Assert.Equal("", Run("Table", "Orders", "--provider", "Csv", "--connect", "Uri=orders.csv").error);
            Assert.Equal("", Run("Table", "Products", "--provider", "Json", "--connect", "Uri=products.json").error);
        }

        [Fact]
        public void Table_then_Result_prints_the_imported_rows()
        {
            ImportTables();
            var (output, error) = Run("Result", "Orders");
            Assert.Equal("", error);
            Assert.Equal("OrderId,ProductId,Country,Date,Quantity,Price\n1,10,France,2024-01-15,3,2.5\n2,11,Germany,2024-02-03,1,10\n3,10,Germany,2024-02-20,5,2.5\n4,12,France,2024-03-08,,7.25\n", output);
            Assert.Contains("\"Name\": \"Cheese\"", Run("Result", "Products", "--format", "Json").output);
        }

        [Fact]
        public void Query_joins_filters_and_aggregates_and_Result_runs_it_again()
        {
            ImportTables();
            var (_, error) = Run("Query", "Sales", "--table", "Orders", "--table", "Products",
                "--join", "Orders.ProductId = Products.ProductId", "--column", "Products.Category",
                "--column", "Qty=sum(Quantity)", "--column", "count(OrderId)", "--range", "Country=ne(Italy).lt(Germany)");
            Assert.Equal("", error);
            // Query files are not kept by the tool's workspace: Result runs the stored definition again.
            Assert.Equal("Category,Qty,CountOrderId\nDrinks,3,2\n", Run("Result", "Sales").output);
        }

        [Fact]
        public void Query_columns_compute_date_parts_and_arithmetic_and_Result_sorts_and_limits()
        {
            ImportTables();
            Assert.Equal("", Run("Query", "Lines", "--table", "Orders", "--column", "OrderId", "--column", "Amount=mul(Quantity, Price)",
                "--column", "M=month(Date)", "--range", "Price=lt(3).or().eq(10)").error);
            // The limit is taken when the rows are retrieved, before they are sorted.
            Assert.Equal("OrderId,Amount,M\n2,10,2\n1,7.5,1\n", Run("Result", "Lines", "--sort", "Amount-", "--limit", "2").output);
        }

        [Fact]
        public void Delete_removes_a_table_and_Workspace_dumps_column_files()
        {
            ImportTables();
            var dump = Run("Workspace", "Orders").output;
            Assert.Contains("Orders.Quantity\nDisplayType=Int64\nHeader: Count=4, Type=long, AllowNull=True, NullValue=-9223372036854775808\n00000000: 03 00 00 00 00 00 00 00 01 00", dump);
            Assert.Equal("", Run("Delete", "Orders").error);
            Assert.Contains("Table or query not found", Run("Result", "Orders").error);
            Assert.Equal(new[] { "Products" }, Directory.GetFiles(_folder, "*.col").Select(f => Path.GetFileName(f).Split('_')[0]).Distinct());
        }

        [Fact]
        public void Faults_are_reported_on_stderr()
        {
            ImportTables();
            Assert.Contains("Invalid sort column", Run("Result", "Orders", "--sort", "-").error);
            Assert.Contains("Column not found", Run("Result", "Orders", "--sort", "Nope").error);
            Assert.Contains("Invalid column descriptor", Run("Query", "Q", "--table", "Orders", "--column", "a b(").error);
            Assert.Contains("Unknown range operation Between", Run("Query", "Q", "--table", "Orders", "--column", "OrderId", "--range", "Price=between(1)").error);
            Assert.Contains("Invalid join expression", Run("Query", "Q", "--table", "Orders", "--column", "OrderId", "--join", "a=b=c").error);
        }
    }
}
