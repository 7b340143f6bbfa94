using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using ActionLib.Display;

namespace ActionLib.Profiler
{
    /// <summary>
    /// Collects profile units and, once created, sends their values as text lines ("name: value")
    /// in a UDP datagram to a stats viewer on host:port every updateInterval frames.
    /// </summary>
    public static class ActionProfiler
    {
        private static readonly List<ProfileUnit> _units = new List<ProfileUnit>();
        private static UdpClient _client;
        private static IPEndPoint _viewer;
        private static int _frames;

        public static int updateInterval { get; set; } = 60;

        /// <summary>
        /// The machine the viewer runs on.
        /// </summary>
        public static string host { get; set; } = "localhost";

        public static bool isActive
        {
            get { return _client != null; }
        }

        /// <summary>
        /// Units can be made before the profiler is created; they report once it is.
        /// </summary>
        public static T createUnit<T>(string name) where T : ProfileUnit, new()
        {
            T unit = new T();
            unit.name = name;
            _units.Add(unit);
            return unit;
        }

        public static void createInstance(int port)
        {
            _viewer = new IPEndPoint(Dns.GetHostAddresses(host)[0], port);
            _client = new UdpClient(_viewer.AddressFamily);
            Stage.enterFrameEvent += update;
        }

        private static void update()
        {
            if (++_frames < updateInterval)
            {
                return;
            }
            _frames = 0;

            StringBuilder report = new StringBuilder();
            foreach (ProfileUnit unit in _units)
            {
                report.AppendFormat("{0}: {1}\n", unit.name, unit.takeValue());
            }
            byte[] data = Encoding.UTF8.GetBytes(report.ToString());
            _client.Send(data, data.Length, _viewer);
        }
    }
}
