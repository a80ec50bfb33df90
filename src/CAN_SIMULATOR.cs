/*
 * Simulates CAN traffic through a serial adapter: it loads a DBC database, shows one signal grid
 * per node, encodes edited transmit signals into 15-byte frames, and decodes received frames back
 * into shared SignalValue objects. Incoming bytes go from the serial DataReceived handler into
 * rxQueue. A background task moves them into rxStreamBuffer, cuts them into frames and updates
 * messageBuffers and the SignalValue entries while holding a lock on messageBuffers.
 * SignalTableTimer copies those values into the grids, and grid edits return through
 * Dgv_CellValueChanged to EncodeAndSendMessage. The DBC must be loaded before the grids and
 * lookups hold anything, which is why the constructor loads it before it starts the timers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace GUI
{
    public partial class CAN_SIMULATOR : Form
    {
        /// <summary>
        /// True only when the port object exists and is open; it does not check whether the adapter
        /// was configured.
        /// </summary>
        public bool GetConnectionState()
        {
            return serialPort1 != null && serialPort1.IsOpen;
        }
        /// <summary>
        /// Hands raw chunks from the serial port's event thread to the ProcessRxQueue task; the
        /// concurrent queue lets both threads use it without a further lock.
        /// </summary>
        private readonly ConcurrentQueue<byte[]> rxQueue = new ConcurrentQueue<byte[]>();

        /// <summary>
        /// Receive buffers keyed by CAN id, rebuilt on each DBC load. The object also serves as the
        /// lock shared by the RX task and LoadCanDatabaseFromDBC, so the lookups are not rebuilt
        /// while a frame is being decoded.
        /// </summary>
        private Dictionary<uint, CanMessageBuffer> messageBuffers =
            new Dictionary<uint, CanMessageBuffer>();

        /// <summary>
        /// DBC messages by CAN id; an id missing here is neither encoded nor decoded.
        /// </summary>
        private Dictionary<uint, CanMessage> messageDefinitions =
            new Dictionary<uint, CanMessage>();

        /// <summary>
        /// One grid per node name. Row i of each grid belongs to entry i of the same node's list in
        /// nodeSignals.
        /// </summary>
        private Dictionary<string, DataGridView> nodeGrids =
            new Dictionary<string, DataGridView>();

        /// <summary>
        /// The same SignalValue instances that signalLookup holds, grouped by node, so a decode or
        /// an edit through either dictionary shows in both.
        /// </summary>
        private Dictionary<string, List<SignalValue>> nodeSignals =
            new Dictionary<string, List<SignalValue>>();

        private Dictionary<string, DataTable> nodeTables =
            new Dictionary<string, DataTable>();
        /// <summary>
        /// Bytes not yet cut into frames. Only the RX task touches it, and it keeps a partial frame
        /// until the next chunk completes it.
        /// </summary>
        List<byte> rxStreamBuffer = new List<byte>();
        /// <summary>
        /// Cancelled in CAN_SIMULATOR_FormClosing, which ends the ProcessRxQueue loop.
        /// </summary>
        CancellationTokenSource rxThreadCancel = new CancellationTokenSource();
        

        /// <summary>
        /// Messages whose DBC node equals this name count as transmit messages: their signals are
        /// editable in the grid and get encoded and sent.
        /// </summary>
        private const string LocalNode = "ATE_MASTER";


        /// <summary>
        /// Keyed "MessageName.SignalName", the same key used by signalLookup, the hidden grid
        /// column and the public accessors.
        /// </summary>
        private Dictionary<string, CanSignal> signalDefinitions =
            new Dictionary<string, CanSignal>();
        private Dictionary<string, SignalValue> signalLookup =
            new Dictionary<string, SignalValue>();

        private DataTable signalTable =
            new DataTable();
       

        /// <summary>
        /// Stays null until a DBC loads; CreateMessageBuffers then leaves every lookup empty.
        /// </summary>
        private BE_CAN_Database canDatabase;

        private string dbcFile;

        private bool updatingGrid;

        /// <summary>
        /// The designer enables both timers, so they are stopped at once and restarted only after
        /// the DBC is loaded; a SignalTableTimer tick before that would run against grids that do
        /// not yet exist.
        /// </summary>
        public CAN_SIMULATOR()
        {
            InitializeComponent();

            PortListTimer.Stop();
            SignalTableTimer.Stop();

            // Both port boxes start with the current port names, but only CMB_COMPORTS is
            // refreshed later by PortListTimer.
            CMB_COMPORTS.Items.AddRange(
                SerialPort.GetPortNames());

            CMB_ECUPORT.Items.AddRange(
                SerialPort.GetPortNames());

            // Restored values go into Text, so a saved port that is no longer present still shows
            // and can still be tried.
            CMB_COMPORTS.Text = Properties.Settings.Default.LastusedCOMPort;

            CMB_ECUPORT.Text = Properties.Settings.Default.LastusedECUPort;

            CMB_CANSpeed.Text = Properties.Settings.Default.LastCANSpeed;

            CMB_CANMode.Text = Properties.Settings.Default.LastCANMode;

            CMB_CANFrame.Text = Properties.Settings.Default.LastCANFrame;

            serialPort1.DataReceived += NewRecieveddata;

            // An empty saved path or a missing file falls back to a fixed install path, which is
            // saved at once. If that file is missing too, LoadCanDatabaseFromDBC shows a message
            // and the designer's placeholder tabs stay.
            if (string.IsNullOrWhiteSpace(
                Properties.Settings.Default.DbcFilePath)
                ||
                !System.IO.File.Exists(
                    Properties.Settings.Default.DbcFilePath))
            {
                Properties.Settings.Default.DbcFilePath =
                    @"C:\Program Files (x86)\ExampleVendor\ATE_GUI_V1.0\ATE_DBC.dbc";

                Properties.Settings.Default.Save();
            }

            dbcFile =
                Properties.Settings.Default.DbcFilePath;


            LoadCanDatabaseFromDBC();




            PortListTimer.Start();

            SignalTableTimer.Start();

            // The RX task starts before any port is open; until chunks arrive it just idles in 1
            // ms delays.
            StartRxProcessor();
            serialPort1.Close();
            COM_CONNECT.BackColor = Color.Salmon;

            // Both directions start selected, but nothing is logged until CB_ENABLE_LOG is
            // checked, because LogCanFrame checks that box first.
            CB_Recieve.Checked = true;
            CB_Transmit.Checked = true;

        }

        /// <summary>
        /// Gets the signal lookup dictionary.
        /// </summary>
        public Dictionary<string, SignalValue> SignalLookup
        {
            get
            {
                // Hands out the live dictionary, so callers read and write the same SignalValue
                // objects that the RX task updates.
                return signalLookup;
            }
        }

        /// <summary>
        /// Connects or disconnects the serial link.
        /// </summary>
        public void ConnectOrDisconnect()
        {
            // Goes through the button handler, so whether it connects or disconnects depends on
            // the button's current caption.
            COM_CONNECT_Click(COM_CONNECT, EventArgs.Empty);
        }


        /// <summary>
        /// Builds and transmits a CAN message.
        /// </summary>
        /// <param name="canId">
        /// CAN message identifier.
        /// </param>
        public void EncodeAndSendMessage(uint canId)
        {
            // A closed port stops the send with an error box and nothing is logged.
            if (!serialPort1.IsOpen)
            {
                MessageBox.Show(
                    "Serial port not open. Cannot send CAN message.",
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            // An id not in the loaded DBC is ignored without notice.
            if (!messageDefinitions.TryGetValue(
                canId,
                out CanMessage msg))
            {
                return;
            }

            // The payload is always 8 bytes whatever the DLC. Bits that no signal covers, and
            // signals without a signalLookup entry, stay 0.
            byte[] payload = new byte[8];

            foreach (CanSignal sig in msg.Signals)
            {
                string sigKey =
                    msg.MessageName
                    + "."
                    + sig.Name;

                if (signalLookup.TryGetValue(
                    sigKey,
                    out SignalValue sv))
                {
                    // Converts a physical value to raw as (value - offset) / factor, rounded to
                    // the nearest whole number; a negative raw goes out in two's complement. For
                    // example, 25 with offset -40 and factor 0.5 gives 130.
                    ulong raw =
                        (ulong)(long)Math.Round(
                            (sv.Value - sig.Offset)
                            /
                            sig.Factor);

                    // Motorola bits are one run in the bytes reversed, as BE_CAN_Decoder reads them.
                    bool motorola = sig.ByteOrder == 0;

                    if (motorola)
                        Array.Reverse(payload);

                    // The second reverse restores the byte order, so signals already packed in
                    // Intel order keep their bits; only the bits of this signal change.
                    SetBits(
                        payload,
                        motorola ? BE_CAN_Decoder.MotorolaStartBit(sig, payload.Length) : sig.StartBit,
                        sig.Length,
                        raw);

                    if (motorola)
                        Array.Reverse(payload);
                }
            }

            // Layout: 0xAA 0xE8 header, 4 id bytes low byte first, 8 payload bytes, 0x55 trailer,
            // 15 bytes in all; ProcessCanFrame parses the same layout. Id 0x123 goes out as 23 01
            // 00 00.
            byte[] frame = new byte[15];

            frame[0] = 0xAA;
            frame[1] = 0xE8;

            frame[2] = (byte)(canId & 0xFF);
            frame[3] = (byte)((canId >> 8) & 0xFF);
            frame[4] = (byte)((canId >> 16) & 0xFF);
            frame[5] = (byte)((canId >> 24) & 0xFF);

            Array.Copy(payload, 0, frame, 6, 8);

            frame[14] = 0x55;

            // SendCanFrame returns without notice if the port closed in the meantime, and the
            // frame below is logged either way.
            SendCanFrame(frame);

            LogCanFrame(
                "TX",
                canId,
                payload,
                Color.MediumPurple);
        }

        /// <summary>
        /// Gets the display text for a signal.
        /// </summary>
        public string GetSignalText(string key)
        {
            // An unknown key gives an empty string. A known signal that has not been decoded and
            // had no value-table text for 0 gives null.
            if (signalLookup.TryGetValue(
                key,
                out SignalValue sv))
            {
                return sv.DisplayText;
            }

            return "";
        }

        /// <summary>
        /// Sends all signals in a named message.
        /// </summary>
        public void SendMessage(
            string messageName)
        {
            // Takes the first message with that name; if no message matches, nothing is sent.
            CanMessage msg =
                messageDefinitions.Values
                    .FirstOrDefault(
                        x =>
                            x.MessageName == messageName);

            if (msg == null)
            {
                return;
            }

            EncodeAndSendMessage(
                msg.MessageId);
        }

        /// <summary>
        /// Sets a transmit signal value.
        /// </summary>
        public bool SetSignalValue(
            string key,
            double value)
        {
            // Only stores the value: DisplayText stays as it was, and nothing goes out until
            // EncodeAndSendMessage or SendMessage runs. Returns false for an unknown key.
            if (signalLookup.TryGetValue(
                key,
                out SignalValue sv))
            {
                sv.Value = value;
                return true;
            }

            return false;
        }






        private void ClearLog_Click(
            object sender,
            EventArgs e)
        {
            RTB.Clear();
        }


        private void COM_CONNECT_Click(
            object sender,
            EventArgs e)
        {
            // A picked list entry wins; otherwise the typed text is used, so a port not in the
            // list can still be opened.
            string port =
                CMB_COMPORTS.SelectedItem as string
                ??
                CMB_COMPORTS.Text;

            if (string.IsNullOrWhiteSpace(port))
            {
                MessageBox.Show(
                    "Please select or enter a COM port.",
                    "Connection Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                return;
            }

            // The caption is the only record of connection state, so changing the "Connect" text
            // would break the toggle.
            if (COM_CONNECT.Text == "Connect")
            {
                try
                {
                    serialPort1.PortName =
                        port;

                    // If Open throws, the catch shows the message and the button keeps its Connect
                    // state.
                    serialPort1.Open();

                    COM_CONNECT.Text =
                        "Disconnect";

                    COM_CONNECT.BackColor =
                        Color.LightGreen;

                    Properties.Settings.Default.LastusedCOMPort =
                        port;

                    Properties.Settings.Default.Save();

                    // The adapter is configured right after opening, from whatever the speed,
                    // frame and mode boxes show at that moment.
                    SendCanAdapterConfig();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(
                        ex.Message,
                        "Connection Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
            else
            {
                serialPort1.Close();

                COM_CONNECT.Text =
                    "Connect";

                // A disconnect turns the button red, unlike the salmon color it has at startup.
                COM_CONNECT.BackColor =
                    Color.Red;
            }
        }
        /// <summary>
        /// Clears every lookup before refilling, so a reload leaves no entries from the previous
        /// DBC. It runs under the messageBuffers lock, and each buffer is sized by the message's
        /// DLC.
        /// </summary>
        private void CreateMessageBuffers()
        {
            messageBuffers.Clear();

            messageDefinitions.Clear();

            signalDefinitions.Clear();

            nodeSignals.Clear();

            signalLookup.Clear();

            if (canDatabase == null)
                return;

            foreach (var msg in canDatabase.Messages)
            {
                messageBuffers[msg.MessageId] =
                    new CanMessageBuffer(
                        msg.MessageId,
                        msg.MessageName,
                        msg.DLC);

                messageDefinitions[msg.MessageId] = msg;

                foreach (var sig in msg.Signals)
                {
                    // Every signal starts at 0. Only signals of LocalNode messages are marked as
                    // transmit signals.
                    var sv =
                        new SignalValue
                        {
                            Node = msg.Node,
                            MessageName = msg.MessageName,
                            SignalName = sig.Name,
                            Unit = sig.Unit,
                            Value = 0,
                            IsTx = msg.Node == LocalNode
                        };

                        // Initialize DisplayText from ValueTableMap if it has entries
                        if (sig.ValueTableMap != null && sig.ValueTableMap.Count > 0)
                        {
                            // If the table has no entry for 0, DisplayText stays null until the
                            // first decode or edit.
                            if (sig.ValueTableMap.TryGetValue(0, out var defaultText))
                                sv.DisplayText = defaultText;
                        }

                    // Key: MessageName.SignalName
                    string signalKey =
                        msg.MessageName + "." + sig.Name;

                    signalDefinitions[signalKey] = sig;

                    signalLookup[signalKey] = sv;

                    if (!nodeSignals.ContainsKey(msg.Node))
                    {
                        nodeSignals[msg.Node] =
                            new List<SignalValue>();
                    }

                    nodeSignals[msg.Node].Add(sv);
                }
            }
        }



        /// <summary>
        /// Removes the designer's placeholder tabs and adds one tab and grid per node. It reads
        /// nodeSignals and signalDefinitions, so it must run after CreateMessageBuffers.
        /// </summary>
        private void CreateSignalTable()
        {
            tabControl1.TabPages.Clear();

            nodeGrids.Clear();

            foreach (string node in nodeSignals.Keys)
            {
                TabPage page =
                    new TabPage(node);

                DataGridView dgv =
                    new DataGridView();

                dgv.AllowUserToAddRows = false;
                dgv.RowHeadersVisible = false;

                dgv.AutoSizeColumnsMode =
                    DataGridViewAutoSizeColumnsMode.Fill;

                dgv.Dock = DockStyle.Fill;

                dgv.AutoGenerateColumns = false;

                // Visible columns
                dgv.Columns.Add(
                    "Signal",
                    "Signal");

                dgv.Columns.Add(
                    "Value",
                    "Value");

                dgv.Columns.Add(
                    "Unit",
                    "Unit");

                // HIDDEN lookup key
                dgv.Columns.Add(
                    "Key",
                    "Key");

                foreach (SignalValue sv in nodeSignals[node])
                {
                    string key =
                        sv.MessageName + "." + sv.SignalName;

                    CanSignal sig =
                        signalDefinitions[key];

                    int rowIndex =
                        dgv.Rows.Add();

                    // A transmit signal with a value table gets a combo cell listing the table
                    // texts, shown at the first text; every other row holds a plain value.
                    if (sv.IsTx &&
                        sig.ValueTableMap?.Count > 0)
                    {
                        DataGridViewComboBoxCell cb =
                            new DataGridViewComboBoxCell();

                        foreach (var text in sig.ValueTableMap.Values)
                        {
                            cb.Items.Add(text);
                        }

                        cb.Value =
                            sig.ValueTableMap.Values.First();

                        dgv.Rows[rowIndex]
                            .Cells["Value"] = cb;

                       

                        cb.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;

                    }
                    else if (string.IsNullOrEmpty(sv.DisplayText))
                    {
                        // With no text yet the raw number shows; otherwise the value-table text or
                        // the last decoded text.
                        dgv.Rows[rowIndex]
                            .Cells["Value"]
                            .Value =
                            sv.Value;
                    }
                    else
                    {
                        dgv.Rows[rowIndex]
                            .Cells["Value"]
                            .Value =
                            sv.DisplayText;
                    }

                    // Set after the Value cell: Mono's cell indexer inserts the combo cell instead
                    // of replacing the old one, so the cells after it are only right from here on.
                    dgv.Rows[rowIndex]
                        .Cells["Signal"]
                        .Value =
                        sv.MessageName + "." + sv.SignalName;

                    dgv.Rows[rowIndex]
                        .Cells["Unit"]
                        .Value =
                        sv.Unit;

                    dgv.Rows[rowIndex]
                        .Cells["Key"]
                        .Value =
                        key;
                }

                // Hide helper column
                dgv.Columns["Key"].Visible = false;

                // The same three handlers are attached to every grid; sender tells them which grid
                // raised the event.
                dgv.CellValueChanged +=
                    Dgv_CellValueChanged;
                dgv.CurrentCellDirtyStateChanged += Dgv_CurrentCellDirtyStateChanged;
                dgv.DataError += Dgv_DataError;

                page.Controls.Add(dgv);

                tabControl1.TabPages.Add(page);

                nodeGrids[node] = dgv;
            }
        }

        // Decode one CAN message into signal table
        private void DecodeMessage(uint canId)
        {
            // Runs on the RX task inside the messageBuffers lock. Each signal is decoded from the
            // buffer's CurrentData and written into the shared SignalValue.
            if (!messageDefinitions.TryGetValue(canId, out var msg))
                return;

            var buf = messageBuffers[canId];
            var data = buf.CurrentData;

            foreach (var sig in msg.Signals)
            {
                double value = BE_CAN_Decoder.DecodeSignal(sig, data);

                string key = msg.MessageName + "." + sig.Name;

                if (signalLookup.TryGetValue(key, out var sv))
                {
                    sv.Value = value;

                    if (sig.ValueTableMap != null && sig.ValueTableMap.Count > 0)
                    {
                        // The cast drops the fraction, so 2.7 looks up table entry 2; if there is
                        // no entry, the plain number becomes the text.
                        int intValue = (int)value;

                        if (sig.ValueTableMap.TryGetValue(intValue, out var text))
                            sv.DisplayText = text;
                        else
                            sv.DisplayText = value.ToString();
                    }
                    else
                    {
                        sv.DisplayText = value.ToString();
                    }
                }
            }
        }
        /// <summary>
        /// Updates transmit signals when edited.
        /// </summary>
        private void Dgv_CellValueChanged(
       object sender,
       DataGridViewCellEventArgs e)
        {
            if (updatingGrid)
                return;

            // A negative row index means a header cell, which has no signal.
            if (e.RowIndex < 0)
                return;

            DataGridView dgv =
                (DataGridView)sender;

            // Get stored signal key
            string key =
                dgv.Rows[e.RowIndex]
                   .Cells["Key"]
                   .Value.ToString();

            object newValue =
                dgv.Rows[e.RowIndex]
                   .Cells["Value"]
                   .Value;

            // Exact lookup
            if (!signalLookup.TryGetValue(
                key,
                out SignalValue sv))
            {
                return;
            }

            // Only transmit signals editable
            if (!sv.IsTx)
                return;

            // Always present, because CreateMessageBuffers fills signalDefinitions and
            // signalLookup with the same keys.
            CanSignal sig =
     signalDefinitions[key];

            // Kept so that an edit which leaves the value unchanged sends nothing.
            double oldValue = sv.Value;

            // Handle ComboBox (ValueTableMap) signals
            if (sv.IsTx &&
                sig.ValueTableMap != null &&
                sig.ValueTableMap.Count > 0)
            {
                // Get selected text
                string selectedText = newValue.ToString();

                // Find key corresponding to selected value
                var selectedKeyValue = sig.ValueTableMap
                    .First(x => x.Value == selectedText);

                // Store numeric key as value
                sv.Value = selectedKeyValue.Key;

                // Store display text
                sv.DisplayText = selectedText;
            }
            else
            {
                // Normal numeric signal; text that is no number is not taken, and the next
                // timer tick shows the value again.
                if (!double.TryParse(Convert.ToString(newValue), out double number))
                    return;

                sv.Value = number;
                sv.DisplayText = sv.Value.ToString();
            }

            // Selecting the same entry again, or typing the same number, sends no frame.
            if (oldValue == sv.Value)
                return;

            // SignalValue keeps only the message name, so the id is found by name, and the first
            // match wins.
            CanMessage msg =
                messageDefinitions.Values
                 .FirstOrDefault(
                     x =>
                         x.MessageName ==
                         sv.MessageName);

            if (msg == null)
                return;

            EncodeAndSendMessage(
                msg.MessageId);

        }
        /// <summary>
        /// Immediately commits ComboBox changes
        /// so CellValueChanged fires instantly.
        /// </summary>
        private void Dgv_CurrentCellDirtyStateChanged(
            object sender,
            EventArgs e)
        {
            DataGridView dgv =
                (DataGridView)sender;

            // Committing at once makes CellValueChanged fire when an entry is picked rather than
            // when the cell loses focus; text cells still commit on leaving.
            if (dgv.CurrentCell is
                DataGridViewComboBoxCell)
            {
                dgv.CommitEdit(
                    DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Suppresses ComboBox binding errors.
        /// </summary>
        private void Dgv_DataError(
            object sender,
            DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
        }
        /// <summary>
        /// The RX loop is cancelled before the port closes, then the current port and CAN choices
        /// are saved.
        /// </summary>
        private void CAN_SIMULATOR_FormClosing(
    object sender,
    FormClosingEventArgs e)
        {
            // Stop RX processing thread
            rxThreadCancel.Cancel();

            if (serialPort1.IsOpen)
            {
                serialPort1.Close();
            }

            Properties.Settings.Default.LastusedCOMPort =
                CMB_COMPORTS.SelectedItem as string
                ??
                CMB_COMPORTS.Text;

            Properties.Settings.Default.LastusedECUPort =
                CMB_ECUPORT.SelectedItem as string
                ??
                CMB_ECUPORT.Text;

            Properties.Settings.Default.LastCANSpeed =
                CMB_CANSpeed.Text;

            Properties.Settings.Default.LastCANMode =
                CMB_CANMode.Text;

            Properties.Settings.Default.LastCANFrame =
                CMB_CANFrame.Text;

            Properties.Settings.Default.Save();
        }
        /// <summary>
        /// The code goes into byte 4 of the adapter config. Text is compared in upper case, and
        /// unknown text counts as EXTENDED (0x02).
        /// </summary>
        private byte GetFrameTypeCode()
        {
            switch (CMB_CANFrame.Text.ToUpper())
            {
                case "STANDARD":
                    return 0x01;

                case "EXTENDED":
                    return 0x02;

                default:
                    return 0x02;
            }
        }

        /// <summary>
        /// The code goes into byte 13 of the adapter config; unknown text gives NORMAL (0x00).
        /// </summary>
        private byte GetModeCode()
        {
            switch (CMB_CANMode.Text.ToUpper())
            {
                case "NORMAL":
                    return 0x00;

                case "LOOPBACK":
                    return 0x01;

                case "SILENT":
                    return 0x02;

                case "LOOPBACK_SILENT":
                    return 0x03;

                default:
                    return 0x00;
            }
        }

        /// <summary>
        /// An unknown key gives 0, which cannot be told apart from a real zero.
        /// </summary>
        private double GetSignalValue(
    string messageName,
    string signalName)
        {
            string key =
                messageName + "." + signalName;

            if (signalLookup.TryGetValue(
                key,
                out SignalValue sv))
            {
                return sv.Value;
            }
            return 0;
        }

        /// <summary>
        /// Codes run 0x01 for 1MBPS up to 0x0C for 5KBPS in list order. Unknown text gives 0x05,
        /// the same as 250KBPS.
        /// </summary>
        private byte GetSpeedCode()
        {
            switch (CMB_CANSpeed.Text.ToUpper())
            {
                case "1MBPS":
                    return 0x01;

                case "800KBPS":
                    return 0x02;

                case "500KBPS":
                    return 0x03;

                case "400KBPS":
                    return 0x04;

                case "250KBPS":
                    return 0x05;

                case "200KBPS":
                    return 0x06;

                case "125KBPS":
                    return 0x07;

                case "100KBPS":
                    return 0x08;

                case "50KBPS":
                    return 0x09;

                case "20KBPS":
                    return 0x0A;

                case "10KBPS":
                    return 0x0B;

                case "5KBPS":
                    return 0x0C;

                default:
                    return 0x05;
            }
        }
        
        /// <summary>
        /// A missing file shows a message and keeps the previous database, lookups and grids.
        /// Building the grids sits outside the lock because it touches only UI objects and lists
        /// that the RX task does not change.
        /// </summary>
        private void LoadCanDatabaseFromDBC()
        {
            if (!System.IO.File.Exists(dbcFile))
            {
                MessageBox.Show("DBC file not found.");
                return;
            }

            canDatabase = BE_CAN_DBC_IMPORTER.Load(dbcFile);

            // The RX task reads these lookups under the same lock.
            lock (messageBuffers)
                CreateMessageBuffers();
            CreateSignalTable();
        }
        /// <summary>
        /// May be called from the RX task. It re-posts itself to the UI thread with BeginInvoke, so
        /// the checkbox filters and the text box are only touched there.
        /// </summary>
        private void LogCanFrame(
                    string direction,
                    uint canId,
                    byte[] data,
                    Color color)
        {
            if (RTB.InvokeRequired)
            {
                RTB.BeginInvoke(new Action(() =>
                {
                    LogCanFrame(
                        direction,
                        canId,
                        data,
                        color);
                }));

                return;
            }

            if (!CB_ENABLE_LOG.Checked)
                return;

            if (!CB_Recieve.Checked &&
                direction == "RX")
                return;

            if (!CB_Transmit.Checked &&
                direction == "TX")
                return;

            StringBuilder sb =
                new StringBuilder();

            // Each line reads "[HH:mm:ss.fff] [RX] 0x" plus the 8-digit hex id, followed by each
            // data byte as " 0x" plus two hex digits.
            sb.Append(
                $"[{DateTime.Now:HH:mm:ss.fff}] ");

            sb.Append(
                $"[{direction}] ");

            sb.Append(
                $"0x{canId:X8}");

            foreach (byte b in data)
            {
                sb.Append(
                    $" 0x{b:X2}");
            }

            sb.AppendLine();

            RTB.SelectionStart =
                RTB.TextLength;

            RTB.SelectionLength = 0;

            // The color applies only to the text appended next; it is reset to the box's
            // foreground afterwards.
            RTB.SelectionColor =
                color;

            RTB.AppendText(
                sb.ToString());

            RTB.SelectionColor =
                RTB.ForeColor;

            // Keep last 1000 lines
            while (RTB.Lines.Length > 1000)
            {
                // Drops the oldest line until at most 1000 lines remain. The box keeps each line
                // break as a single \n.
                int firstLineLength =
                    RTB.Lines[0].Length
                    +
                    1;

                RTB.Select(
                    0,
                    firstLineLength);

                RTB.SelectedText =
                    "";
            }

            // Moves the caret to the end so the newest line stays in view.
            RTB.SelectionStart =
                RTB.TextLength;

            RTB.ScrollToCaret();
        }

        /// <summary>
        /// Drops any frame with the wrong length, header or trailer. The id is rebuilt low byte
        /// first, the reverse of EncodeAndSendMessage, and ids not in the DBC are dropped.
        /// </summary>
        private void ProcessCanFrame(
            byte[] frame)
        {
            if (frame.Length != 15)
                return;

            if (frame[0] != 0xAA || frame[1] != 0xE8)
                return;

            if (frame[14] != 0x55)
                return;

            uint canId =
                (uint)(
                    frame[2] |
                    (frame[3] << 8) |
                    (frame[4] << 16) |
                    (frame[5] << 24));

            if (!messageBuffers.TryGetValue(
                canId,
                out CanMessageBuffer buffer))
            {
                return;
            }

            // The old data moves to PreviousData before the new bytes overwrite CurrentData.
            Array.Copy(
                buffer.CurrentData,
                buffer.PreviousData,
                buffer.CurrentData.Length);

            // Copies at most 8 payload bytes: a DLC of 4 keeps only bytes 6 to 9 of the frame, and
            // a DLC above 8 leaves the extra bytes as they were.
            Array.Copy(
                frame,
                6,
                buffer.CurrentData,
                0,
                Math.Min(8, buffer.CurrentData.Length));

            // The log runs later on the UI thread, so it gets a copy that the next frame leaves alone.
            LogCanFrame(
                "RX",
                canId,
                (byte[])buffer.CurrentData.Clone(),
                Color.DarkCyan);

            DecodeMessage(canId);
        }

        /// <summary>
        /// Polls the queue, waiting 1 ms whenever it is empty, until rxThreadCancel is cancelled.
        /// </summary>
        private async Task ProcessRxQueue()
        {
            while (!rxThreadCancel.Token.IsCancellationRequested)
            {
                if (rxQueue.TryDequeue(out byte[] chunk))
                {
                    rxStreamBuffer.AddRange(chunk);

                    // A DBC loaded on the UI thread rebuilds the lookups under this lock.
                    lock (messageBuffers)
                        ProcessStreamBuffer();
                }
                else
                {
                    await Task.Delay(1);
                }
            }
        }

        /// <summary>
        /// Cuts the stream into blocks. 0xAA 0x55 starts a 20-byte block shaped like the adapter
        /// config; it is discarded whole. 0xAA 0xE8 starts a 15-byte CAN frame. Any other first
        /// byte is dropped one at a time until a header lines up. An incomplete block returns and
        /// waits for more bytes, so 00 AA E8 loses the 00 and is read as a frame once 15 bytes are
        /// buffered.
        /// </summary>
        private void ProcessStreamBuffer()
        {
            while (rxStreamBuffer.Count >= 2)
            {
                // Skip RAW TX echo
                if (rxStreamBuffer[0] == 0xAA &&
                    rxStreamBuffer[1] == 0x55)
                {
                    if (rxStreamBuffer.Count < 20)
                        return;

                    rxStreamBuffer.RemoveRange(0, 20);
                    continue;
                }

                // CAN RX/TX frame
                if (rxStreamBuffer[0] == 0xAA &&
                    rxStreamBuffer[1] == 0xE8)
                {
                    if (rxStreamBuffer.Count < 15)
                        return;

                    byte[] frame =
                        rxStreamBuffer.Take(15).ToArray();

                    rxStreamBuffer.RemoveRange(0, 15);

                    ProcessCanFrame(frame);
                    continue;
                }

                // Invalid byte -> resync
                rxStreamBuffer.RemoveAt(0);
            }
        }

        /// <summary>
        /// Reads all bytes available at this moment and queues them as one chunk, leaving the
        /// parsing to the RX task.
        /// </summary>
        private void RecievedData(
                    object sender,
                    SerialDataReceivedEventArgs e)
        {
            SerialPort sp =
                (SerialPort)sender;

            int bytesRead =
                sp.BytesToRead;

            byte[] chunk =
                new byte[bytesRead];

            sp.Read(
                chunk,
                0,
                bytesRead);

            rxQueue.Enqueue(chunk);
        }
        /// <summary>
        /// Cancelling the dialog keeps the current DBC. A chosen path is saved before loading, so
        /// it is used again at the next start even if it fails to load.
        /// </summary>
        private void SelectCanDBC_Click(
            object sender,
            EventArgs e)
        {
            OpenFileDialog ofd =
                new OpenFileDialog();

            ofd.Title =
                "Select DBC File";

            ofd.Filter =
                "DBC Files (*.dbc)|*.dbc|All Files (*.*)|*.*";

            if (ofd.ShowDialog()
                    != DialogResult.OK)
            {
                return;
            }

            dbcFile = ofd.FileName;

            //  Save selected DBC path
            Properties.Settings.Default.DbcFilePath =
                dbcFile;

            Properties.Settings.Default.Save();

            LoadCanDatabaseFromDBC();
        }
        /// <summary>
        /// Builds the 20-byte command 0xAA 0x55 0x12, speed at byte 3, frame type at byte 4, mode
        /// at byte 13, every other byte 0, and a checksum in byte 19. ProcessStreamBuffer discards
        /// blocks with this header and length.
        /// </summary>
        private void SendCanAdapterConfig()
        {
            byte[] cfg = new byte[20];

            // Header
            cfg[0] = 0xAA;
            cfg[1] = 0x55;

            // Command
            cfg[2] = 0x12;

            // CAN Speed
            cfg[3] = GetSpeedCode();

            // Frame Type
            cfg[4] = GetFrameTypeCode();

            // CAN Mode
            cfg[13] = GetModeCode();

            // Checksum
            byte checksum = 0;

            // Sums bytes 2 to 18; byte addition wraps modulo 256. For 500KBPS, STANDARD, NORMAL:
            // 0x12 + 0x03 + 0x01 + 0x00 = 0x16.
            for (int i = 2; i <= 18; i++)
            {
                checksum += cfg[i];
            }

            cfg[19] = checksum;

            serialPort1.Write(
                cfg,
                0,
                cfg.Length);

            //  TX LOGGING

            RTB.AppendText(
                "[CFG TX] " +
                BitConverter.ToString(cfg).Replace("-", " ") +
                Environment.NewLine);

            // Writes the box directly, so this method must run on the UI thread, as it does from
            // the connect click.
            RTB.AppendText(
                "CAN configured With Speed: " +
                CMB_CANSpeed.Text +
                ", Frame: " +
                CMB_CANFrame.Text +
                ", Mode: " +
                CMB_CANMode.Text +
                Environment.NewLine);

            // These are only stored here; they are saved at the next Save call, on closing or on
            // Update Settings.
            Properties.Settings.Default.LastCANSpeed =
                CMB_CANSpeed.Text;

            Properties.Settings.Default.LastCANMode =
                CMB_CANMode.Text;

            Properties.Settings.Default.LastCANFrame =
                CMB_CANFrame.Text;
        }

        /// <summary>
        /// A closed port drops the frame without notice; a write error shows a message box.
        /// </summary>
        private void SendCanFrame(
            byte[] frame)
        {
            if (!serialPort1.IsOpen)
                return;

            try
            {
                serialPort1.Write(
                    frame,
                    0,
                    frame.Length);
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    ex.Message,
                    "TX Error");
            }
        }
        /// <summary>
        /// Packs value LSB first: bit i goes to absolute bit startBit + i, which is byte bitPos /
        /// 8, bit bitPos % 8. Zero bits are cleared, so only the signal's own bits change. For
        /// startBit 12, length 4, value 0xA, bits 13 and 15 are set and bits 12 and 14 cleared, so
        /// the upper half of byte 1 becomes 0xA. Bits beyond 63 index past the 8-byte payload and
        /// throw.
        /// </summary>
        private void SetBits(
            byte[] data,
            int startBit,
            int length,
            ulong value)
        {
            for (int i = 0; i < length; i++)
            {
                int bitPos =
                    startBit + i;

                int byteIndex =
                    bitPos / 8;

                int bitIndex =
                    bitPos % 8;

                if (((value >> i) & 1UL) != 0)
                {
                    data[byteIndex] |=
                        (byte)(1 << bitIndex);
                }
                else
                {
                    data[byteIndex] &=
                        (byte)~(1 << bitIndex);
                }
            }
        }

        private void StartRxProcessor()
        {
            // The task is not kept; only rxThreadCancel ends it.
            Task.Run(
                ProcessRxQueue);
        }
        private void PortListTimer_Tick(object sender, EventArgs e)
        {
            // Runs every 5 seconds by the designer interval and refreshes only the COM port list,
            // not the ECU port list.
            CMB_COMPORTS.Items.Clear();
            CMB_COMPORTS.Items.AddRange(SerialPort.GetPortNames());
        }

        private void SignalTableTimer_Tick(object sender, EventArgs e)
        {
            // The designer sets no interval, so this runs at the WinForms timer default of 100 ms.
            UpdateSignalTables();
        }
        /// <summary>
        /// Writes decoded values into the grids on each SignalTableTimer tick. The updatingGrid flag makes
        /// Dgv_CellValueChanged ignore these programmatic writes, so they are not re-sent as TX
        /// edits. Row i must belong to nodeSignals[node][i]. CreateSignalTable adds rows in that
        /// list order, so both must be rebuilt together.
        /// </summary>
        private void UpdateSignalTables()
        {
            // While the flag is set, Dgv_CellValueChanged returns at once for every cell written
            // below.
            updatingGrid = true;

            foreach (string node in nodeSignals.Keys)
            {
                DataGridView dgv = nodeGrids[node];
                var list = nodeSignals[node];

                for (int i = 0; i < list.Count; i++)
                {
                    SignalValue sv = list[i];

                    var cell = dgv.Rows[i].Cells["Value"];

                    // A combo cell is overwritten only when DisplayText has text, so a selection
                    // with no text behind it stays as shown.
                    if (cell is DataGridViewComboBoxCell cb)
                    {
                        // Preserve current selection
                        if (!string.IsNullOrEmpty(sv.DisplayText))
                        {
                            cell.Value = sv.DisplayText;
                        }
                    }
                    else
                    {
                        // A decoded signal shows its text, the value-table entry where there is
                        // one. SetSignalValue changes only the value of a transmit signal.
                        cell.Value = sv.IsTx || sv.DisplayText == null ? (object)sv.Value : sv.DisplayText;
                    }
                    
                }
            }

            updatingGrid = false;
        }
        /// <summary>
        /// Runs on the serial port's event thread, so it only reads the available bytes and queues
        /// them for the RX task.
        /// </summary>
        private void NewRecieveddata(object sender, SerialDataReceivedEventArgs e)
        {
            SerialPort sp = (SerialPort)sender;
            int bytesRead = sp.BytesToRead;
            byte[] chunk = new byte[bytesRead];
            sp.Read(chunk, 0, bytesRead);
            rxQueue.Enqueue(chunk);     // thread-safe queue
        }
        /// <summary>
        /// Saves the current choices without sending a new config; the adapter gets them only at
        /// the next connect.
        /// </summary>
        private void UpdateSettings_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.LastusedCOMPort =
                CMB_COMPORTS.SelectedItem as string
                ??
                CMB_COMPORTS.Text;

            Properties.Settings.Default.LastusedECUPort =
                CMB_ECUPORT.SelectedItem as string
                ??
                CMB_ECUPORT.Text;

            Properties.Settings.Default.LastCANSpeed =
                CMB_CANSpeed.Text;

            Properties.Settings.Default.LastCANMode =
                CMB_CANMode.Text;

            Properties.Settings.Default.LastCANFrame =
                CMB_CANFrame.Text;

            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Represents a CAN message buffer.
        /// </summary>
        public class CanMessageBuffer
        {
            /// <summary>
            /// Both arrays are DLC bytes long and start zero-filled.
            /// </summary>
            public CanMessageBuffer(uint id, string name, int dlc)
            {
                MessageId = id;
                MessageName = name;
                CurrentData = new byte[dlc];
                PreviousData = new byte[dlc];
            }

            public byte[] CurrentData { get; set; }

            public uint MessageId { get; set; }

            public string MessageName { get; set; }

            /// <summary>
            /// Previously received data.
            /// </summary>
            public byte[] PreviousData { get; set; }
        }

        /// <summary>
        /// Represents a scalar value.
        /// </summary>
        public class SignalValue
        {
            /// <summary>
            /// One object per signal, shared by signalLookup and nodeSignals. The RX task writes
            /// Value and DisplayText of received signals; UI edits and SetSignalValue write those
            /// of transmit signals.
            /// </summary>
            public string DisplayText { get; set; }

            public bool IsTx { get; set; }

            public string MessageName { get; set; }

            public string Node { get; set; }

            public string SignalName { get; set; }

            public string Unit { get; set; }

            public double Value { get; set; }
        }
    }
}
