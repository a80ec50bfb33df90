/*
 * Drives the CAN_SIMULATOR window through Harness: each test opens it on the sample DBC, edits its
 * controls or calls its public methods, and checks the bytes that reach the bus end of the
 * adapter's serial line, the decoded signal values, the log text and the saved settings. Tests
 * that talk to the bus open it before pressing Connect, so stale bytes are dropped first.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static GUI.Tests.Harness;

namespace GUI.Tests
{
    public class FormTests
    {
        [Fact]
        public void Start_RestoresSettingsAndShowsOneTabPerNode()
        {
            // Set before WithForm builds the window, so this checks the value the window restores
            // when it starts.
            Properties.Settings.Default.LastCANSpeed = "500KBPS";

            WithForm(form =>
            {
                Assert.Equal("500KBPS", Find<ComboBox>(form, "CMB_CANSpeed").Text);
                Assert.Equal(new[] { "ATE_MASTER", "ECU" },
                    Find<TabControl>(form, "tabControl1").TabPages.Cast<TabPage>().Select(x => x.Text));

                DataGridView ecu = Grid(form, "ECU");
                // Rows are named Message.Signal and follow the DBC's signal order.
                Assert.Equal(new[] { "ECU_STATUS.Temperature", "ECU_STATUS.State", "ECU_STATUS.Voltage" },
                    ecu.Rows.Cast<DataGridViewRow>().Select(x => x.Cells["Signal"].Value));
                Assert.Equal("degC", ecu.Rows[0].Cells["Unit"].Value);
                // Only transmit signals with a value table get a drop-down.
                Assert.IsNotType<DataGridViewComboBoxCell>(ValueCell(ecu, "ECU_STATUS.State"));

                DataGridView ate = Grid(form, "ATE_MASTER");
                // ATE_COMMAND is sent by ATE_MASTER, so its PowerMode value table becomes the
                // drop-down's items.
                var mode = Assert.IsType<DataGridViewComboBoxCell>(ValueCell(ate, "ATE_COMMAND.PowerMode"));
                Assert.Equal(new[] { "OFF", "ON", "STANDBY" }, mode.Items.Cast<string>());
                Assert.IsNotType<DataGridViewComboBoxCell>(ValueCell(ate, "ATE_COMMAND.TargetSpeed"));
            });
        }

        [Fact]
        public void Connect_SendsAdapterConfigAndDisconnectClosesThePort()
        {
            WithForm(form =>
            {
                using (SerialPort bus = OpenBus())
                {
                    // These combos must be set before Connect, because the configuration packet is
                    // built from them when the port opens.
                    Find<ComboBox>(form, "CMB_CANSpeed").Text = "500KBPS";
                    Find<ComboBox>(form, "CMB_CANFrame").Text = "STANDARD";
                    Find<ComboBox>(form, "CMB_CANMode").Text = "LOOPBACK";

                    Connect(form);

                    byte[] config = new byte[20];
                    config[0] = 0xAA;
                    config[1] = 0x55;
                    config[2] = 0x12;
                    config[3] = 0x03;
                    config[4] = 0x01;
                    config[13] = 0x01;
                    config[19] = 0x17;
                    // Connect writes this 20-byte configuration packet, starting AA 55, to the bus
                    // before any frame.
                    Assert.Equal(config, Read(bus, 20));

                    Button button = Find<Button>(form, "COM_CONNECT");
                    Assert.Equal("Disconnect", button.Text);
                    Assert.Contains("[CFG TX] AA 55 12 03 01", Find<RichTextBox>(form, "RTB").Text);

                    button.PerformClick();
                    Assert.False(form.GetConnectionState());
                    Assert.Equal("Connect", button.Text);
                }
            });
        }

        [Fact]
        public void Transmit_EditedSignalsAreEncodedAndSent()
        {
            WithForm(form =>
            {
                using (SerialPort bus = OpenBus())
                {
                    Connect(form);
                    // Drains the configuration packet, so each later 15-byte read is exactly one
                    // transmitted frame.
                    Read(bus, 20);
                    Find<CheckBox>(form, "CB_ENABLE_LOG").Checked = true;
                    DataGridView grid = Grid(form, "ATE_MASTER");

                    // 1500 rpm at factor 0.5 is raw 3000 (0x0BB8) from bit 8.
                    ValueCell(grid, "ATE_COMMAND.TargetSpeed").Value = "1500";
                    Assert.Equal(Frame(0x100, 0x00, 0xB8, 0x0B), Read(bus, 15));

                    // The drop-down text STANDBY is raw 2 at bit 0.
                    ValueCell(grid, "ATE_COMMAND.PowerMode").Value = "STANDBY";
                    // TargetSpeed keeps its earlier raw 0x0BB8 in bytes 1 and 2, so the message
                    // carries every signal's last value and not only the edited one.
                    Assert.Equal(Frame(0x100, 0x02, 0xB8, 0x0B), Read(bus, 15));

                    // Text that is no number sends nothing.
                    ValueCell(grid, "ATE_COMMAND.TargetSpeed").Value = "fast";

                    // The log keeps its last 1000 lines, the empty one after the last break included.
                    RichTextBox log = Find<RichTextBox>(form, "RTB");
                    // 999 lines ending in a break give 1000 lines, with an empty one last; the TX
                    // line below pushes the count over, so the oldest line must be dropped.
                    log.Text = string.Concat(Enumerable.Range(0, 999).Select(x => "line " + x + "\n"));

                    // 100 rpm at factor 0.5 is raw 200, so byte 1 becomes 0xC8 and byte 2 becomes
                    // 0x00.
                    Assert.True(form.SetSignalValue("ATE_COMMAND.TargetSpeed", 100));
                    // -2.3 Nm at factor 0.1 is raw -23 (-22.99... before rounding), 0xFFE9 from
                    // the Motorola top bit 39 into bytes 4 and 5.
                    Assert.True(form.SetSignalValue("ATE_COMMAND.Torque", -2.3));
                    form.SendMessage("ATE_COMMAND");
                    // This read also proves that the "fast" edit sent nothing, since any frame
                    // from it would arrive here first.
                    Assert.Equal(Frame(0x100, 0x02, 0xC8, 0x00, 0x00, 0xFF, 0xE9), Read(bus, 15));

                    Assert.Equal(1000, log.Lines.Length);
                    Assert.Equal("line 1", log.Lines[0]);
                    Assert.Contains("[TX] 0x00000100 0x02 0xC8 0x00", log.Lines[998]);
                }
            });
        }

        [Fact]
        public void Receive_FramesAreCutDecodedShownAndLogged()
        {
            WithForm(form =>
            {
                using (SerialPort bus = OpenBus())
                {
                    Connect(form);
                    Find<CheckBox>(form, "CB_ENABLE_LOG").Checked = true;
                    RichTextBox log = Find<RichTextBox>(form, "RTB");

                    // Temperature raw 130 is 25 degC, State 2 is FAULT, and Voltage raw 1234
                    // (0x4D2) from bit 12 is 12.34 V.
                    byte[] status = Frame(0x18FF1234, 130, 0x22, 0x4D);
                    // An all-zero 20-byte packet with the AA 55 header, standing where a reply to
                    // the configuration would come.
                    byte[] echo = new byte[20];
                    echo[0] = 0xAA;
                    echo[1] = 0x55;
                    // An id the DBC lacks, whose low bytes are those of ATE_COMMAND.
                    byte[] unknown = Frame(0x01000100, 0xFF, 0xFF);

                    // One stray byte, the packet and a whole frame, then the first 7 bytes of the
                    // status frame; its other 8 bytes arrive in a second read, so the receiver
                    // must keep partial frames between reads.
                    byte[] first = new byte[] { 0x13 }.Concat(echo).Concat(unknown).Concat(status.Take(7)).ToArray();
                    bus.Write(first, 0, first.Length);
                    RaiseDataReceived(form, first.Length);
                    bus.Write(status, 7, 8);
                    RaiseDataReceived(form, 8);

                    Assert.True(Pump(() => form.GetSignalText("ECU_STATUS.State") == "FAULT"));
                    Assert.Equal(25, form.SignalLookup["ECU_STATUS.Temperature"].Value, 6);
                    Assert.Equal(12.34, form.SignalLookup["ECU_STATUS.Voltage"].Value, 6);
                    // The unknown frame left PowerMode at 0, so ids are matched on all their bits
                    // and not only the low bytes.
                    Assert.Equal(0, form.SignalLookup["ATE_COMMAND.PowerMode"].Value);

                    DataGridView grid = Grid(form, "ECU");
                    Assert.True(Pump(() => Equals(ValueCell(grid, "ECU_STATUS.Temperature").Value, "25")));

                    Assert.True(Pump(() => log.Text.Contains("[RX]")));
                    Assert.Contains("[RX] 0x18FF1234 0x82 0x22 0x4D", log.Text);
                    // Only the status frame is logged; the stray byte, the packet and the unknown
                    // frame add no RX line.
                    Assert.Single(log.Lines, x => x.Contains("[RX]"));

                    // With receive logging off, frames still decode: raw 140 * 0.5 - 40 is 30
                    // degC, but the log stays empty.
                    Find<CheckBox>(form, "CB_Recieve").Checked = false;
                    Find<Button>(form, "ClearLog").PerformClick();
                    Assert.Equal("", log.Text);

                    bus.Write(Frame(0x18FF1234, 140), 0, 15);
                    RaiseDataReceived(form, 15);
                    Assert.True(Pump(() => form.SignalLookup["ECU_STATUS.Temperature"].Value == 30));
                    // Runs any pending UI work once more, so a late log append would show up
                    // before the check.
                    Application.DoEvents();
                    Assert.Equal("", log.Text);
                }
            });
        }

        [Fact]
        public void Receive_GoesOnAfterTheDbcIsReloadedWhileFramesArrive()
        {
            WithForm(form =>
            {
                // The receive queue is read through reflection to feed frames straight to the
                // decoder, without the serial port.
                var queue = (ConcurrentQueue<byte[]>)typeof(CAN_SIMULATOR)
                    .GetField("rxQueue", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                // What Select CAN DBC file runs once the dialog has a file.
                MethodInfo load = typeof(CAN_SIMULATOR)
                    .GetMethod("LoadCanDatabaseFromDBC", BindingFlags.Instance | BindingFlags.NonPublic);
                // 200 frames of 15 bytes each, with Temperature raw 0 to 199, joined into one
                // buffer.
                byte[] frames = Enumerable.Range(0, 200).SelectMany(x => Frame(0x18FF1234, (byte)x)).ToArray();

                var clock = Stopwatch.StartNew();
                // Reloading the DBC while batches keep arriving must neither stall nor break the
                // consumer.
                while (clock.ElapsedMilliseconds < 2000)
                {
                    queue.Enqueue(frames);
                    load.Invoke(form, null);
                }

                // The whole backlog must drain, and a frame sent afterwards must still decode to
                // 30 degC.
                Assert.True(Pump(() => queue.IsEmpty));
                queue.Enqueue(Frame(0x18FF1234, 140));
                Assert.True(Pump(() => form.SignalLookup["ECU_STATUS.Temperature"].Value == 30));
            });
        }

        [Fact]
        public void Closing_SavesPortsSpeedModeAndFrame()
        {
            WithForm(form =>
            {
                SetSettingsCombos(form, "/tmp/ateA", "/tmp/ecuA", "125KBPS", "SILENT", "STANDARD");
                // Closing the window alone has to store the five values.
                form.Close();
            });

            AssertSettingsSaved("/tmp/ateA", "/tmp/ecuA", "125KBPS", "SILENT", "STANDARD");
        }

        [Fact]
        public void UpdateSettings_SavesPortsSpeedModeAndFrame()
        {
            WithForm(form =>
            {
                SetSettingsCombos(form, "/tmp/ateB", "/tmp/ecuB", "1MBPS", "LOOPBACK_SILENT", "EXTENDED");
                Find<Button>(form, "UpdateSettings").PerformClick();

                AssertSettingsSaved("/tmp/ateB", "/tmp/ecuB", "1MBPS", "LOOPBACK_SILENT", "EXTENDED");
            });
        }

        private static void SetSettingsCombos(CAN_SIMULATOR form, string ate, string ecu, string speed, string mode, string frame)
        {
            Find<ComboBox>(form, "CMB_COMPORTS").Text = ate;
            Find<ComboBox>(form, "CMB_ECUPORT").Text = ecu;
            Find<ComboBox>(form, "CMB_CANSpeed").Text = speed;
            Find<ComboBox>(form, "CMB_CANMode").Text = mode;
            Find<ComboBox>(form, "CMB_CANFrame").Text = frame;
        }

        private static void AssertSettingsSaved(string ate, string ecu, string speed, string mode, string frame)
        {
            Properties.Settings settings = Properties.Settings.Default;
            // Reload reads the stored values again, so the assertion checks what was saved and not
            // just the values held in memory.
            settings.Reload();
            Assert.Equal(new[] { ate, ecu, speed, mode, frame },
                new[] { settings.LastusedCOMPort, settings.LastusedECUPort, settings.LastCANSpeed, settings.LastCANMode, settings.LastCANFrame });
        }
    }
}
