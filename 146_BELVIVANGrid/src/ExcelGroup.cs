/*
 * Holds one named group of row or column indexes and whether that group is collapsed; it is a
 * plain data record.
 */
using GrapeCity.Documents.Excel;
using System.Collections.Generic;
using System.Windows;
using BELVIVAN.Core;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.IO.Packaging;
using System.Runtime.CompilerServices;
using System.Windows.Media.Effects;
using System.Drawing.Printing;

namespace BELVIVAN.Grid
{
    internal class ExcelGroup
    {
        public string GroupName { get; set; }
        /// <summary>
        /// Stored as given; nothing here checks order, range or duplicates.
        /// </summary>
        public List<int> GroupedIndexes { get; set; }
        public bool IsCollapsed { get; set; }
    }
}
