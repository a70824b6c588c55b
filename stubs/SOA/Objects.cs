// Stand-in for the in-house SOA framework's object container (SOA.Objects): builds the objects
// that the `soa` section names. It is not the framework itself.
using System;
using SOA.Config;

namespace SOA.Objects
{
    public class ObjectContainer
    {
        public ObjectContainer(ConfigHandler config) { throw new NotImplementedException(); }

        public static object GetObject(string id) { throw new NotImplementedException(); }

        public static T GetObject<T>(string id) { return (T)GetObject(id); }
    }
}
