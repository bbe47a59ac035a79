using System;

namespace QuadaTix.Framework
{
    /// <summary>
    /// The clock every timed part uses, in UTC. No time server is named, so it is the device's
    /// clock; Init raises ServerTimeReady once the time is set.
    /// </summary>
    public class ServerTime : Singleton<ServerTime>
    {
        public static event Action ServerTimeReady;

        public void Init()
        {
            if (ServerTimeReady != null)
                ServerTimeReady();
        }

        public static DateTime GetCurrentSyncedTime()
        {
            return DateTime.UtcNow;
        }
    }
}
