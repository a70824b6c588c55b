// Stand-in for the in-house SOA framework's persistence layer (SOA.Persistent): an IDbContext
// over SQLite (Microsoft.Data.Sqlite) that runs the services' Oracle SQL through OracleDialect.
// It is not the framework itself.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SOA.Persistent
{
    /// <summary>
    /// One open SQLite connection. The connection string names the database file
    /// ("Data Source=slabhandle.db"); a relative path is taken from the program's directory.
    /// A file that does not exist yet is created from schema.sql beside the program.
    /// Like Oracle, empty text is NULL: Insert stores "" as NULL and reads give NULL for "".
    /// </summary>
    internal sealed class SqliteDbContext : IDbContext
    {
        private static readonly object CreateLock = new object();
        private static readonly ConcurrentDictionary<Type, Dictionary<string, PropertyInfo>> ColumnMaps =
            new ConcurrentDictionary<Type, Dictionary<string, PropertyInfo>>();

        private readonly SqliteConnection _connection;
        private readonly Dictionary<string, HashSet<string>> _tableColumns =
            new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
        private SqliteTransaction _transaction;
        private bool _disposed;

        public SqliteDbContext(string connectionString)
        {
            var builder = new SqliteConnectionStringBuilder(connectionString ?? "");
            string dataSource = builder.DataSource;
            bool inMemory = builder.Mode == SqliteOpenMode.Memory || string.IsNullOrEmpty(dataSource)
                            || dataSource == ":memory:" || dataSource.StartsWith("file:", StringComparison.OrdinalIgnoreCase);
            if (!inMemory)
            {
                if (!Path.IsPathRooted(dataSource))
                    dataSource = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dataSource));
                builder.DataSource = dataSource;
                EnsureDatabase(dataSource);
            }

            _connection = new SqliteConnection(builder.ToString());
            _connection.Open();
            using (var cmd = _connection.CreateCommand())
            {
                // Many load tasks open a context at once: wait for a lock instead of failing.
                int busyMs = Math.Max(1, builder.DefaultTimeout) * 1000;
                cmd.CommandText = "PRAGMA busy_timeout = " + busyMs.ToString(CultureInfo.InvariantCulture) + ";"
                                  + "PRAGMA case_sensitive_like = ON;"; // Oracle's LIKE is case-sensitive
                cmd.ExecuteNonQuery();
            }
            OracleDialect.Register(_connection);
        }

        /// <summary>Creates the database file from schema.sql when it does not exist yet.</summary>
        private static void EnsureDatabase(string path)
        {
            if (File.Exists(path)) return;
            lock (CreateLock)
            {
                if (File.Exists(path)) return;
                string schemaPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql");
                if (!File.Exists(schemaPath))
                    throw new FileNotFoundException(
                        "SOA stand-in: the database file '" + path + "' does not exist and there is no schema.sql beside the program ('"
                        + schemaPath + "') to create it from.", schemaPath);
                string dir = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);

                // Built under a temporary name and moved into place, so nobody sees half a schema.
                string temp = path + ".creating-" + Guid.NewGuid().ToString("N");
                try
                {
                    var b = new SqliteConnectionStringBuilder { DataSource = temp, Pooling = false };
                    using (var conn = new SqliteConnection(b.ToString()))
                    {
                        conn.Open();
                        using (var tx = conn.BeginTransaction())
                        using (var cmd = conn.CreateCommand())
                        {
                            cmd.Transaction = tx;
                            cmd.CommandText = File.ReadAllText(schemaPath);
                            cmd.ExecuteNonQuery();
                            tx.Commit();
                        }
                    }
                    try
                    {
                        File.Move(temp, path);
                    }
                    catch (IOException) when (File.Exists(path))
                    {
                        // Another program created it meanwhile: use that one.
                    }
                }
                finally
                {
                    if (File.Exists(temp)) File.Delete(temp);
                }
            }
        }

        // ------------------------------------------------------------------ IDbContext

        public IList<T> Query<T>(string sql) where T : new()
        {
            var result = new List<T>();
            var map = ColumnMap(typeof(T));
            using (var cmd = NewCommand(OracleDialect.Translate(sql)))
            using (var reader = cmd.ExecuteReader())
            {
                // Each column onto the property its [Persistent] names. Where two columns share a
                // name (as in "SELECT t.*, 'C1' PLT"), the one the SQL names explicitly (an alias
                // of another column, or an expression) wins over the one "*" brings; otherwise the
                // first wins, as a lookup by column name would give.
                var ordinals = new Dictionary<string, List<int>>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    string name = reader.GetName(i);
                    if (!ordinals.TryGetValue(name, out var list)) ordinals[name] = list = new List<int>();
                    list.Add(i);
                }
                HashSet<int> explicitColumns = ordinals.Values.Any(l => l.Count > 1) ? ExplicitColumns(reader) : null;
                var setters = new List<(int Ordinal, PropertyInfo Property)>();
                foreach (var pair in ordinals)
                {
                    if (!map.TryGetValue(pair.Key, out PropertyInfo p) || p.GetSetMethod(true) == null) continue;
                    int chosen = pair.Value[0];
                    if (pair.Value.Count > 1 && explicitColumns != null)
                        foreach (int i in pair.Value)
                            if (explicitColumns.Contains(i)) { chosen = i; break; }
                    setters.Add((chosen, p));
                }
                while (reader.Read())
                {
                    var item = new T();
                    object boxed = item; // so that a struct T is set in place
                    foreach (var (ordinal, property) in setters)
                    {
                        object value = reader.IsDBNull(ordinal) ? null : reader.GetValue(ordinal);
                        property.SetValue(boxed, ValueConverter.ConvertTo(value, property.PropertyType));
                    }
                    result.Add((T)boxed);
                }
            }
            return result;
        }

        /// <summary>
        /// Result columns that are not a table column under its own name: expressions, literals
        /// and aliases of another column.
        /// </summary>
        private static HashSet<int> ExplicitColumns(SqliteDataReader reader)
        {
            var result = new HashSet<int>();
            try
            {
                DataTable schema = reader.GetSchemaTable();
                for (int i = 0; i < schema.Rows.Count; i++)
                {
                    string name = schema.Rows[i]["ColumnName"] as string;
                    string baseName = schema.Rows[i]["BaseColumnName"] as string;
                    if (string.IsNullOrEmpty(baseName) || !string.Equals(baseName, name, StringComparison.OrdinalIgnoreCase))
                        result.Add(i);
                }
            }
            catch (Exception)
            {
                // Without column metadata the first column of a name wins.
            }
            return result;
        }

        public DataTable Query(string sql)
        {
            var table = new DataTable();
            table.Locale = CultureInfo.InvariantCulture;
            using (var cmd = NewCommand(OracleDialect.Translate(sql)))
            using (var reader = cmd.ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    // Oracle gives upper-case names; a repeated name gets a number, as Fill does.
                    string name = reader.GetName(i).ToUpperInvariant();
                    string unique = name;
                    for (int n = 1; table.Columns.Contains(unique); n++) unique = name + n.ToString(CultureInfo.InvariantCulture);
                    table.Columns.Add(unique, typeof(object));
                }
                var values = new object[reader.FieldCount];
                table.BeginLoadData();
                while (reader.Read())
                {
                    for (int i = 0; i < values.Length; i++)
                        values[i] = ValueConverter.ToDataTableValue(reader.IsDBNull(i) ? null : reader.GetValue(i));
                    table.Rows.Add(values);
                }
                table.EndLoadData();
            }
            return table;
        }

        public int Execute(string sql)
        {
            using (var cmd = NewCommand(OracleDialect.Translate(sql)))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        public int Insert<T>(IList<T> entities)
        {
            if (entities == null) return 0;
            return InsertAll(entities.Cast<object>());
        }

        public int Insert<T>(T entity)
        {
            if (entity == null) return 0;
            // Insert(list) with a List<X> binds here (T = List<X>): insert its elements.
            if (entity is IEnumerable sequence && !(entity is string))
                return InsertAll(sequence.Cast<object>());
            return InsertAll(new object[] { entity });
        }

        public void BeginTransaction()
        {
            ThrowIfDisposed();
            if (_transaction == null) _transaction = _connection.BeginTransaction();
        }

        public void Commit()
        {
            if (_transaction == null) return;
            try { _transaction.Commit(); }
            finally { _transaction.Dispose(); _transaction = null; }
        }

        public void Rollback()
        {
            if (_transaction == null) return;
            try { _transaction.Rollback(); }
            finally { _transaction.Dispose(); _transaction = null; }
        }

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            try { Rollback(); }
            finally { _connection.Dispose(); }
        }

        // ------------------------------------------------------------------ helpers

        private SqliteCommand NewCommand(string sql)
        {
            ThrowIfDisposed();
            var cmd = _connection.CreateCommand();
            cmd.CommandText = sql;
            cmd.Transaction = _transaction;
            return cmd;
        }

        private void ThrowIfDisposed()
        {
            if (_disposed) throw new ObjectDisposedException(nameof(SqliteDbContext));
        }

        private int InsertAll(IEnumerable<object> items)
        {
            var list = items.Where(x => x != null).ToList();
            if (list.Count == 0) return 0;

            // Without a transaction of the caller's, the rows go in together or not at all.
            bool own = _transaction == null;
            if (own) BeginTransaction();
            var commands = new Dictionary<Type, (SqliteCommand Command, List<PropertyInfo> Properties)>();
            try
            {
                int inserted = 0;
                foreach (object item in list)
                {
                    Type type = item.GetType();
                    if (!commands.TryGetValue(type, out var plan))
                    {
                        plan = BuildInsert(type);
                        commands[type] = plan;
                    }
                    for (int i = 0; i < plan.Properties.Count; i++)
                        plan.Command.Parameters[i].Value = ValueConverter.ToDbValue(plan.Properties[i].GetValue(item));
                    inserted += plan.Command.ExecuteNonQuery();
                }
                if (own) Commit();
                return inserted;
            }
            catch
            {
                if (own) Rollback();
                throw;
            }
            finally
            {
                foreach (var plan in commands.Values) plan.Command.Dispose();
            }
        }

        private (SqliteCommand, List<PropertyInfo>) BuildInsert(Type type)
        {
            var tableAttr = (TableAttribute)Attribute.GetCustomAttribute(type, typeof(TableAttribute), true);
            string table = tableAttr?.Name?.Trim();
            if (string.IsNullOrEmpty(table))
                throw new InvalidOperationException("SOA stand-in: " + type.FullName + " has no [Table] naming its table; it cannot be inserted.");
            int dot = table.LastIndexOf('.');
            if (dot >= 0) table = table.Substring(dot + 1); // TELMEREX.X -> X

            HashSet<string> existing = TableColumns(table);
            if (existing.Count == 0)
                throw new InvalidOperationException("SOA stand-in: no such table: " + table + " (for " + type.FullName + ").");

            var columns = new List<string>();
            var properties = new List<PropertyInfo>();
            foreach (var pair in ColumnMap(type))
            {
                // Only columns the table has; a property whose column is missing is left out.
                if (!existing.Contains(pair.Key) || pair.Value.GetGetMethod(true) == null) continue;
                columns.Add(pair.Key);
                properties.Add(pair.Value);
            }
            if (columns.Count == 0)
                throw new InvalidOperationException("SOA stand-in: table " + table + " has none of the columns that " + type.FullName + " names.");

            var sql = new StringBuilder();
            sql.Append("INSERT INTO \"").Append(table).Append("\" (");
            sql.Append(string.Join(", ", columns.Select(c => "\"" + c + "\"")));
            sql.Append(") VALUES (");
            sql.Append(string.Join(", ", columns.Select((c, i) => "@p" + i.ToString(CultureInfo.InvariantCulture))));
            sql.Append(')');

            var cmd = NewCommand(sql.ToString());
            for (int i = 0; i < columns.Count; i++)
                cmd.Parameters.Add(new SqliteParameter("@p" + i.ToString(CultureInfo.InvariantCulture), DBNull.Value));
            return (cmd, properties);
        }

        private HashSet<string> TableColumns(string table)
        {
            if (_tableColumns.TryGetValue(table, out var known)) return known;
            var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            using (var cmd = NewCommand("SELECT name FROM pragma_table_info(@t)"))
            {
                cmd.Parameters.AddWithValue("@t", table);
                using (var reader = cmd.ExecuteReader())
                    while (reader.Read()) names.Add(reader.GetString(0));
            }
            if (names.Count > 0) _tableColumns[table] = names;
            return names;
        }

        /// <summary>
        /// Column name (case-insensitive) to property, from the [Persistent] attributes of the
        /// type and its base classes; only properties of simple types (text, numbers, dates,
        /// bool and their nullables) take part.
        /// </summary>
        private static Dictionary<string, PropertyInfo> ColumnMap(Type type)
        {
            return ColumnMaps.GetOrAdd(type, t =>
            {
                var map = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);
                foreach (var p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (p.GetIndexParameters().Length > 0 || !ValueConverter.IsSimple(p.PropertyType)) continue;
                    var attr = (PersistentAttribute)Attribute.GetCustomAttribute(p, typeof(PersistentAttribute), true);
                    string column = attr?.Column?.Trim();
                    if (string.IsNullOrEmpty(column) || map.ContainsKey(column)) continue;
                    if (p.GetSetMethod(true) == null && p.GetGetMethod(true) == null) continue;
                    map[column] = p;
                }
                return map;
            });
        }
    }

    /// <summary>Conversions between SQLite values and entity properties, leniently like Oracle.</summary>
    internal static class ValueConverter
    {
        public static bool IsSimple(Type type)
        {
            Type u = Nullable.GetUnderlyingType(type) ?? type;
            return u.IsPrimitive || u.IsEnum || u == typeof(string) || u == typeof(decimal)
                   || u == typeof(DateTime) || u == typeof(Guid);
        }

        /// <summary>A property value as a parameter value: "" is NULL, numbers stay numbers.</summary>
        public static object ToDbValue(object value)
        {
            switch (value)
            {
                case null: return DBNull.Value;
                case string s: return s.Length == 0 ? (object)DBNull.Value : s;
                case decimal m: return OracleDialect.NumberResult(m);
                case double d: return d;
                case float f: return (double)f;
                case bool b: return b ? 1L : 0L;
                case char c: return c.ToString();
                case DateTime dt: return dt.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                case Guid g: return g.ToString();
                case Enum e: return Convert.ToInt64(e, CultureInfo.InvariantCulture);
                case byte[] bytes: return bytes;
            }
            if (value is IConvertible && value.GetType().IsPrimitive) return Convert.ToInt64(value, CultureInfo.InvariantCulture);
            return OracleDialect.ToText(value);
        }

        /// <summary>A value for Query's DataTable: numbers as decimal (as Oracle's NUMBER), "" as DBNull.</summary>
        public static object ToDataTableValue(object value)
        {
            switch (value)
            {
                case null: return DBNull.Value;
                case string s: return s.Length == 0 ? (object)DBNull.Value : s;
                case long l: return (decimal)l;
                case double d:
                    if (double.IsNaN(d) || double.IsInfinity(d)) return d;
                    try { return (decimal)d; } catch (OverflowException) { return d; }
                default: return value;
            }
        }

        /// <summary>Converts a column value to a property type; what cannot convert gives null/default.</summary>
        public static object ConvertTo(object value, Type target)
        {
            Type u = Nullable.GetUnderlyingType(target);
            bool nullable = u != null || !target.IsValueType;
            u = u ?? target;
            object fallback = nullable ? null : Activator.CreateInstance(u);

            if (OracleDialect.IsNull(value)) return fallback;
            if (u == typeof(object)) return value;
            if (u == typeof(string)) return OracleDialect.ToText(value);

            try
            {
                if (u == typeof(double) || u == typeof(float))
                {
                    double d;
                    if (value is double dv) d = dv;
                    else if (value is long lv) d = lv;
                    else if (OracleDialect.TryNumber(value, out decimal m)) d = (double)m;
                    else return fallback;
                    return u == typeof(float) ? (object)(float)d : d;
                }
                if (u == typeof(decimal))
                    return OracleDialect.TryNumber(value, out decimal m) ? (object)m : fallback;
                if (u == typeof(bool))
                {
                    if (OracleDialect.TryNumber(value, out decimal m)) return m != 0;
                    string t = OracleDialect.ToText(value).Trim().ToUpperInvariant();
                    if (t == "TRUE" || t == "Y" || t == "YES" || t == "T") return true;
                    if (t == "FALSE" || t == "N" || t == "NO" || t == "F") return false;
                    return fallback;
                }
                if (u == typeof(DateTime))
                {
                    if (value is long || value is double) return OracleDialect.FromDayNumber(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                    return OracleDialect.TryParseDateText(OracleDialect.ToText(value), out DateTime dt) ? (object)dt : fallback;
                }
                if (u.IsEnum)
                {
                    if (OracleDialect.TryNumber(value, out decimal m)) return Enum.ToObject(u, (long)decimal.Truncate(m));
                    return Enum.TryParse(u, OracleDialect.ToText(value), true, out object e) ? e : fallback;
                }
                if (u == typeof(char))
                {
                    string t = OracleDialect.ToText(value);
                    return t.Length > 0 ? (object)t[0] : fallback;
                }
                if (u == typeof(Guid))
                    return Guid.TryParse(OracleDialect.ToText(value), out Guid g) ? (object)g : fallback;
                if (u.IsPrimitive)
                {
                    // Integer types: numeric text too; fractions are truncated.
                    if (!OracleDialect.TryNumber(value, out decimal m)) return fallback;
                    return Convert.ChangeType(decimal.Truncate(m), u, CultureInfo.InvariantCulture);
                }
                return Convert.ChangeType(value, u, CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (ex is OverflowException || ex is InvalidCastException || ex is FormatException || ex is ArgumentException)
            {
                return fallback;
            }
        }
    }
}
