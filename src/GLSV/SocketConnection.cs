using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace GLSV
{
    /// <summary>
    /// A UDP socket that receives the numbers a tracker sends as text.
    /// </summary>
    public class SocketConnection
    {
        private Socket _socket;
        private volatile bool _closed = false;

        /// <summary>
        /// Binds a UDP socket to localIp:port.
        /// </summary>
        public SocketConnection(string localIp, int port)
        {
            _socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            _socket.Bind(new IPEndPoint(IPAddress.Parse(localIp), port));
        }

        /// <summary>
        /// Waits for one datagram from fromIp (any of its ports) and returns its numbers, written
        /// as text separated by spaces or ';' in the invariant culture. Returns an empty list once
        /// the connection is closed.
        /// </summary>
        public List<float> Receive(string fromIp, int port)
        {
            IPAddress from = IPAddress.Parse(fromIp);
            byte[] buffer = new byte[65536];
            List<float> numbers = new List<float>();
            while (!_closed)
            {
                EndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                int length;
                try
                {
                    length = _socket.ReceiveFrom(buffer, ref sender);
                }
                catch (SocketException)
                {
                    break;
                }
                catch (ObjectDisposedException)
                {
                    break;
                }
                if (!((IPEndPoint)sender).Address.Equals(from))
                    continue;

                string text = Encoding.UTF8.GetString(buffer, 0, length);
                foreach (string word in text.Split(new char[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    float value;
                    if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                        numbers.Add(value);
                }
                break;
            }
            return numbers;
        }

        /// <summary>
        /// Closes the socket; a waiting Receive returns an empty list.
        /// </summary>
        public void Close()
        {
            _closed = true;
            _socket.Close();
        }
    }
}
