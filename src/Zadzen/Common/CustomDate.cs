using System;

namespace Zadzen.Common
{
    // Game time in Unix seconds: the local clock plus the shift that the server's time sync sets.
    public static class CustomDate
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static int timeShift;

        public static int Now
        {
            get { return (int)(DateTime.UtcNow - Epoch).TotalSeconds + timeShift; }
        }

        public static DateTime DateTimeFromSeconds(long seconds)
        {
            return Epoch.AddSeconds(seconds);
        }
    }
}
