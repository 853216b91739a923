/*
 * Maps seven tables to LINQ to SQL entity classes and exposes each one as a Table property on a
 * single data context. The context's connection comes from the "Database1ConnectionString"
 * configuration entry and is created through the ADO.NET provider factory that the entry names.
 * Every entity has an integer primary key generated by the database, which LINQ to SQL reads back
 * after an insert.
 */
using System.Configuration;
using System.Data.Common;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace EAD_ProjectBsVisit.Models
{
    public class DataClasses1DataContext : DataContext
    {
        /// <summary>
        /// Each new context gets its own connection object. If the entry is missing, s is null and
        /// construction fails inside Connect.
        /// </summary>
        public DataClasses1DataContext() : base(Connect(ConfigurationManager.ConnectionStrings["Database1ConnectionString"])) { }

        static DbConnection Connect(ConnectionStringSettings s)
        {
            // GetFactory throws unless ProviderName is a registered provider invariant name.
            var con = DbProviderFactories.GetFactory(s.ProviderName).CreateConnection();
            con.ConnectionString = s.ConnectionString;
            return con;
        }

        public Table<user> users { get { return GetTable<user>(); } }
        public Table<addpkg> addpkgs { get { return GetTable<addpkg>(); } }
        public Table<addtrippackage> addtrippackages { get { return GetTable<addtrippackage>(); } }
        public Table<hajjform> hajjforms { get { return GetTable<hajjform>(); } }
        public Table<flight> flights { get { return GetTable<flight>(); } }
        public Table<feedback> feedbacks { get { return GetTable<feedback>(); } }
        public Table<Table> Tables { get { return GetTable<Table>(); } }
    }

    /// <summary>
    /// Without a Name, each table is named after its class, so user maps to a table called user.
    /// </summary>
    [Table] public class user { [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int Id; [Column] public string username, email, password, pimage; }
    [Table] public class addpkg { [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int Id; [Column] public string title, description, price, type, image, pkg; }
    [Table] public class addtrippackage
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int Id;
        [Column] public string title, description, price, triptype, imagep, distance, services;
        [Column] public int attraction, days, nights;
    }
    [Table] public class hajjform { [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int Id; [Column] public string name, email, phone; }
    [Table] public class flight { [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int Id; [Column] public string name, email, destination; }
    [Table] public class feedback { [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int Id; [Column] public string name, email, message; }
    [Table(Name = "Table")] public class Table { [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int Id; [Column] public string name, email, trip; }
}
