/*
 * Imports data into a C1DataEngine workspace in the current directory, defines queries over it,
 * and prints or inspects what it holds, all from the command line. CommandLineUtils binds the
 * arguments to the Program properties and then calls OnExecute, which picks a handler by the
 * Command argument. Every handler creates its own Workspace through InitWorkspace, prints any
 * exception to standard error, and disposes the workspace in a finally block. Handlers share
 * nothing except the bound option properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using GrapeCity.Enterprise.Data.DataSource.SqlServer;
using GrapeCity.Enterprise.Data.DataSource.Csv;
using GrapeCity.Enterprise.Data.DataSource.Json;
using McMaster.Extensions.CommandLineUtils;
using LowLevelDesign.Hexify;
using System.IO;

namespace C1.DataEngine.Tool
{
  /// <summary>
  /// Every field starts at offset 0, so the struct is as large as its largest member, decimal (16
  /// bytes), and reading any field reinterprets the same bytes as that type.
  /// </summary>
  [StructLayout(LayoutKind.Explicit)]
  struct NullValueUnion
  {
    [FieldOffset(0)] public long longValue;
    [FieldOffset(0)] public int intValue;
    [FieldOffset(0)] public short shortValue;
    [FieldOffset(0)] public sbyte sbyteValue;
    [FieldOffset(0)] public byte byteValue;
    [FieldOffset(0)] public char charValue;
    [FieldOffset(0)] public double doubleValue;
    [FieldOffset(0)] public float floatValue;
    [FieldOffset(0)] public decimal decimalValue;
  }

  public enum CommandType
  {
    Table,
    Query,
    Result,
    Delete,
    Workspace
  }

  /// <summary>
  /// Filled by ByteArrayToHeader straight from the first bytes of a stored file with
  /// Marshal.PtrToStructure, so the field order and types set how those bytes are read.
  /// </summary>
  struct Header
  {
    public long Count;
    public int Type;
    public bool AllowNull;
    public NullValueUnion NullValue;

    public override string ToString()
    {
      // Indexed by Type, so this order must stay in step with the switch cases below and with the
      // sizes array in Size.
      string[] types = { "long", "int", "short", "byte", "char", "double", "float", "decimal" };
      StringBuilder sb = new StringBuilder();
      sb.Append("Header: ");
      sb.AppendFormat("Count={0}, ", Count);
      sb.AppendFormat("Type={0}, ", types[Type]);
      sb.AppendFormat("AllowNull={0}, ", AllowNull);
      sb.AppendFormat("NullValue=");

      switch (Type)
      {
        case 0:
          sb.Append(NullValue.longValue);
          break;
        case 1:
          sb.Append(NullValue.intValue);
          break;
        case 2:
          sb.Append(NullValue.shortValue);
          break;
        case 3:
          sb.Append(NullValue.byteValue);
          break;
        case 4:
          sb.Append(NullValue.charValue);
          break;
        case 5:
          sb.Append(NullValue.doubleValue);
          break;
        case 6:
          sb.Append(NullValue.floatValue);
          break;
        case 7:
          sb.Append(NullValue.decimalValue);
          break;
        default:
          sb.Append("?");
          break;
      }

      return sb.ToString();
    }

    /// <summary>
    /// Payload length in bytes, taken as Count times the element size for Type; for example
    /// Count=100 and Type=5 (double) give 100 * 8 = 800.
    /// </summary>
    public int Size { get
      {
        int[] sizes = { 8, 4, 2, 1, 2, 8, 4, 16 };
        return (int) Count * sizes[Type];
      } 
    }
  }

  public enum ProviderType
  {
    Csv,
    Json,
    SqlServer,
  }

  [Command("c1dataengine",
    ResponseFileHandling = ResponseFileHandling.ParseArgsAsLineSeparated,
    Description = ".NET Core global tool for C1DataEngine" )]
  public class Program
  {
    [Argument(0, Description = "One of [Table, Query, Result, Delete]")]
    [Required]
    public CommandType Command { get; }

    [Argument(1, Description = "Name of the base table or query to be acted upon by the specified command")]
    [Required]
    public string Name { get; }

    /// <summary>
    /// When omitted, OnTableExecute uses SqlServer.
    /// </summary>
    [Option("--provider <Provider>", Description = "Data provider type for table import operations")]
    public ProviderType? Provider { get; set; }

    [Option("--connect <ConnectionString>", Description = "Connection string for table import operations")]
    public string ConnectionString { get; set; }

    [Option("--command <CommandText>", Description = "Command text for table import operations")]
    public string CommandText { get; set; }

    /// <summary>
    /// When omitted, OnResultExecute uses Csv output, and a missing RowLimit is passed on as 0.
    /// </summary>
    [Option("--format <Format>", Description = "Output format type for table/query results")]
    public OutputFormat? Format { get; set; }

    [Option("--limit <RowLimit>", Description = "Maximum number of result rows to retrieve")]
    public int? RowLimit { get; set; }

    /// <summary>
    /// The array options below take repeated use, so each --sort, --table, --column, --join or
    /// --range adds one entry in the order given.
    /// </summary>
    [Option("--sort <Column>", Description ="Sort columns for table/query results")]
    public string[] Sort { get; set; }

    [Option("--table <Table>", Description ="Table names used when creating a query")]
    public string[] Table { get; set; }

    [Option("--column <Column>", Description = "Column descriptors used when creating a query")]
    public string[] Column { get; set; }

    [Option("--join <Join>", Description = "Join expressions used when creating a query")]
    public string[] Join { get; set; }

    [Option("--range <Range>", Description = "Range expressions used when creating a query")]
    public string[] Range { get; set; }

    /// <summary>
    /// Roots the workspace at the current working directory and keeps only the table and table-meta
    /// files, so each run sees what earlier runs in that directory left behind.
    /// </summary>
    private Workspace InitWorkspace()
    {
      string folder = Environment.CurrentDirectory;
      Workspace ws = new Workspace();
      ws.KeepFiles = KeepFileType.TableFile | KeepFileType.TableMetaFile;
      ws.ReuseJoins = false;

      ws.Init(folder);
      return ws;
    }

    /// <summary>
    /// Turns the two-character text sequences \r and \n into real carriage return and line feed
    /// characters, so a value typed on one command line can hold line breaks.
    /// </summary>
    private static string NormalizeLineEndings(string s)
    {
      return s.Replace(@"\r", "\r").Replace(@"\n", "\n");
    }

    /// <summary>
    /// Strips one pair of enclosing double quotes; for example "\"Sales\"" becomes Sales, and a
    /// string without both quotes is returned unchanged.
    /// </summary>
    private static string Unquote(string s)
    {
      if (s.StartsWith('"') && s.EndsWith('"')) return s.Substring(1, s.Length - 2);
      return s;
    }

    /// <summary>
    /// Puts operation names into the casing the engine objects receive, so SUM becomes Sum.
    /// DayOfWeek and DayOfYear are special cases because the general rule would give Dayofweek. A
    /// null name stays null, so plain columns keep no operation.
    /// </summary>
    private static string Capitalize(string s)
    {
      if (s == null) return s;
      if (s.ToLower() == "dayofweek") return "DayOfWeek";
      if (s.ToLower() == "dayofyear") return "DayOfYear";
      return s.Substring(0, 1).ToUpper() + s.Substring(1).ToLower();
    }

    private void OnTableExecute()
    {
      Workspace ws = InitWorkspace();
      ProviderType type = Provider.HasValue ? Provider.Value : ProviderType.SqlServer;
      string connString = Unquote(NormalizeLineEndings(ConnectionString));
      // Line-ending escapes are expanded only in the connection string, and when no --command is
      // given a fixed default select statement is used.
      string commandText = Unquote(string.IsNullOrEmpty(CommandText) ? "select * from DefaultTable" : CommandText);

      try
      {
        // The three branches differ only in connection class. Each opens the connection, gives the
        // command text to a DbConnector, imports the rows into the table named by Name, and closes
        // the connection.
        if (type == ProviderType.SqlServer)
        {
          GcSqlConnection dbConnection = new GcSqlConnection(connString);
          dbConnection.Open();
          var dbCommand = dbConnection.CreateCommand();
          dbCommand.CommandText = commandText;

          Connector c = new DbConnector(ws, dbConnection, dbCommand);
          c.GetData(Unquote(Name));
          dbConnection.Close();
        }
        else if (type == ProviderType.Csv)
        {
          GcCsvConnection dbConnection = new GcCsvConnection(connString);
          dbConnection.Open();
          var dbCommand = dbConnection.CreateCommand();
          dbCommand.CommandText = commandText;

          Connector c = new DbConnector(ws, dbConnection, dbCommand);
          c.GetData(Unquote(Name));
          dbConnection.Close();
        }
        else if (type == ProviderType.Json)
        {
          GcJsonConnection dbConnection = new GcJsonConnection(connString);
          dbConnection.Open();
          var dbCommand = dbConnection.CreateCommand();
          dbCommand.CommandText = commandText;

          Connector c = new DbConnector(ws, dbConnection, dbCommand);
          c.GetData(Unquote(Name));
          dbConnection.Close();
        }
        // Runs only after an import that did not throw, because an exception jumps straight to the
        // catch block.
        ws.Save();
      }
      catch (Exception e)
      {
        Console.Error.WriteLine(e.ToString());
      }
      finally
      {
        ws.Dispose();
      }
    }

    private void OnQueryExecute()
    {
      Workspace ws = InitWorkspace();

      try
      {
        RuntimeQuery runtimeQuery = new RuntimeQuery();
        List<string> tableNames = new List<string>();
        List<RuntimeColumn> columns = new List<RuntimeColumn>();
        List<RuntimeRangeCondition> ranges = new List<RuntimeRangeCondition>();
        List<RuntimeJoinCondition> joins = new List<RuntimeJoinCondition>();

        runtimeQuery.name = Unquote(Name);

        // Both lists are required, and the first table is used later to qualify any column name
        // written without a table prefix.
        if (Table == null) throw new ArgumentException("No base tables specified");

        if (Column == null) throw new ArgumentException("No columns specified");

        foreach (string table in Table)
        {
          tableNames.Add(Unquote(table));
        }

        foreach (string column in Column)
        {
          string unquotedColumn = Unquote(column);
          string columnName = null;
          string columnOperation = null;
          string columnAlias = null;
          bool booleanOperation = false;

          // First form: an optional alias= prefix, then either an aggregate call or a bare column,
          // anchored to the end of the text. For example total=sum(Orders.Amount) gives alias
          // total, operation sum and column Orders.Amount, while plain Amount gives a column only.
          Match m = Regex.Match(unquotedColumn, @"((?<1>\w+)=)?(((?<2>sum|avg|count|first|last|max|min)\()(?<3>(\w*\.)?(\w+))(\))|(?<3>(\w*\.)?(\w+)))$", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture);

          if (!m.Success)
          {
            // Second form, tried only when the first fails: a two-column arithmetic call such as
            // d=sub(Price, Cost). The booleanOperation flag records that group 4 holds a second
            // column.
            m = Regex.Match(unquotedColumn, @"((?<1>\w+)=)?(?<2>add|sub|mul|div)\((?<3>(\w+\.)?(\w+)),\s*(?<4>(\w+\.)?(\w+))\)", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture);
            booleanOperation = m.Success;

            if (!booleanOperation)
            {
              // Third form, tried when both earlier forms fail: a date-part call such as
              // y=year(Orders.Date).
              m = Regex.Match(unquotedColumn, @"((?<1>\w+)=)?(?<2>year|month|day|dayofyear|dayofweek|hour|minute|second|millisecond)\((?<3>(\w+\.)?(\w+))\)", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture);
            }
          }

          if (!m.Success)
          {
            throw new ArgumentException("Invalid column descriptor", unquotedColumn);
          }

          // With ExplicitCapture only the named groups capture, so groups 1 to 3 always mean
          // alias, operation and column, whichever pattern matched.
          Group g1 = m.Groups[1], g2 = m.Groups[2], g3 = m.Groups[3];

          columnAlias = g1.Success ? g1.Value : null;
          columnOperation = g2.Success ? g2.Value : null;
          columnName = g3.Value;
          // A bare name is qualified with the first --table; for example Amount with --table
          // Orders becomes Orders.Amount.
          if (!columnName.Contains('.'))
          {
            columnName = string.Format("{0}.{1}", tableNames[0], columnName);
          }

          if(booleanOperation)
          {
            string columnName2 = m.Groups[4].Value;
            if (!columnName2.Contains('.'))
            {
              columnName2 = string.Format("{0}.{1}", tableNames[0], columnName2);
            }
            string[] columnNames = { columnName, columnName2 };
            // Arithmetic columns use the constructor that takes both column names, and the second
            // name is qualified the same way as the first.
            columns.Add(new RuntimeColumn(columnNames, Capitalize(columnOperation), columnAlias));
          }
          else
          {
            columns.Add(new RuntimeColumn(columnName, Capitalize(columnOperation), columnAlias));
          }
        }

        if (Range != null)
        {
          foreach (string range in Range)
          {
            // Accepts name=op(operand) followed by any number of .op(operand) links. Groups 2 and
            // 3 repeat, so their Captures line up pair by pair; for example
            // Orders.Amount=gte(100).lt(500) gives Gte with 100 and Lt with 500.
            Match m = Regex.Match(Unquote(range), @"((?<1>(\w+\.)?(\w+))=)((?<2>[^)]+)\((?<3>[^)]*)\))((\.(?<2>[^)]+)\((?<3>[^)]*)\)))*", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture);

            if (!m.Success) throw new ArgumentException("Invalid range expression");

            Group rangeName = m.Groups[1], rangeOperation = m.Groups[2], rangeOperand = m.Groups[3];

            string fullRangeName = rangeName.Value;
            if (!fullRangeName.Contains('.'))
            {
              fullRangeName = string.Format("{0}.{1}", tableNames[0], fullRangeName);
            }

            RuntimeRangeCondition condition = new RuntimeRangeCondition();
            List<RuntimeRangeExpression> expr = new List<RuntimeRangeExpression>();

            for (int i = 0; i < rangeOperation.Captures.Count; i++)
            {
              string operation = Capitalize(rangeOperation.Captures[i].Value);
              // Operands stay as strings, and no conversion to the column's type is done here.
              object operand = rangeOperand.Captures[i].Value;
              expr.Add(new RuntimeRangeExpression(operation, operand));
            }

            condition.name = fullRangeName;
            condition.expr = expr.ToArray();
            ranges.Add(condition);
          }
        }

        if (Join != null)
        {
          foreach (string join in Join)
          {
            // Each join must contain exactly one '=', so Orders.CustomerID = Customers.ID gives a
            // trimmed from and to, and anything else is rejected.
            string[] tokens = Unquote(join).Split('=');
            if (tokens.Length == 2)
            {
              RuntimeJoinCondition condition = new RuntimeJoinCondition();
              condition.from = tokens[0].Trim();
              condition.to = tokens[1].Trim();
              joins.Add(condition);
            }
            else
            {
              throw new ArgumentException("Invalid join expression", Unquote(join));
            }
          }
        }

        runtimeQuery.tables = tableNames.ToArray();
        runtimeQuery.columns = columns.ToArray();
        runtimeQuery.range = ranges.ToArray();
        runtimeQuery.joins = joins.ToArray();

        // Removes any files already stored under this query name before the query is built, so
        // running the command again replaces the earlier definition and results.
        ws.Clear(runtimeQuery.name, ClearFileType.All);

        // The returned object is typed dynamic, so its Query member and Execute call are bound at
        // run time.
        dynamic query = QueryFactory.CreateQueryFromRuntimeQuery(ws, runtimeQuery);

        query.Query.Execute();
      }
      catch (Exception e)
      {
        Console.Error.WriteLine(e.ToString());
      }
      finally
      {
        ws.Dispose();
      }
    }

    private void OnDeleteExecute()
    {
      Workspace ws = InitWorkspace();

      try
      {
        string fullName = Unquote(Name);

        // A name that matches a table has its files cleared, and any other name is handed to
        // QueryFactory.Delete as a query.
        if (ws.TableExists(fullName))
        {
          ws.Clear(fullName, ClearFileType.All);
        }
        else
        {
          QueryFactory.Delete(ws, fullName);
        }

        ws.Save();
      }
      catch (Exception e)
      {
        Console.Error.WriteLine(e.ToString());
      }
      finally
      {
        ws.Dispose();
      }
    }

    private void OnResultExecute()
    {
      Workspace ws = InitWorkspace();
      OutputFormat outFormat = Format.HasValue ? Format.Value : OutputFormat.Csv;
      int limit = RowLimit.HasValue ? RowLimit.Value : 0;

      try
      {
        IDataList result = null;
        string fullName = Unquote(Name);

        // A table is checked before a query, so when both share a name the table's data is
        // returned.
        if (ws.TableExists(fullName))
        {
          result = ws.GetTableData(fullName, limit);
        }
        else if (ws.QueryExists(fullName))
        {
          result = ws.GetQueryData(fullName, limit);
        }
        else
        {
          throw new ArgumentException("Table or query not found", fullName);
        }

        if (result != null)
        {
          if (Sort != null)
          {
            // Sort keys are applied one after another in the order given. A trailing '-' sorts
            // descending, and a trailing '+' or no suffix sorts ascending; for example Amount-
            // sorts Amount descending, while an empty key or a lone sign is rejected.
            foreach (string sortColumn in Sort)
            {
              bool okay = false;
              bool ascending = true;
              String colString = Unquote(sortColumn);

              if (!string.IsNullOrEmpty(colString))
              {
                if (colString.EndsWith('-'))
                {
                  ascending = false;
                  colString = colString.Substring(0, colString.Length - 1);
                }
                else if (colString.EndsWith('+'))
                {
                  colString = colString.Substring(0, colString.Length - 1);
                }
                okay = colString.Length > 0;
              }

              if (!okay)
              {
                throw new ArgumentException("Invalid sort column");
              }

              DataList.Sort(result, colString, ascending);
            }
          }

          // Rows go to standard output in the chosen format, and errors go to standard error, so
          // the output can be redirected cleanly.
          DataList.Write(result, Console.Out, outFormat);
        }
      }
      catch (Exception e)
      {
        Console.Error.WriteLine(e.ToString());
      }
      finally
      {
        ws.Dispose();
      }
    }

    /// <summary>
    /// Pins the array so the garbage collector cannot move it while PtrToStructure reads from its
    /// address. The handle is freed in finally even if marshaling throws. The array must be at
    /// least as long as the marshaled Header.
    /// </summary>
    Header ByteArrayToHeader(byte[] bytes)
    {
      Header obj;

      GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
      try
      {
        obj = (Header)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(Header));
      }
      finally
      {
        handle.Free();
      }

      return obj;
    }

    private void OnWorkspaceExecute()
    {
      Workspace ws = InitWorkspace();

      try
      {
        string fullName = Unquote(Name);

        // A name of * is passed to GetFiles as null instead of as a literal name.
        fullName = fullName == "*" ? null : fullName;

        foreach (var info in ws.Meta.GetFiles(fullName, ClearFileType.All))
        {
          Console.WriteLine(info.FullName);
          Console.WriteLine("DisplayType={0}", info.DisplayType);
          if (!string.IsNullOrEmpty(info.Operation))
            Console.WriteLine("Operation={0}", info.Operation);

          // Each file is read whole and its leading bytes are decoded as a Header. The hex dump
          // then starts right after the header and covers header.Size bytes; for example Count=3
          // and Type=1 (int) dump 12 bytes.
          byte[] bytes = File.ReadAllBytes(info.Filename);
          Header header = ByteArrayToHeader(bytes);
          Console.WriteLine(header.ToString());
          Console.WriteLine(Hex.PrettyPrint(bytes, Utils.SizeOf(typeof(Header)), header.Size));
          Console.WriteLine();
        }
      }
      catch (Exception e)
      {
        Console.Error.WriteLine(e.ToString());
      }
      finally
      {
        ws.Dispose();
      }
    }

    /// <summary>
    /// CommandLineUtils calls this after it has bound the arguments. Every handler catches its own
    /// exceptions, so failures are printed and do not escape from here.
    /// </summary>
    private void OnExecute()
    {
      if (Command == CommandType.Table)
      {
        OnTableExecute();
      }
      else if (Command == CommandType.Query)
      {
        OnQueryExecute();
      }
      else if (Command == CommandType.Delete)
      {
        OnDeleteExecute();
      }
      else if (Command == CommandType.Result)
      {
        OnResultExecute();
      }
      else if (Command == CommandType.Workspace)
      {
        OnWorkspaceExecute();
      }
    }

    /// <summary>
    /// Returns the exit code produced by CommandLineUtils, which also reports argument errors such
    /// as a missing required argument.
    /// </summary>
    public static int Main(string[] args)
    {
      return CommandLineApplication.Execute<Program>(args);
    }
  }
}
