using ImagingWorkstation.SampleCode;

namespace ImagingWorkstation
{
    /// <summary>The print preview of the selected images, as Printing makes it.</summary>
    public class Print : Printing
    {
        public Print(MyPictureBox[] pbArray, int pk_pt, int nMode, string sDoctor, PATIENT patient)
        {
            PrintingReport(pbArray, pk_pt, nMode, sDoctor, patient.pt_Name);
        }
    }
}
