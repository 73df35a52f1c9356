/*
 * Declares three integer-backed enumerations for a report viewer: toolbar control kinds,
 * measurement units, and viewer border styles. None of them holds state or logic.
 */
namespace grproLib {

  /// <summary>
  /// Every value is set explicitly, with gaps, and the declaration order differs from the numeric
  /// order, so adding a member never shifts existing numbers.
  /// </summary>
  public enum tagGRToolControlType2 {
    grdtctSep = 1,
    grdtctPrint = 2,
    grdtctPageSetup = 3,
    grdtctPrinterSetup = 4,
    grdtctPrintPreview = 40,
	grdtctPostLayout = 41,
    grdtctShowPreviewLine=42,
    grdtctFindTextBox = 30,
    grdtctFind = 31,
    grdtctFindAgain = 32,
    grdtctFindDlg = 33,
    grdtctPriorPage = 14,
    grdtctNextPage = 15,
    grdtctFirstPage = 16,
    grdtctLastPage = 17,
    grdtctCurPageNo = 18,
    grdtctClip = 20,
    grdtctExport = 5,
    grdtctMail = 6,
    grdtctSaveDocument = 7,
    grdtctClose = 19,
    grdtctRefresh = 21,
        grdtctExportXLS = 50,
        grdtctExportTXT = 51,
        grdtctExportHTM = 52,
        grdtctExportRTF = 53,
        grdtctExportPDF = 54,
        grdtctExportCSV = 55,
    grdtctExportIMG = 56, 
    grdtctExportXLSBtn = 60, 
    grdtctExportPDFBtn = 61
}

/// <summary>
/// Numbering starts at 1, so a zero value matches no member.
/// </summary>
public enum tagGRUnit  {
    grmuCm = 1,
    grmuInch = 2
}

 public enum tagGRViewerBorderStyle  {
    grvbsFixed3D = 1,
    grvbsFixedSingle = 2,
    grvbsNone = 3
}


}
