// Stand-in for the in-house SOA framework's object container (SOA.Objects): builds the objects
// that the `soa` section names. It is not the framework itself.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using SOA.Config;
using SOA.Persistent;

namespace SOA.Objects
{
    /// <summary>
    /// Holds the objects of the `soa` section's &lt;objects&gt; (id, type, connectionString).
    /// A type that implements IDbContext is built anew on each GetObject call, with the
    /// connection string as its constructor argument (callers dispose it); any other type is
    /// built once by reflection and shared. The SQLite stand-in database has the type
    /// "SOA.Persistent.SqliteDbContext".
    /// </summary>
    public class ObjectContainer
    {
        private sealed class Definition
        {
            public string Id;
            public string TypeName;
            public string ConnectionString;
        }

        private static readonly object Sync = new object();
        private static Dictionary<string, Definition> _definitions = new Dictionary<string, Definition>(StringComparer.Ordinal);
        private static readonly Dictionary<string, object> Singletons = new Dictionary<string, object>(StringComparer.Ordinal);

        public ObjectContainer(ConfigHandler config)
        {
            if (config == null) throw new ArgumentNullException(nameof(config));
            var definitions = new Dictionary<string, Definition>(StringComparer.Ordinal);
            foreach (ObjectConfigElement element in config.Objects)
            {
                definitions[element.Id] = new Definition
                {
                    Id = element.Id,
                    TypeName = element.Type,
                    ConnectionString = element.ConnectionString,
                };
            }
            lock (Sync)
            {
                _definitions = definitions;
                Singletons.Clear();
            }
        }

        public static object GetObject(string id)
        {
            Definition definition;
            lock (Sync)
            {
                if (id == null || !_definitions.TryGetValue(id, out definition))
                    throw new KeyNotFoundException("SOA ObjectContainer: no object with id '" + id
                        + "' is configured (the soa section's <objects> names: " + string.Join(", ", _definitions.Keys) + ").");
            }

            Type type = ResolveType(definition.TypeName);
            if (type == null)
                throw new TypeLoadException("SOA ObjectContainer: type '" + definition.TypeName + "' of object '" + id + "' cannot be found.");

            if (typeof(IDbContext).IsAssignableFrom(type)) return Create(type, definition);

            lock (Sync)
            {
                if (!Singletons.TryGetValue(id, out object instance))
                {
                    instance = Create(type, definition);
                    Singletons[id] = instance;
                }
                return instance;
            }
        }

        public static T GetObject<T>(string id) { return (T)GetObject(id); }

        private static object Create(Type type, Definition definition)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            try
            {
                if (!string.IsNullOrEmpty(definition.ConnectionString)
                    && type.GetConstructor(flags, null, new[] { typeof(string) }, null) != null)
                    return Activator.CreateInstance(type, flags, null, new object[] { definition.ConnectionString }, null);
                return Activator.CreateInstance(type, nonPublic: true);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        private static Type ResolveType(string typeName)
        {
            if (string.IsNullOrWhiteSpace(typeName)) return null;
            typeName = typeName.Trim();
            Type type = Type.GetType(typeName, false, true);
            if (type != null) return type;
            string bare = typeName.Split(',')[0].Trim();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(bare, false, true);
                if (type != null) return type;
            }
            return null;
        }
    }
}
