using System;

namespace C1.DataEngine
{
    /// <summary>
    /// Kinds of workspace files that <see cref="Workspace.Dispose"/> leaves on disk.
    /// </summary>
    [Flags]
    public enum KeepFileType
    {
        None = 0,
        /// <summary>Column files of imported tables.</summary>
        TableFile = 1,
        /// <summary>The workspace's metadata file (tables and query definitions).</summary>
        TableMetaFile = 2,
        /// <summary>Column files of query results.</summary>
        QueryFile = 4,
        InputAndOutput = TableFile | TableMetaFile | QueryFile,
    }

    /// <summary>
    /// What <see cref="Workspace.Clear(string, ClearFileType)"/> removes.
    /// </summary>
    [Flags]
    public enum ClearFileType
    {
        /// <summary>Column files of query results.</summary>
        OutputFiles = 1,
        /// <summary>Temporary files of a query run (this engine leaves none).</summary>
        TempFiles = 2,
        /// <summary>Column files of imported tables.</summary>
        TableFiles = 4,
        /// <summary>The entry in the workspace's metadata.</summary>
        MetaData = 8,
        /// <summary>Tables and query results held in memory.</summary>
        TablesAndInMemory = 16,
        OutputAndTempFiles = OutputFiles | TempFiles,
        All = OutputFiles | TempFiles | TableFiles | MetaData | TablesAndInMemory,
    }

    /// <summary>
    /// Text formats of <see cref="DataList.Write"/>.
    /// </summary>
    public enum OutputFormat
    {
        Csv,
        Json,
    }
}
