using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace GUI.Properties
{
    [CompilerGenerated]
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.14.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)SettingsBase.Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string DbcFilePath
        {
            get
            {
                return (string)this["DbcFilePath"];
            }
            set
            {
                this["DbcFilePath"] = value;
            }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("250KBPS")]
        public string LastCANSpeed
        {
            get
            {
                return (string)this["LastCANSpeed"];
            }
            set
            {
                this["LastCANSpeed"] = value;
            }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("COM1")]
        public string LastusedCOMPort
        {
            get
            {
                return (string)this["LastusedCOMPort"];
            }
            set
            {
                this["LastusedCOMPort"] = value;
            }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("NORMAL")]
        public string LastCANMode
        {
            get
            {
                return (string)this["LastCANMode"];
            }
            set
            {
                this["LastCANMode"] = value;
            }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("EXTENDED")]
        public string LastCANFrame
        {
            get
            {
                return (string)this["LastCANFrame"];
            }
            set
            {
                this["LastCANFrame"] = value;
            }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("2041 104 000")]
        public string PartNumber
        {
            get
            {
                return (string)this["PartNumber"];
            }
            set
            {
                this["PartNumber"] = value;
            }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("004")]
        public string SerialNo
        {
            get
            {
                return (string)this["SerialNo"];
            }
            set
            {
                this["SerialNo"] = value;
            }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("Thermal Cycling")]
        public string TestName
        {
            get
            {
                return (string)this["TestName"];
            }
            set
            {
                this["TestName"] = value;
            }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("Example Test Laboratory")]
        public string TestVenue
        {
            get
            {
                return (string)this["TestVenue"];
            }
            set
            {
                this["TestVenue"] = value;
            }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("1.01")]
        public string ATPSWVersion
        {
            get
            {
                return (string)this["ATPSWVersion"];
            }
            set
            {
                this["ATPSWVersion"] = value;
            }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("xyz")]
        public string CheckSumATPSW
        {
            get
            {
                return (string)this["CheckSumATPSW"];
            }
            set
            {
                this["CheckSumATPSW"] = value;
            }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("1.02")]
        public string TestRigSWVersion
        {
            get
            {
                return (string)this["TestRigSWVersion"];
            }
            set
            {
                this["TestRigSWVersion"] = value;
            }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("abcd")]
        public string CheckSumTestRig
        {
            get
            {
                return (string)this["CheckSumTestRig"];
            }
            set
            {
                this["CheckSumTestRig"] = value;
            }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("1.03")]
        public string GUIVersion
        {
            get
            {
                return (string)this["GUIVersion"];
            }
            set
            {
                this["GUIVersion"] = value;
            }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("efgh")]
        public string ChecksumGUI
        {
            get
            {
                return (string)this["ChecksumGUI"];
            }
            set
            {
                this["ChecksumGUI"] = value;
            }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("cal01082026.xlsx")]
        public string CalibrationFile
        {
            get
            {
                return (string)this["CalibrationFile"];
            }
            set
            {
                this["CalibrationFile"] = value;
            }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("test.operator")]
        public string TestConductedBy
        {
            get
            {
                return (string)this["TestConductedBy"];
            }
            set
            {
                this["TestConductedBy"] = value;
            }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("COM2")]
        public string LastusedECUPort
        {
            get
            {
                return (string)this["LastusedECUPort"];
            }
            set
            {
                this["LastusedECUPort"] = value;
            }
        }
    }
}
