// The example's data: a Products table in a SQLite file and the Entity Framework context over it (also used by
// tests/C1Data.Tests).
using System;
using System.ComponentModel;
using System.Data.Entity;
using System.Data.SQLite;
using System.IO;

namespace C1DataExample
{
    public class Product : INotifyPropertyChanged
    {
        private double _price;

        public long Id { get; set; }
        public string Name { get; set; }

        public double Price
        {
            get { return _price; }
            set
            {
                _price = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Price"));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>The example's Entity Framework context: one table of products in a SQLite file.</summary>
    [DbConfigurationType(typeof(SqliteEf6Configuration))]
    public class ShopContext : DbContext
    {
        public ShopContext(string file) : base(new SQLiteConnection("Data Source=" + file), true)
        {
        }

        public DbSet<Product> Products { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            Database.SetInitializer<ShopContext>(null);
            modelBuilder.Entity<Product>().ToTable("Products");
        }

        /// <summary>Creates the file with a Products table holding the given rows.</summary>
        public static void CreateDatabase(string file, params Tuple<string, double>[] rows)
        {
            File.Delete(file);
            using (var connection = new SQLiteConnection("Data Source=" + file))
            {
                connection.Open();
                using (var create = connection.CreateCommand())
                {
                    create.CommandText = "CREATE TABLE Products (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL, Price REAL NOT NULL)";
                    create.ExecuteNonQuery();
                }
                foreach (var row in rows)
                {
                    using (var insert = connection.CreateCommand())
                    {
                        insert.CommandText = "INSERT INTO Products (Name, Price) VALUES (@name, @price)";
                        insert.Parameters.AddWithValue("@name", row.Item1);
                        insert.Parameters.AddWithValue("@price", row.Item2);
                        insert.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>Reads a product's price straight from the file.</summary>
        public static double ReadPrice(string file, string name)
        {
            using (var connection = new SQLiteConnection("Data Source=" + file))
            {
                connection.Open();
                using (var select = connection.CreateCommand())
                {
                    select.CommandText = "SELECT Price FROM Products WHERE Name = @name";
                    select.Parameters.AddWithValue("@name", name);
                    return Convert.ToDouble(select.ExecuteScalar());
                }
            }
        }
    }
}
