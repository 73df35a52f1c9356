// Stand-in for the DevExpress grid members that CydaBex's deal area uses: a column's DisplayFormat
// (DevExpress.Utils.FormatInfo) and GridView.GetFocusedRow (the data item of the current row).
using DevExpress.Utils;

namespace DevExpress.Utils
{
    public enum FormatType { None, Numeric, DateTime, Custom }

    /// <summary>How a column shows its values: a .NET format string such as "0.00" or "HH:mm:ss".</summary>
    public partial class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = string.Empty;
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public partial class GridColumn
    {
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
        /// <summary>The data source item of the focused row, or null when there is none.</summary>
        public object GetFocusedRow()
        {
            System.Windows.Forms.DataGridViewRow row = GridControl == null ? null : GridControl.Grid.CurrentRow;
            return row == null ? null : row.DataBoundItem;
        }
    }
}
