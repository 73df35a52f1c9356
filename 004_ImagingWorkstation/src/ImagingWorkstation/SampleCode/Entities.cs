using System;

namespace ImagingWorkstation.SampleCode
{
    /// <summary>
    /// A row of the patient table. pt_Note is read from pt_Notes; pt_Diagnosis is what the
    /// forms write there.
    /// </summary>
    public class PATIENT
    {
        public int pk_pt;
        public string pt_PatientID;
        public string pt_Name;
        public string pt_Gender;
        public DateTime pt_BirthDate;
        public string pt_Phone;
        public string pt_Address;
        public string pt_Note;
        public string pt_Diagnosis;
        public DateTime pt_ArchiveDate;
    }

    /// <summary>
    /// A row of the images table.
    /// </summary>
    public class IMAGE
    {
        public int pk_ig;
        public int pk_pt;
        public int ig_Eyetype;
        public DateTime ig_ArchiveDate;
        public string ig_ImageNote;
        public string ig_FileName;
        public string ig_RelativePath;
    }
}
