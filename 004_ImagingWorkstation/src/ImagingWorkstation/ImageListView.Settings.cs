using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace ImagingWorkstation
{
    public partial class ImageListView
    {
        /// <summary>Device address used when no device has announced itself (Config.xml DeviceIp).</summary>
        public static string DefaultDeviceIp = "127.0.0.1";

        /// <summary>The device lists start empty, so that the device dialogs also work before the main screen opens.</summary>
        static ImageListView()
        {
            ipArray = new List<string>();
            nameArray = new List<string>();
            useIp = DefaultDeviceIp;
        }

        /// <summary>
        /// Reads the settings of the main screen from Config.xml: the diagnosis labels of both
        /// languages and the default device address; starts the lists of devices found empty.
        /// </summary>
        public static void LoadSettings()
        {
            ipArray = new List<string>();
            nameArray = new List<string>();
            XmlDocument doc = new XmlDocument();
            doc.Load(Application.StartupPath + "\\Config.xml");
            XmlNode root = doc.SelectSingleNode("ParamConfig");
            XmlNode ip = root.SelectSingleNode("DeviceIp");
            if (ip != null && ip.InnerText.Trim().Length > 0)
            {
                DefaultDeviceIp = ip.InnerText.Trim();
            }
            useIp = DefaultDeviceIp;
            diagList_CHN = ReadItems(root, "zh-CN");
            diagList_ENG = ReadItems(root, "en-US");
        }

        private static string[] ReadItems(XmlNode root, string lang)
        {
            List<string> items = new List<string>();
            foreach (XmlNode item in root.SelectNodes("DiagnosisList[@lang='" + lang + "']/Item"))
            {
                items.Add(item.InnerText);
            }
            return items.ToArray();
        }
    }
}
