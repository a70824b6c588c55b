// Stand-in for the in-house SOA framework's configuration (SOA.Config): the `soa` section of
// App.config with its objects, schedule and app services. It is not the framework itself.
using System;
using System.Configuration;

namespace SOA.Config
{
    public class ConfigHandler : ConfigurationSection
    {
        [ConfigurationProperty("objects")]
        public ObjectConfigCollection Objects => (ObjectConfigCollection)this["objects"];

        [ConfigurationProperty("schedule")]
        public ScheduleConfigCollection Schedule => (ScheduleConfigCollection)this["schedule"];

        [ConfigurationProperty("appServices")]
        public AppServiceConfigCollection AppServiceConfigCollection => (AppServiceConfigCollection)this["appServices"];
    }

    public class ObjectConfigElement : ConfigurationElement
    {
        [ConfigurationProperty("id", IsRequired = true, IsKey = true)]
        public string Id => (string)this["id"];

        [ConfigurationProperty("type", IsRequired = true)]
        public string Type => (string)this["type"];

        [ConfigurationProperty("connectionString")]
        public string ConnectionString => (string)this["connectionString"];
    }

    [ConfigurationCollection(typeof(ObjectConfigElement), AddItemName = "object")]
    public class ObjectConfigCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement() => new ObjectConfigElement();
        protected override object GetElementKey(ConfigurationElement element) => ((ObjectConfigElement)element).Id;
    }

    public class ScheduleConfigElement : ConfigurationElement
    {
        [ConfigurationProperty("name", IsRequired = true, IsKey = true)]
        public string Name => (string)this["name"];

        [ConfigurationProperty("objectRef", IsRequired = true)]
        public string ObjectReference => (string)this["objectRef"];

        [ConfigurationProperty("interval", DefaultValue = 60000)]
        public int Interval => (int)this["interval"];
    }

    [ConfigurationCollection(typeof(ScheduleConfigElement), AddItemName = "job")]
    public class ScheduleConfigCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement() => new ScheduleConfigElement();
        protected override object GetElementKey(ConfigurationElement element) => ((ScheduleConfigElement)element).Name;
    }

    public class AppServiceConfigElement : ConfigurationElement
    {
        [ConfigurationProperty("objectRef", IsRequired = true, IsKey = true)]
        public string ObjectReference => (string)this["objectRef"];
    }

    [ConfigurationCollection(typeof(AppServiceConfigElement), AddItemName = "service")]
    public class AppServiceConfigCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement() => new AppServiceConfigElement();
        protected override object GetElementKey(ConfigurationElement element) => ((AppServiceConfigElement)element).ObjectReference;
    }
}
