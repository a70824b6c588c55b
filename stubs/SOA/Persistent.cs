// Stand-in for the in-house SOA framework's persistence layer (SOA.Persistent): the members that
// SlabHandle calls, over SQLite. It is not the framework itself.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Globalization;

namespace SOA.Persistent
{
    /// <summary>Names the table an entity is stored in.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class TableAttribute : Attribute
    {
        public TableAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    /// <summary>Names the column a property is stored in.</summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class PersistentAttribute : Attribute
    {
        public PersistentAttribute(string column) { Column = column; }
        public string Column { get; }
    }

    /// <summary>A connection to the database; callers dispose it.</summary>
    public interface IDbContext : IDisposable
    {
        IList<T> Query<T>(string sql) where T : new();
        DataTable Query(string sql);
        int Execute(string sql);
        int Insert<T>(IList<T> entities);
        int Insert<T>(T entity);
        void BeginTransaction();
        void Commit();
        void Rollback();
    }

    public static class ExtentDataTable
    {
        /// <summary>The value as a whole number: null, blank or text that is no number gives 0, "07" gives 7, 7.9 gives 7.</summary>
        public static int ToInt(this object value)
        {
            decimal number;
            return value != null && decimal.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Number, CultureInfo.InvariantCulture, out number)
                ? (int)decimal.Truncate(number) : 0;
        }
    }
}
