// A stand-in for the VRPN client library and its tracker server (written for this project, not
// the real library): the server's reports arrive as UDP datagrams on host:3883, one report a
// line, "Device sensor qx qy qz qw" (invariant culture).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace VRPNClassLib
{
    /// <summary>
    /// A connection to "Device@host": receives that device's reports for the trackers added.
    /// </summary>
    public class VRPNController
    {
        private const int PORT = 3883;

        // One socket per host, shared by the controllers of one process (as by the windows opened in turn).
        private static Dictionary<string, Socket> _sockets = new Dictionary<string, Socket>();

        private string _device;
        private Socket _socket;
        private List<InertiaCube2_Tracker> _trackers = new List<InertiaCube2_Tracker>();

        /// <summary>
        /// Listens for the reports of "Device@host" on UDP host:3883.
        /// </summary>
        public VRPNController(string deviceAtHost)
        {
            string[] parts = deviceAtHost.Split('@');
            _device = parts[0];
            lock (_sockets)
            {
                if (!_sockets.TryGetValue(parts[1], out _socket))
                {
                    IPAddress host = Array.Find(Dns.GetHostAddresses(parts[1]), a => a.AddressFamily == AddressFamily.InterNetwork);
                    _socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                    _socket.Bind(new IPEndPoint(host, PORT));
                    _sockets[parts[1]] = _socket;
                }
            }
        }

        /// <summary>
        /// Adds a tracker that takes the reports of its sensor.
        /// </summary>
        public void addDevice(InertiaCube2_Tracker tracker)
        {
            _trackers.Add(tracker);
        }

        /// <summary>
        /// Takes the reports waiting, without blocking, and hands each to its tracker.
        /// </summary>
        public void mainloop()
        {
            byte[] buffer = new byte[65536];
            while (_socket.Available > 0)
            {
                int length = _socket.Receive(buffer);
                string text = Encoding.UTF8.GetString(buffer, 0, length);
                foreach (string line in text.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length < 6 || words[0] != _device)
                        continue;
                    int sensor = int.Parse(words[1], CultureInfo.InvariantCulture);
                    double[] q = new double[4];
                    for (int i = 0; i < 4; i++)
                        q[i] = double.Parse(words[2 + i], CultureInfo.InvariantCulture);
                    foreach (InertiaCube2_Tracker tracker in _trackers)
                        if (tracker.Sensor == sensor)
                            tracker.Quaternion = q;
                }
            }
        }
    }

    /// <summary>
    /// An InertiaCube2 orientation tracker: the last quaternion reported for its sensor.
    /// </summary>
    public class InertiaCube2_Tracker
    {
        internal int Sensor;
        internal double[] Quaternion = { 0, 0, 0, 1 };

        public InertiaCube2_Tracker(int sensor)
        {
            Sensor = sensor;
        }

        /// <summary>
        /// The last orientation reported, (x, y, z, w); identity before any report.
        /// </summary>
        public double[] getQuaternion()
        {
            return (double[])Quaternion.Clone();
        }
    }
}
