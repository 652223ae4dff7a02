// Stand-in for the corruptor's two libraries, RTCV.NetCore and RTCV.CorruptCore, which no registry
// serves: only the members that this client calls, written from those calls, all in one process.
using System;
using System.Collections.Generic;

namespace RTCV.NetCore
{
    public class PartialSpec
    {
        internal readonly Dictionary<object, object> values = new Dictionary<object, object>();

        public PartialSpec(string name)
        {
        }

        public void Set(object key, object value)
        {
            values[key] = value;
        }
    }

    public class FullSpec
    {
        private readonly Dictionary<object, object> values;

        public FullSpec(PartialSpec partial)
        {
            values = new Dictionary<object, object>(partial.values);
        }

        // A key that was never set gives default(T).
        public T Get<T>(object key)
        {
            return values.TryGetValue(key, out object value) ? (T)value : default(T);
        }

        // With no other process to hold a copy, the two flags change nothing here.
        public void Update(object key, object value, bool propagate, bool synced)
        {
            values[key] = value;
        }
    }

    public class NetCoreMessage
    {
        public string Type;
    }

    public class NetCoreAdvancedMessage : NetCoreMessage
    {
        public object objectValue;
    }

    public static class LocalNetCoreRouter
    {
        private static readonly Dictionary<string, Func<NetCoreMessage, object>> endpoints = new Dictionary<string, Func<NetCoreMessage, object>>();

        public static void RegisterEndpoint(Func<NetCoreMessage, object> handler, string name)
        {
            endpoints[name] = handler;
        }

        // Delivery is always synchronous here, so the flag changes nothing. No handler gives null.
        public static object Route(string endpoint, string type, object value, bool synced)
        {
            return endpoints.TryGetValue(endpoint, out var handler) ? handler(new NetCoreAdvancedMessage { Type = type, objectValue = value }) : null;
        }
    }
}

namespace RTCV.CorruptCore
{
    using RTCV.NetCore;

    public enum VSPEC
    {
        NAME, SUPPORTS_RENDERING, SUPPORTS_CONFIG_MANAGEMENT, SUPPORTS_CONFIG_HANDOFF, SUPPORTS_KILLSWITCH,
        SUPPORTS_REALTIME, SUPPORTS_SAVESTATES, SUPPORTS_REFERENCES, SUPPORTS_MIXED_STOCKPILE, CONFIG_PATHS,
        SYSTEM, GAMENAME, SYSTEMPREFIX, OPENROMFILENAME, OVERRIDE_DEFAULTMAXINTENSITY, SYNCSETTINGS,
        MEMORYDOMAINS_BLACKLISTEDDOMAINS, MEMORYDOMAINS_INTERFACES, LOADSTATE_USES_CALLBACKS, EMUDIR
    }

    public static class AllSpec
    {
        public static FullSpec VanguardSpec;
    }

    public interface IMemoryDomain
    {
        string Name { get; }
        long Size { get; }
    }

    public class MemoryDomainProxy
    {
        private readonly IMemoryDomain domain;

        public MemoryDomainProxy(IMemoryDomain domain)
        {
            this.domain = domain;
        }

        public string Name => domain.Name;
        public long Size => domain.Size;
    }
}
