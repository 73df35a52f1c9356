using System;
using System.Windows.Forms;
using CydaBex.baseForm;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace CydaBex.DealForm
{
    /// <summary>What the deal area's forms share: their grids' columns and the hand-over of calls
    /// that arrive from feed and task threads to the UI thread.</summary>
    internal static class DealGrid
    {
        /// <summary>Gives the grid a view with one column per "caption|field[|format]".</summary>
        public static GridView Columns(GridControl grid, params string[] columns)
        {
            GridView view = new GridView();
            grid.MainView = view;
            for (int i = 0; i < columns.Length; i++)
            {
                string[] part = columns[i].Split('|');
                GridColumn column = new GridColumn { Caption = part[0], FieldName = part[1], Name = "col" + part[1], Visible = true, VisibleIndex = i };
                if (part.Length > 2)
                {
                    column.DisplayFormat.FormatString = part[2];
                }
                view.Columns.Add(column);
            }
            ComMethod.SetGridDisplay(view);
            view.OptionsView.ColumnAutoWidth = true;
            return view;
        }

        /// <summary>True when the call was handed to the control's UI thread (or the control is gone):
        /// the caller returns and the action runs there.</summary>
        public static bool OnUi(Control control, Action action)
        {
            if (control.IsDisposed)
            {
                return true;
            }
            if (control.InvokeRequired)
            {
                control.BeginInvoke(action);
                return true;
            }
            return false;
        }
    }
}
