using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The forms share the settings and the adapter's line, so form tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GUI.Tests
{
    /// <summary>
    /// Starts the window as Program.Main does and drives it as a user would. The adapter's line
    /// comes from stubs/can-adapter/run, which sets CAN_PORT and CAN_BUS.
    /// </summary>
    internal static class Harness
    {
        public static string SampleDbc =>
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.dbc");

        public static string CanPort => Environment.GetEnvironmentVariable("CAN_PORT");

        public static string CanBus => Environment.GetEnvironmentVariable("CAN_BUS");

        /// <summary>
        /// Opens the window on the sample DBC, runs the test and closes the window. A missing DBC
        /// would show a modal box, so the path is set first.
        /// </summary>
        public static void WithForm(Action<CAN_SIMULATOR> test)
        {
            Properties.Settings.Default.DbcFilePath = SampleDbc;
            var form = new CAN_SIMULATOR();
            try
            {
                form.Show();
                test(form);
            }
            finally
            {
                if (!form.IsDisposed)
                    form.Close();
            }
        }

        public static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        public static DataGridView Grid(CAN_SIMULATOR form, string node)
        {
            TabPage page = Find<TabControl>(form, "tabControl1").TabPages
                .Cast<TabPage>()
                .Single(x => x.Text == node);

            return (DataGridView)page.Controls[0];
        }

        public static DataGridViewCell ValueCell(DataGridView grid, string signal)
        {
            return grid.Rows.Cast<DataGridViewRow>()
                .Single(x => (string)x.Cells["Signal"].Value == signal)
                .Cells["Value"];
        }

        /// <summary>
        /// The adapter's 15-byte frame: AA E8, the id least significant byte first, 8 data bytes, 55.
        /// </summary>
        public static byte[] Frame(uint id, params byte[] data)
        {
            byte[] frame = new byte[15];
            frame[0] = 0xAA;
            frame[1] = 0xE8;
            BitConverter.GetBytes(id).CopyTo(frame, 2);
            data.CopyTo(frame, 6);
            frame[14] = 0x55;
            return frame;
        }

        /// <summary>
        /// Types the adapter's port into ATE PORT and presses Connect.
        /// </summary>
        public static void Connect(CAN_SIMULATOR form)
        {
            Find<ComboBox>(form, "CMB_COMPORTS").Text = CanPort;
            Find<Button>(form, "COM_CONNECT").PerformClick();
            Assert.True(form.GetConnectionState());
        }

        /// <summary>
        /// Opens the CAN-bus side of the line, with anything left on it dropped.
        /// </summary>
        public static SerialPort OpenBus()
        {
            var bus = new SerialPort(CanBus, 115200) { ReadTimeout = 3000 };
            bus.Open();
            bus.DiscardInBuffer();
            return bus;
        }

        public static byte[] Read(SerialPort bus, int count)
        {
            byte[] data = new byte[count];
            for (int done = 0; done < count;)
            {
                done += bus.Read(data, done, count - done);
            }
            return data;
        }

        /// <summary>
        /// Mono on Linux never raises SerialPort.DataReceived, so this raises it as the framework
        /// does on Windows, once the bytes have reached the program's port.
        /// </summary>
        public static void RaiseDataReceived(CAN_SIMULATOR form, int bytesExpected)
        {
            var port = (SerialPort)typeof(CAN_SIMULATOR)
                .GetField("serialPort1", BindingFlags.Instance | BindingFlags.NonPublic)
                .GetValue(form);

            Pump(() => port.BytesToRead >= bytesExpected);

            var args = (SerialDataReceivedEventArgs)Activator.CreateInstance(
                typeof(SerialDataReceivedEventArgs),
                BindingFlags.Instance | BindingFlags.NonPublic,
                null,
                new object[] { SerialData.Chars },
                null);

            // The form attaches its handler twice, and the second call reads zero bytes. The
            // framework returns from such a read at once, but Mono waits for data up to the read
            // timeout and then throws, so the timeout is kept short and that throw is let pass.
            port.ReadTimeout = 50;
            try
            {
                typeof(SerialPort)
                    .GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
                    .Single(x => x.Name == "OnDataReceived" &&
                        x.GetParameters().Single().ParameterType == typeof(SerialDataReceivedEventArgs))
                    .Invoke(port, new object[] { args });
            }
            catch (TargetInvocationException e) when (e.InnerException is TimeoutException)
            {
            }
        }

        /// <summary>
        /// Runs the UI thread's messages and timers until done() holds or the time is up.
        /// </summary>
        public static bool Pump(Func<bool> done, int milliseconds = 3000)
        {
            var clock = Stopwatch.StartNew();
            while (!done())
            {
                if (clock.ElapsedMilliseconds > milliseconds)
                    return false;

                Application.DoEvents();
                Thread.Sleep(5);
            }
            return true;
        }
    }
}
