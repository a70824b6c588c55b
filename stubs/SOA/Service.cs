// Stand-in for the in-house SOA framework's service host (SOA.Service, SOA.Registry,
// SOA.Schedule, SOA): registry, schedule, protocols and app services, which start what the `soa`
// section names and nothing else. It is not the framework itself.
using System;
using System.Collections.Generic;
using System.Threading;
using SOA.Config;
using SOA.Objects;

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

    /// <summary>
    /// The framework loads service assemblies from the program's directory; the stand-in has
    /// none, so there is nothing to load and <see cref="protocols"/> stays empty.
    /// </summary>
    public static class ServiceRepository
    {
        public static Dictionary<string, Protocol> protocols = new Dictionary<string, Protocol>();

        public static void LoadServices(string baseDirectory)
        {
        }
    }
}

namespace SOA.Registry
{
    /// <summary>The `soa` section names no services to register, so there is nothing to start.</summary>
    public static class ServiceRegistry
    {
        public static void Initialize(ConfigHandler config)
        {
        }

        public static void Start()
        {
        }
    }
}

namespace SOA.Schedule
{
    /// <summary>
    /// Runs the `soa` section's &lt;schedule&gt; jobs: for each job a timer that every
    /// `interval` milliseconds starts the IAppService object named by its objectRef.
    /// </summary>
    public static class ScheduleService
    {
        private sealed class Job
        {
            public string Name;
            public string ObjectReference;
            public int Interval;
        }

        private static readonly object Sync = new object();
        private static readonly List<Job> Jobs = new List<Job>();
        private static readonly List<Timer> Timers = new List<Timer>();

        public static void Initialize(ConfigHandler config)
        {
            lock (Sync)
            {
                Jobs.Clear();
                if (config == null) return;
                foreach (ScheduleConfigElement element in config.Schedule)
                {
                    Jobs.Add(new Job { Name = element.Name, ObjectReference = element.ObjectReference, Interval = element.Interval });
                }
            }
        }

        public static void Start()
        {
            lock (Sync)
            {
                foreach (Timer old in Timers) old.Dispose();
                Timers.Clear();
                foreach (Job job in Jobs)
                {
                    int interval = Math.Max(1, job.Interval);
                    Timers.Add(new Timer(Run, job, interval, interval));
                }
            }
        }

        private static void Run(object state)
        {
            var job = (Job)state;
            try
            {
                var service = ObjectContainer.GetObject(job.ObjectReference) as IAppService;
                if (service == null)
                {
                    Console.Error.WriteLine("SOA schedule: job '" + job.Name + "': object '" + job.ObjectReference + "' is not an IAppService.");
                    return;
                }
                service.Start();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("SOA schedule: job '" + job.Name + "' failed: " + ex);
            }
        }
    }
}
