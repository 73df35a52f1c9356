/*
 * Declares a dual COM interface, imported by its GUID, for a batch report object that gathers
 * several GridppReport objects and prints, previews or exports them together. Every member is
 * InternalCall, so managed code has no bodies here and each call goes to the COM object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace grproLib {
    /// <summary>
    /// FDual lets callers bind either through the vtable or through IDispatch by DispId. With
    /// ComImport, the member order must match the COM vtable, so reordering members breaks vtable
    /// calls.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("4ADC81A1-D181-45B7-9258-FB33B2125962")]
    [ComImport()]
    public interface IGRBatchReport {
        /// <summary>
        /// The getter and setter share DispId 1, as COM property get/put pairs do.
        /// </summary>
        [DispId(1)]
        bool UnionPageNo {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            [param: In()]
            set;
        }

        [DispId(2)]
        bool SamePageSetup {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(2)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(2)]
            [param: In()]
            set;
        }

        /// <summary>
        /// Report is marshaled as a COM interface pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        void Add([In, MarshalAs(UnmanagedType.Interface)] GridppReport Report);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        void RemoveAll();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        void Print([In, ComAliasName("grproLib.GRPrintGenerateStyle")] GRPrintGenerateStyle GenerateStyle, [In] bool ShowPrintDialog);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(16)]
        void PrintPreview([In, ComAliasName("grproLib.GRPrintGenerateStyle")] GRPrintGenerateStyle GenerateStyle, [In] bool ShowModal, [In] bool MaximizeWindow);

        /// <summary>
        /// FileName is marshaled as a BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(17)]
        bool ExportDirect([In, ComAliasName("grproLib.GRExportType")] GRExportType ExportType, [In, MarshalAs(UnmanagedType.BStr)] string FileName, [In] bool ShowOptionDlg, [In] bool DoneOpen);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(18)]
        bool Export([In] bool DoneOpen);

        /// <summary>
        /// The returned export option object is marshaled as a COM interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(19)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IGRExportOption PrepareExport([In, ComAliasName("grproLib.GRExportType")] GRExportType ExportType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(20)]
        void UnprepareExport();
    }
}
