// Stand-in for the in-house SOA framework's service host (SOA.Service, SOA.Registry,
// SOA.Schedule, SOA): registry, schedule, protocols and app services, which start what the `soa`
// section names and nothing else. It is not the framework itself.
using System;
using System.Collections.Generic;
using SOA.Config;

namespace SOA
{
    public interface IAppService
    {
        void Start();
    }
}

namespace SOA.Service
{
    public abstract class Protocol
    {
        public abstract void Start();
    }

    public class ServiceFactory
    {
    }

    public static class ServiceRepository
    {
        public static Dictionary<string, Protocol> protocols = new Dictionary<string, Protocol>();

        public static void LoadServices(string baseDirectory) { throw new NotImplementedException(); }
    }
}

namespace SOA.Registry
{
    public static class ServiceRegistry
    {
        public static void Initialize(ConfigHandler config) { throw new NotImplementedException(); }
        public static void Start() { throw new NotImplementedException(); }
    }
}

namespace SOA.Schedule
{
    public static class ScheduleService
    {
        public static void Initialize(ConfigHandler config) { throw new NotImplementedException(); }
        public static void Start() { throw new NotImplementedException(); }
    }
}
