using System;
using System.IO;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;

namespace DataCollection.Tests
{
    public class Product
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public double Price { get; set; }
    }

    public class ShopContext : DbContext
    {
        private readonly string _file;

        public ShopContext(string file) => _file = file;

        public DbSet<Product> Products { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder options) => options.UseSqlite("Data Source=" + _file);
    }

    /// <summary>
    /// A fresh SQLite file with the table Products: rows 1..count named "Item 001".., price id * 1.5.
    /// </summary>
    public static class Db
    {
        public static string Create(int count = 500)
        {
            var file = Path.Combine(Path.GetTempPath(), "dc-" + Guid.NewGuid().ToString("N") + ".db");
            using var connection = new SqliteConnection("Data Source=" + file);
            connection.Open();
            using (var create = connection.CreateCommand())
            {
                create.CommandText = "CREATE TABLE Products (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL, Price REAL NOT NULL)";
                create.ExecuteNonQuery();
            }
            using var transaction = connection.BeginTransaction();
            using var insert = connection.CreateCommand();
            insert.CommandText = "INSERT INTO Products (Id, Name, Price) VALUES ($id, $name, $price)";
            var id = insert.Parameters.Add("$id", SqliteType.Integer);
            var name = insert.Parameters.Add("$name", SqliteType.Text);
            var price = insert.Parameters.Add("$price", SqliteType.Real);
            for (int i = 1; i <= count; i++)
            {
                id.Value = i;
                name.Value = $"Item {i:000}";
                price.Value = i * 1.5;
                insert.ExecuteNonQuery();
            }
            transaction.Commit();
            return file;
        }

        public static SqliteConnection Open(string file) => new SqliteConnection("Data Source=" + file + ";Pooling=False");

        public static long Scalar(string file, string sql)
        {
            using var connection = Open(file);
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = sql;
            return Convert.ToInt64(command.ExecuteScalar());
        }
    }
}
