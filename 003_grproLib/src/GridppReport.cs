/*
 * Declares the COM report interfaces and enums: load a report template, set the detail grid
 * recordset's connection string and query, then show a print preview.
 */
using System.Runtime.InteropServices;

namespace grproLib {

    public enum GRPrintGenerateStyle {
        grpgsDefault = 1
    }

    public enum GRExportType {
        gretXLS = 1,
        gretTXT = 2,
        gretHTM = 3,
        gretRTF = 4,
        gretPDF = 5,
        gretCSV = 6,
        gretIMG = 7
    }

    /// <summary>
    /// IDispatch binding resolves each member by name when it is called, so the member names here
    /// must match the ones the COM object exposes.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IGRExportOption {
    }

    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IGRRecordset {
        string ConnectionString { get; set; }
        string QuerySQL { get; set; }
    }

    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IGRDetailGrid {
        IGRRecordset Recordset { get; }
    }

    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface GridppReport {
        bool LoadFromFile([In, MarshalAs(UnmanagedType.BStr)] string PathFile);
        IGRDetailGrid DetailGrid { get; }
        void PrintPreview([In] bool ShowModal);
    }
}
