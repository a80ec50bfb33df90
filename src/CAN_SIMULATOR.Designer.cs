namespace GUI
{
    partial class CAN_SIMULATOR
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SelectCanDBC = new System.Windows.Forms.Button();
            this.serialPort1 = new System.IO.Ports.SerialPort(this.components);
            this.PortListTimer = new System.Windows.Forms.Timer(this.components);
            this.CMB_COMPORTS = new System.Windows.Forms.ComboBox();
            this.COM_CONNECT = new System.Windows.Forms.Button();
            this.SignalTableTimer = new System.Windows.Forms.Timer(this.components);
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.RTB = new System.Windows.Forms.RichTextBox();
            this.CB_Transmit = new System.Windows.Forms.CheckBox();
            this.CB_Recieve = new System.Windows.Forms.CheckBox();
            this.ClearLog = new System.Windows.Forms.Button();
            this.CMB_CANSpeed = new System.Windows.Forms.ComboBox();
            this.CMB_CANMode = new System.Windows.Forms.ComboBox();
            this.CMB_CANFrame = new System.Windows.Forms.ComboBox();
            this.CB_ENABLE_LOG = new System.Windows.Forms.CheckBox();
            this.CMB_ECUPORT = new System.Windows.Forms.ComboBox();
            this.UpdateSettings = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // SelectCanDBC
            // 
            this.SelectCanDBC.BackColor = System.Drawing.Color.Thistle;
            this.SelectCanDBC.Font = new System.Drawing.Font("Malgun Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SelectCanDBC.Location = new System.Drawing.Point(1700, 81);
            this.SelectCanDBC.Name = "SelectCanDBC";
            this.SelectCanDBC.Size = new System.Drawing.Size(161, 70);
            this.SelectCanDBC.TabIndex = 0;
            this.SelectCanDBC.Text = "Select CAN DBC file";
            this.SelectCanDBC.UseVisualStyleBackColor = false;
            this.SelectCanDBC.Click += new System.EventHandler(this.SelectCanDBC_Click);
            // 
            // serialPort1
            // 
            this.serialPort1.BaudRate = 115200;
            this.serialPort1.PortName = "COM16";
            this.serialPort1.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(this.NewRecieveddata);
            // 
            // PortListTimer
            // 
            this.PortListTimer.Enabled = true;
            this.PortListTimer.Interval = 5000;
            this.PortListTimer.Tick += new System.EventHandler(this.PortListTimer_Tick);
            // 
            // CMB_COMPORTS
            // 
            this.CMB_COMPORTS.BackColor = System.Drawing.SystemColors.Window;
            this.CMB_COMPORTS.FormattingEnabled = true;
            this.CMB_COMPORTS.Location = new System.Drawing.Point(1709, 383);
            this.CMB_COMPORTS.Margin = new System.Windows.Forms.Padding(2);
            this.CMB_COMPORTS.Name = "CMB_COMPORTS";
            this.CMB_COMPORTS.Size = new System.Drawing.Size(161, 21);
            this.CMB_COMPORTS.TabIndex = 2;
            // 
            // COM_CONNECT
            // 
            this.COM_CONNECT.AccessibleRole = System.Windows.Forms.AccessibleRole.TitleBar;
            this.COM_CONNECT.BackColor = System.Drawing.Color.Salmon;
            this.COM_CONNECT.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.COM_CONNECT.Location = new System.Drawing.Point(1709, 500);
            this.COM_CONNECT.Margin = new System.Windows.Forms.Padding(2);
            this.COM_CONNECT.Name = "COM_CONNECT";
            this.COM_CONNECT.Size = new System.Drawing.Size(161, 70);
            this.COM_CONNECT.TabIndex = 1;
            this.COM_CONNECT.Text = "Connect";
            this.COM_CONNECT.UseVisualStyleBackColor = false;
            this.COM_CONNECT.Click += new System.EventHandler(this.COM_CONNECT_Click);
            // 
            // SignalTableTimer
            // 
            this.SignalTableTimer.Enabled = true;
            this.SignalTableTimer.Tick += new System.EventHandler(this.SignalTableTimer_Tick);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(756, 800);
            this.tabControl1.TabIndex = 3;
            // 
            // tabPage1
            // 
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(748, 774);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(748, 774);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // RTB
            // 
            this.RTB.Font = new System.Drawing.Font("Bahnschrift SemiBold", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.RTB.Location = new System.Drawing.Point(773, 22);
            this.RTB.Name = "RTB";
            this.RTB.Size = new System.Drawing.Size(756, 778);
            this.RTB.TabIndex = 5;
            this.RTB.Text = "";
            // 
            // CB_Transmit
            // 
            this.CB_Transmit.AutoSize = true;
            this.CB_Transmit.Location = new System.Drawing.Point(1012, 816);
            this.CB_Transmit.Name = "CB_Transmit";
            this.CB_Transmit.Size = new System.Drawing.Size(69, 17);
            this.CB_Transmit.TabIndex = 8;
            this.CB_Transmit.Text = "Transmit ";
            this.CB_Transmit.UseVisualStyleBackColor = true;
            // 
            // CB_Recieve
            // 
            this.CB_Recieve.AutoSize = true;
            this.CB_Recieve.Location = new System.Drawing.Point(1142, 816);
            this.CB_Recieve.Name = "CB_Recieve";
            this.CB_Recieve.Size = new System.Drawing.Size(66, 17);
            this.CB_Recieve.TabIndex = 9;
            this.CB_Recieve.Text = "Recieve";
            this.CB_Recieve.UseVisualStyleBackColor = true;
            // 
            // ClearLog
            // 
            this.ClearLog.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.ClearLog.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.ClearLog.Location = new System.Drawing.Point(1396, 816);
            this.ClearLog.Name = "ClearLog";
            this.ClearLog.Size = new System.Drawing.Size(133, 31);
            this.ClearLog.TabIndex = 12;
            this.ClearLog.Text = "Clear Log";
            this.ClearLog.UseVisualStyleBackColor = true;
            this.ClearLog.Click += new System.EventHandler(this.ClearLog_Click);
            // 
            // CMB_CANSpeed
            // 
            this.CMB_CANSpeed.BackColor = System.Drawing.SystemColors.Window;
            this.CMB_CANSpeed.FormattingEnabled = true;
            this.CMB_CANSpeed.Items.AddRange(new object[] {
            "1MBPS",
            "800KBPS",
            "500KBPS",
            "400KBPS",
            "250KBPS",
            "200KBPS",
            "125KBPS",
            "100KBPS",
            "50KBPS",
            "20KBPS",
            "10KBPS",
            "5KBPS"});
            this.CMB_CANSpeed.Location = new System.Drawing.Point(1709, 192);
            this.CMB_CANSpeed.Margin = new System.Windows.Forms.Padding(2);
            this.CMB_CANSpeed.Name = "CMB_CANSpeed";
            this.CMB_CANSpeed.Size = new System.Drawing.Size(161, 21);
            this.CMB_CANSpeed.TabIndex = 13;
            // 
            // CMB_CANMode
            // 
            this.CMB_CANMode.BackColor = System.Drawing.SystemColors.Window;
            this.CMB_CANMode.FormattingEnabled = true;
            this.CMB_CANMode.Items.AddRange(new object[] {
            "NORMAL",
            "LOOPBACK",
            "SILENT",
            "LOOPBACK_SILENT"});
            this.CMB_CANMode.Location = new System.Drawing.Point(1709, 240);
            this.CMB_CANMode.Margin = new System.Windows.Forms.Padding(2);
            this.CMB_CANMode.Name = "CMB_CANMode";
            this.CMB_CANMode.Size = new System.Drawing.Size(161, 21);
            this.CMB_CANMode.TabIndex = 14;
            // 
            // CMB_CANFrame
            // 
            this.CMB_CANFrame.BackColor = System.Drawing.SystemColors.Window;
            this.CMB_CANFrame.FormattingEnabled = true;
            this.CMB_CANFrame.Items.AddRange(new object[] {
            "STANDARD",
            "EXTENDED"});
            this.CMB_CANFrame.Location = new System.Drawing.Point(1709, 288);
            this.CMB_CANFrame.Margin = new System.Windows.Forms.Padding(2);
            this.CMB_CANFrame.Name = "CMB_CANFrame";
            this.CMB_CANFrame.Size = new System.Drawing.Size(161, 21);
            this.CMB_CANFrame.TabIndex = 15;
            // 
            // CB_ENABLE_LOG
            // 
            this.CB_ENABLE_LOG.AutoSize = true;
            this.CB_ENABLE_LOG.Location = new System.Drawing.Point(833, 816);
            this.CB_ENABLE_LOG.Name = "CB_ENABLE_LOG";
            this.CB_ENABLE_LOG.Size = new System.Drawing.Size(80, 17);
            this.CB_ENABLE_LOG.TabIndex = 16;
            this.CB_ENABLE_LOG.Text = "Enable Log";
            this.CB_ENABLE_LOG.UseVisualStyleBackColor = true;
            // 
            // CMB_ECUPORT
            // 
            this.CMB_ECUPORT.BackColor = System.Drawing.SystemColors.Window;
            this.CMB_ECUPORT.FormattingEnabled = true;
            this.CMB_ECUPORT.Location = new System.Drawing.Point(1709, 337);
            this.CMB_ECUPORT.Margin = new System.Windows.Forms.Padding(2);
            this.CMB_ECUPORT.Name = "CMB_ECUPORT";
            this.CMB_ECUPORT.Size = new System.Drawing.Size(161, 21);
            this.CMB_ECUPORT.TabIndex = 17;
            // 
            // UpdateSettings
            // 
            this.UpdateSettings.AccessibleRole = System.Windows.Forms.AccessibleRole.TitleBar;
            this.UpdateSettings.BackColor = System.Drawing.Color.Silver;
            this.UpdateSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.UpdateSettings.Location = new System.Drawing.Point(1709, 426);
            this.UpdateSettings.Margin = new System.Windows.Forms.Padding(2);
            this.UpdateSettings.Name = "UpdateSettings";
            this.UpdateSettings.Size = new System.Drawing.Size(161, 39);
            this.UpdateSettings.TabIndex = 18;
            this.UpdateSettings.Text = "Update Settings";
            this.UpdateSettings.UseVisualStyleBackColor = false;
            this.UpdateSettings.Click += new System.EventHandler(this.UpdateSettings_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(1568, 191);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(93, 18);
            this.label1.TabIndex = 19;
            this.label1.Text = "CAN SPEED";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(1568, 240);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(89, 18);
            this.label2.TabIndex = 20;
            this.label2.Text = "CAN MODE";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(1568, 288);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(96, 18);
            this.label3.TabIndex = 21;
            this.label3.Text = "CAN FRAME";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(1565, 336);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(84, 18);
            this.label4.TabIndex = 22;
            this.label4.Text = "ECU PORT";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(1565, 386);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(82, 18);
            this.label5.TabIndex = 23;
            this.label5.Text = "ATE PORT";
            // 
            // CAN_SIMULATOR
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSlateGray;
            this.ClientSize = new System.Drawing.Size(1925, 690);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.UpdateSettings);
            this.Controls.Add(this.CMB_ECUPORT);
            this.Controls.Add(this.CB_ENABLE_LOG);
            this.Controls.Add(this.CMB_CANFrame);
            this.Controls.Add(this.CMB_CANMode);
            this.Controls.Add(this.CMB_CANSpeed);
            this.Controls.Add(this.ClearLog);
            this.Controls.Add(this.CB_Recieve);
            this.Controls.Add(this.CB_Transmit);
            this.Controls.Add(this.RTB);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.SelectCanDBC);
            this.Controls.Add(this.CMB_COMPORTS);
            this.Controls.Add(this.COM_CONNECT);
            this.Name = "CAN_SIMULATOR";
            this.Text = "CAN_SIMULATOR";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CAN_SIMULATOR_FormClosing);
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button SelectCanDBC;

        private System.IO.Ports.SerialPort serialPort1;

        private System.Windows.Forms.Timer PortListTimer;

        private System.Windows.Forms.ComboBox CMB_COMPORTS;

        private System.Windows.Forms.Button COM_CONNECT;

        private System.Windows.Forms.Timer SignalTableTimer;

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.RichTextBox RTB;
        private System.Windows.Forms.CheckBox CB_Transmit;
        private System.Windows.Forms.CheckBox CB_Recieve;
        private System.Windows.Forms.Button ClearLog;
        private System.Windows.Forms.ComboBox CMB_CANSpeed;
        private System.Windows.Forms.ComboBox CMB_CANMode;
        private System.Windows.Forms.ComboBox CMB_CANFrame;
        private System.Windows.Forms.CheckBox CB_ENABLE_LOG;
        private System.Windows.Forms.ComboBox CMB_ECUPORT;
        private System.Windows.Forms.Button UpdateSettings;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
    }
}
