// A stand-in for the Wiimote library and the Wii remote itself (written for this project, not the
// real library): the device is the file named by the environment variable WIIMOTE_DEVICE, a FIFO
// or file of report lines, "ir x y x y x y x y" (the four dots' raw positions, -1 for a dot not
// found) and "accel x y z" (invariant culture).
using System;
using System.Globalization;
using System.IO;
using System.Threading;

namespace WiimoteLib
{
    /// <summary>
    /// The report types that SetReportType accepts.
    /// </summary>
    public enum InputReport
    {
        IRAccel
    }

    /// <summary>
    /// A point in the IR camera's raw pixels.
    /// </summary>
    public struct IRPoint
    {
        public int X;
        public int Y;
    }

    /// <summary>
    /// One IR dot: whether it is seen and where.
    /// </summary>
    public struct IRSensor
    {
        public bool Found;
        public IRPoint RawPosition;
    }

    /// <summary>
    /// The four IR dots.
    /// </summary>
    public class IRState
    {
        public IRSensor[] IRSensors = new IRSensor[4];
    }

    /// <summary>
    /// Accelerations along the three axes.
    /// </summary>
    public struct AccelValues
    {
        public float X;
        public float Y;
        public float Z;
    }

    /// <summary>
    /// The accelerometer.
    /// </summary>
    public class AccelState
    {
        public AccelValues Values;
    }

    /// <summary>
    /// The remote's state after a report.
    /// </summary>
    public class WiimoteState
    {
        public IRState IRState = new IRState();
        public AccelState AccelState = new AccelState();
    }

    /// <summary>
    /// What WiimoteChanged hands over.
    /// </summary>
    public class WiimoteChangedEventArgs : EventArgs
    {
        public WiimoteState WiimoteState;

        public WiimoteChangedEventArgs(WiimoteState state)
        {
            WiimoteState = state;
        }
    }

    /// <summary>
    /// A Wii remote: reads its reports on a background thread and raises WiimoteChanged for each.
    /// </summary>
    public class Wiimote
    {
        public event EventHandler<WiimoteChangedEventArgs> WiimoteChanged;

        private volatile bool _connected;

        /// <summary>
        /// Connects to the device named by WIIMOTE_DEVICE; throws when there is no such file.
        /// </summary>
        public void Connect()
        {
            string path = Environment.GetEnvironmentVariable("WIIMOTE_DEVICE");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                throw new IOException("no device at WIIMOTE_DEVICE ('" + path + "')");
            _connected = true;
            Thread reader = new Thread(() => ReadReports(path));
            reader.IsBackground = true;
            reader.Start();
        }

        /// <summary>
        /// Raises no more WiimoteChanged, and lets go of the device at its next report or its end.
        /// </summary>
        public void Disconnect()
        {
            lock (this)
                _connected = false;
        }

        public void SetReportType(InputReport type, bool continuous)
        {
        }

        public void SetLEDs(bool led1, bool led2, bool led3, bool led4)
        {
        }

        private void ReadReports(string path)
        {
            IRSensor[] ir = new IRSensor[4];
            AccelValues accel = new AccelValues();
            using (StreamReader reader = new StreamReader(path))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length == 9 && words[0] == "ir")
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            ir[i].RawPosition.X = int.Parse(words[1 + 2 * i], CultureInfo.InvariantCulture);
                            ir[i].RawPosition.Y = int.Parse(words[2 + 2 * i], CultureInfo.InvariantCulture);
                            ir[i].Found = ir[i].RawPosition.X != -1;
                        }
                    }
                    else if (words.Length == 4 && words[0] == "accel")
                    {
                        accel.X = float.Parse(words[1], CultureInfo.InvariantCulture);
                        accel.Y = float.Parse(words[2], CultureInfo.InvariantCulture);
                        accel.Z = float.Parse(words[3], CultureInfo.InvariantCulture);
                    }
                    else
                        continue;

                    // A report raised before anyone listens would be lost: wait for a listener.
                    while (WiimoteChanged == null && _connected)
                        Thread.Sleep(10);
                    WiimoteState state = new WiimoteState();
                    state.IRState.IRSensors = (IRSensor[])ir.Clone();
                    state.AccelState.Values = accel;
                    // Disconnect waits for a report being raised, and none is raised after it.
                    lock (this)
                    {
                        if (!_connected)
                            break;
                        WiimoteChanged(this, new WiimoteChangedEventArgs(state));
                    }
                }
            }
        }
    }
}
