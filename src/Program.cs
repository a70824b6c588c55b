/*
 * Hosts the SOA platform as a console process, runs one bulk slab supersede request, and reports
 * its outcome through the process exit code. Main reads the "soa" configuration section and loads
 * services from the application's base directory. It then optionally builds the object container
 * and schedule, and starts the service registry, each protocol in ServiceRepository and each
 * configured app service. Only after that does it call SlabCoilControler.reqBulkSlabSupersede with
 * an optional key from the command line, so the platform is running before the request is made.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Timers;
using SOA.Config;
using SOA.Objects;
using SOA.Persistent;
using SOA.Registry;
using SOA.Schedule;
using SOA.Service;
using log4net;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using SOA;

[assembly: log4net.Config.XmlConfigurator(Watch = false)]

namespace SlabHandle
{
    internal class Program
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The interval is 15000 milliseconds (15 seconds), and TimeOut logs this value.
        /// </summary>
        private static System.Timers.Timer Tm = new System.Timers.Timer(15000);

        private static ServiceFactory serviceFactory = new ServiceFactory();
        /// <summary>
        /// Holds the configured objects that resolve to IAppService; objects of any other type are
        /// skipped.
        /// </summary>
        private static List<IAppService> appServiceContainer = new List<IAppService>();

        private static SOA.Config.ConfigHandler config;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool ShowWindow(IntPtr hWnd, UInt32 nCmdShow);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);


        private static void Main(string[] args)
        {
            logger.InfoFormat("验证授权...");

            DateTime starttime = DateTime.Now;



            // soa平台初始化
            logger.InfoFormat("SOA ServiceHost initializing");


            // Every later step reads this config. A missing "soa" section leaves it null, and the
            // first property access below then throws.
            config = (ConfigHandler)ConfigurationManager.GetSection("soa");

            string basedirectory = AppDomain.CurrentDomain.BaseDirectory;

            ServiceRepository.LoadServices(basedirectory);

            // The objects, schedule and app service blocks are each optional.
            // ElementInformation.IsPresent tells whether the element was actually written in the
            // config file rather than defaulted.
            if (config.Objects.ElementInformation.IsPresent)
            {
                ObjectContainer objectContainer = new ObjectContainer(config);

                // The "db" context is fetched and disposed at once, so its construction runs
                // during startup and nothing is kept from it.
                using (ObjectContainer.GetObject<IDbContext>("db"))
                {
                }

            }



            ServiceRegistry.Initialize(config);
            ServiceRegistry.Start();

            if (config.Schedule.ElementInformation.IsPresent)
            {
                ScheduleService.Initialize(config);
                ScheduleService.Start();
            }


            foreach (Protocol protocol in ServiceRepository.protocols.Values)
            {
                protocol.Start();
            }
            if (config.AppServiceConfigCollection.ElementInformation.IsPresent)
            {

                foreach (AppServiceConfigElement appServiceConfigElement in config.AppServiceConfigCollection)
                {
                    // The as-cast gives null for an object that does not implement IAppService,
                    // and the null check then drops it without logging.
                    IAppService appService = ObjectContainer.GetObject(appServiceConfigElement.ObjectReference) as IAppService;
                    if (appService != null)
                    {
                        appServiceContainer.Add(appService);
                    }
                }
            }

            // Services start in configuration order, and each start is logged after it returns. An
            // exception from Start propagates out of Main before the exit-code logic runs.
            foreach (IAppService service in appServiceContainer)
            {
                service.Start();
                logger.InfoFormat("Startup up service '{0}'", service.ToString());
            }

            // The handler is registered only after startup, so exceptions thrown during the steps
            // above are not logged by it.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(UnhandledException);

            logger.InfoFormat("SOA ServiceHost startuped");

            string PKS = string.Empty;
            if (args.Count() > 0)
            {
                // Only the first argument is used and it is wrapped in single quotes, so abc
                // becomes 'abc'. With no argument, PKS stays empty.
                PKS = "'" + args[0] + "'";
            }

            // The exit code is 0 when the request returns any code other than "1", 1 when it
            // returns "1", and 2 when it throws.
            Environment.ExitCode = 0;


            try
            {


                if (SlabCoilControler.reqBulkSlabSupersede(PKS).code == "1")
                {
                    Environment.ExitCode = 1;
                }
            }
            catch (Exception ww)
            {
                Environment.ExitCode = 2;
            }
        }

        public static void TimeOut(Object source, ElapsedEventArgs e)
        {
            try
            {
                String code = String.Empty;
                // Tm.Interval is logged in milliseconds.
                logger.Info("Timer周期：" + Tm.Interval.ToString());
                logger.Info("当前时间：" + DateTime.Now.ToString());
            }
            catch (Exception ex)
            {
                logger.Error("******错误信息：" + ex.ToString());
            }


        }

        private static void UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Only logs the exception object; the handler does not stop the runtime from
            // terminating.
            logger.ErrorFormat("SOA ServiceHost unhandle exception: {0}", e.ExceptionObject);

        }



    }
}
