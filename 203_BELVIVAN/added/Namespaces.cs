// The OLAP chart (C1OlapChart.cs) opens two namespaces of this edition that hold nothing it names (no part holds a
// type of them); declared empty so its using lines resolve.
namespace BELVIVAN.Olap.Filtering { }
namespace BELVIVAN.Olap.Sorting { }
