/*
 * Keeps the doctors' login list in an XML file. Every call loads the whole file again. A lookup
 * returns the first Doctor element whose Name matches exactly. Changes save the whole document
 * back. Write2Xml appends an entry built from the mName and mPwd fields and stamps mArchiveDate.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace ImagingWorkstation
{
    /// <summary>
    /// The doctors who may log in, kept in Doctor.xml beside the program:
    /// &lt;DoctorList&gt;&lt;Doctor Name="..." Password="..." Date="..." /&gt;&lt;/DoctorList&gt;.
    /// </summary>
    public class Doctor
    {
        /// <summary>
        /// Built once when the object is made; every method below reads and writes this path.
        /// </summary>
        public string fileName = Application.StartupPath + "\\Doctor.xml";

        public string mName;
        public string mPwd;
        public string mArchiveDate;

        private XmlDocument Load()
        {
            XmlDocument doc = new XmlDocument();
            // Load throws when the file is missing or malformed; no method here catches the
            // exception.
            doc.Load(fileName);
            return doc;
        }

        private XmlElement Find(XmlDocument doc, string name)
        {
            // The document must have a DoctorList root; otherwise SelectSingleNode returns null
            // before the loop starts.
            foreach (XmlNode node in doc.SelectSingleNode("DoctorList").ChildNodes)
            {
                XmlElement element = node as XmlElement;
                // Text and comment nodes are skipped. The == comparison is ordinal and
                // case-sensitive, and the first match ends the search, so later duplicates are
                // never found.
                if (element != null && element.GetAttribute("Name") == name)
                {
                    return element;
                }
            }
            return null;
        }

        /// <summary>The doctor's password, or null when there is no such doctor.</summary>
        public string GetPassword(string name)
        {
            XmlElement element = Find(Load(), name);
            return element == null ? null : element.GetAttribute("Password");
        }

        public void SetPassword(string name, string pwd)
        {
            XmlDocument doc = Load();
            XmlElement element = Find(doc, name);
            // An unknown name changes nothing, and the file is not rewritten.
            if (element != null)
            {
                element.SetAttribute("Password", pwd);
                doc.Save(fileName);
            }
        }

        public void RemoveRecord(string name)
        {
            XmlDocument doc = Load();
            XmlElement element = Find(doc, name);
            if (element != null)
            {
                element.ParentNode.RemoveChild(element);
                doc.Save(fileName);
            }
        }

        /// <summary>Appends mName / mPwd with today's date as a new doctor.</summary>
        public void Write2Xml()
        {
            XmlDocument doc = Load();
            // HH is the 24-hour clock, so 2 pm is written as 14:00:00.
            mArchiveDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            XmlElement element = doc.CreateElement("Doctor");
            element.SetAttribute("Name", mName);
            element.SetAttribute("Password", mPwd);
            element.SetAttribute("Date", mArchiveDate);
            doc.SelectSingleNode("DoctorList").AppendChild(element);
            doc.Save(fileName);
        }
    }
}
