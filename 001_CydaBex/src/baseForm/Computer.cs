/*
 * A lazily created singleton that gathers machine details. It reads from WMI classes,
 * Environment.OSVersion and the Windows registry. The constructor fills MacAddress, SystemType,
 * VersionString and ProuctName once, so their values stay fixed for the life of the process. Each
 * WMI reader catches every exception and returns "unknow". The registry reader returns "Unknown"
 * instead.
 */
using System;
using System.Management;
using Microsoft.Win32;

namespace CydaBex.baseForm
{
    /// <summary>
    /// 电脑基础信息类
    /// </summary>
    public class Computer
    {
        #region 静态的实例化对象
        private static Computer _instance;

        /// <summary>
        /// Builds the instance on first access. The constructor runs WMI queries, so that first
        /// access can be noticeably slow.
        /// </summary>
        public static Computer Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Computer();
                }

                return Computer._instance;
            }
        }
        #endregion

        #region 属性

        public string CpuID;

        /// <summary>
        /// 物理地址
        /// </summary>
        public string MacAddress;

        public string DiskID;

        public string IpAddress;

        public string SystemType;

        public string VersionString;

        public string ProuctName;
        #endregion

        #region 构造方法
        /// <summary>
        /// Protected, so outside code reaches the data only through Instance or through a subclass.
        /// </summary>
        protected Computer()
        {
            this.MacAddress = GetMacAddress();
            this.SystemType = GetSystemType();
            this.VersionString = GetVersionString();
            this.ProuctName = GetProuctName();
        }
        #endregion

        #region 获取电脑特征信息

        private string GetCpuID()
        {
            try
            {
                //获取CPU序列号 
                string cpuInfo = "";
                ManagementClass managementClass = new ManagementClass("Win32_Processor");
                ManagementObjectCollection managementObjectCollection = managementClass.GetInstances();
                // Each pass overwrites cpuInfo, so on a multi-processor machine the last
                // ProcessorId wins. With no instances the result is "".
                foreach (ManagementObject obj in managementObjectCollection)
                {
                    cpuInfo = obj.Properties["ProcessorId"].Value.ToString();
                }
                managementObjectCollection = null;
                managementClass = null;
                return cpuInfo;
            }
            catch
            {
                return "unknow";
            }
        }

        private string GetMacAddress()
        {
            try
            {
                //获取网卡硬件地址 
                string mac = "";
                ManagementClass managementClass = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection managementObjectCollection = managementClass.GetInstances();
                foreach (ManagementObject managementObject in managementObjectCollection)
                {
                    // Only adapters with IP enabled count. The break means the first such adapter
                    // supplies the MAC.
                    if ((bool)managementObject["IPEnabled"])
                    {
                        mac = managementObject["MacAddress"].ToString();
                        break;
                    }
                }
                managementObjectCollection = null;
                managementClass = null;
                return mac;
            }
            catch
            {
                return "unknow";
            }
        }

        private string GetIPAddress()
        {
            try
            {
                //获取IP地址 
                string st = "";
                ManagementClass managementClass = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection managementObjectCollection = managementClass.GetInstances();
                foreach (ManagementObject managementObject in managementObjectCollection)
                {
                    if ((bool)managementObject["IPEnabled"])
                    {
                        // Takes the first entry of the adapter's address array from the first
                        // IP-enabled adapter.
                        Array ar = (Array)(managementObject.Properties["IpAddress"].Value);
                        st = ar.GetValue(0).ToString();
                        break;
                    }
                }
                managementObjectCollection = null;
                managementClass = null;
                return st;
            }
            catch
            {
                return "unknow";
            }
        }

        private string GetDiskID()
        {
            try
            {
                //获取硬盘ID 
                String HDid = "";
                ManagementClass managementClass = new ManagementClass("Win32_DiskDrive");
                ManagementObjectCollection managementObjectCollection = managementClass.GetInstances();
                foreach (ManagementObject managementObject in managementObjectCollection)
                {
                    // Reads the Model property, and the loop keeps the value from the last disk
                    // enumerated.
                    HDid = (string)managementObject.Properties["Model"].Value;
                }
                managementObjectCollection = null;
                managementClass = null;
                return HDid;
            }
            catch
            {
                return "unknow";
            }
        }

        private string GetSystemType()
        {
            try
            {
                String st = "";
                ManagementClass managementClass = new ManagementClass("Win32_ComputerSystem");
                ManagementObjectCollection managementObjectCollection = managementClass.GetInstances();
                foreach (ManagementObject managementObject in managementObjectCollection)
                {
                    // With several Win32_ComputerSystem instances the last one wins. Normally
                    // there is exactly one.
                    st = managementObject["SystemType"].ToString();
                }
                managementObjectCollection = null;
                managementClass = null;
                return st;
            }
            catch
            {
                return "unknow";
            }
        }
        private string GetVersionString()
        {
            OperatingSystem os = Environment.OSVersion;

            return os.VersionString;
        }

        private string GetProuctName()
        {

            // OpenSubKey returns null if the key is missing. GetValue then throws inside the try,
            // which produces "Unknown".
            RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion");
            String st = string.Empty;
            try
            {
                st = registryKey.GetValue("ProductName").ToString();
            }
            catch
            {
                st = "Unknown";
            }
            finally
            {
                // Closes the key only if it was actually opened.
                if (registryKey != null)
                    registryKey.Close();
            }

            return st; 
        }
        #endregion
    }
}
