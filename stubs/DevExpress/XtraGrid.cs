// Stand-in for DevExpress.XtraGrid (GridControl, GridView, GridColumn and their option objects).
// A GridControl is a read-only DataGridView that shows its DataSource's rows in the visible
// columns of its MainView, in VisibleIndex order, each column showing FieldName under Caption.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public partial class GridControl : Control, ISupportInitialize
    {
        private readonly DataGridView grid = new DataGridView();
        private BaseView mainView;
        private object dataSource;
        private int initLevel;

        public GridControl()
        {
            grid.Dock = DockStyle.Fill;
            // The whole grid is read-only, so no cell can be edited even where
            // OptionsColumn.AllowEdit is true. A DevExpress GridView lets users edit cells by
            // default.
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AllowUserToResizeRows = false;
            grid.AutoGenerateColumns = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.MultiSelect = false;
            grid.Click += (s, e) => OnClick(e);
            grid.DoubleClick += (s, e) => OnDoubleClick(e);
            grid.KeyDown += (s, e) => OnKeyDown(e);
            Controls.Add(grid);
        }

        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public ViewRepositoryCollection ViewCollection { get; } = new ViewRepositoryCollection();
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();

        /// <summary>The DataGridView that draws the rows.</summary>
        internal DataGridView Grid { get { return grid; } }

        public BaseView MainView
        {
            get { return mainView; }
            set { mainView = value; if (value != null) value.GridControl = this; Rebuild(); }
        }

        public object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; Rebuild(); }
        }

        public void RefreshDataSource()
        {
            Rebuild();
        }

        public void BeginInit() { initLevel++; }

        public void EndInit()
        {
            if (initLevel > 0) initLevel--;
            Rebuild();
        }

        /// <summary>Lays out the columns of the main view and binds the data source.</summary>
        internal void Rebuild()
        {
            GridView view = mainView as GridView;
            if (initLevel > 0 || view == null || (view.IsInitializing))
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new Action(Rebuild));
                return;
            }
            grid.DataSource = null;
            grid.Columns.Clear();
            foreach (GridColumn column in view.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex))
            {
                DataGridViewColumn gridColumn = column.ColumnEdit is RepositoryItemCheckEdit
                    ? (DataGridViewColumn)new DataGridViewCheckBoxColumn()
                    : new DataGridViewTextBoxColumn();
                gridColumn.Name = column.Name ?? column.FieldName;
                gridColumn.DataPropertyName = column.FieldName;
                gridColumn.HeaderText = column.Caption;
                gridColumn.Width = column.Width;
                gridColumn.ReadOnly = !column.OptionsColumn.AllowEdit;
                gridColumn.SortMode = column.OptionsColumn.AllowSort == DefaultBoolean.False ? DataGridViewColumnSortMode.NotSortable : DataGridViewColumnSortMode.Automatic;
                gridColumn.DefaultCellStyle.Alignment = AlignmentOf(column.AppearanceCell.TextOptions.HAlignment);
                gridColumn.DefaultCellStyle.Format = column.DisplayFormat.FormatString;
                gridColumn.HeaderCell.Style.Alignment = AlignmentOf(column.AppearanceHeader.TextOptions.HAlignment);
                grid.Columns.Add(gridColumn);
            }
            grid.AutoSizeColumnsMode = view.OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            // With the default IndicatorWidth of -1, the row headers here become 4 pixels wide. In
            // DevExpress, -1 means the indicator keeps its default width.
            grid.RowHeadersWidth = Math.Max(4, view.IndicatorWidth);
            if (view.RowHeight > 0) grid.RowTemplate.Height = view.RowHeight;
            if (view.Appearance.FocusedRow.Options.UseBackColor) grid.DefaultCellStyle.SelectionBackColor = view.Appearance.FocusedRow.BackColor;
            grid.DataSource = dataSource;
        }

        private static DataGridViewContentAlignment AlignmentOf(HorzAlignment alignment)
        {
            switch (alignment)
            {
                case HorzAlignment.Center: return DataGridViewContentAlignment.MiddleCenter;
                case HorzAlignment.Far: return DataGridViewContentAlignment.MiddleRight;
                default: return DataGridViewContentAlignment.MiddleLeft;
            }
        }
    }

    public partial class RepositoryItemCollection : Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items) { foreach (RepositoryItem item in items) Add(item); }
    }

    public partial class ViewRepositoryCollection : Collection<BaseView>
    {
        public void AddRange(BaseView[] views) { foreach (BaseView view in views) Add(view); }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public partial class BaseView : Component, ISupportInitialize
    {
        private int initLevel;

        public string Name { get; set; }

        public virtual GridControl GridControl { get; set; }

        internal bool IsInitializing { get { return initLevel > 0; } }

        public void BeginInit() { initLevel++; }

        public void EndInit()
        {
            if (initLevel > 0) initLevel--;
            GridControl?.Rebuild();
        }
    }

    public partial class CustomDrawEventArgs : EventArgs
    {
        public CustomDrawEventArgs(Graphics graphics, Rectangle bounds)
        {
            Graphics = graphics;
            Bounds = bounds;
        }

        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
        public bool Handled { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridViewAppearances
    {
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
    }

    public partial class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool EnableGroupPanelMenu { get; set; } = true;
    }

    public partial class GridOptionsView
    {
        public bool ColumnAutoWidth { get; set; } = true;
        /// <summary>
        /// This stub draws no group panel, column or footer menus, or auto-filter row. So this
        /// flag, GridOptionsMenu and OptionsColumnFilter change nothing shown here, while
        /// DevExpress uses them.
        /// </summary>
        public bool ShowGroupPanel { get; set; } = true;
    }

    public partial class GridView : BaseView
    {
        public GridView()
        {
            Columns = new GridColumnCollection(this);
        }

        public GridColumnCollection Columns { get; }
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public int IndicatorWidth { get; set; } = -1;
        public int RowHeight { get; set; } = -1;

        /// <summary>Number of data rows shown.</summary>
        public int RowCount
        {
            get { return GridControl == null ? 0 : GridControl.Grid.Rows.Count; }
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public partial class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowShowHide { get; set; } = true;
        public DefaultBoolean AllowSort { get; set; } = DefaultBoolean.Default;
        public bool FixedWidth { get; set; }
    }

    public partial class OptionsColumnFilter
    {
        public bool AllowAutoFilter { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool ImmediateUpdateAutoFilter { get; set; } = true;
    }

    public partial class GridColumn : Component
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public string FieldName { get; set; }
        /// <summary>
        /// Here Visible and VisibleIndex are independent: a column is shown only when Visible is
        /// true, whatever its VisibleIndex. In DevExpress, setting VisibleIndex to 0 or more also
        /// makes the column visible.
        /// </summary>
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; } = -1;
        public int Width { get; set; } = 75;
        public RepositoryItem ColumnEdit { get; set; }
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
    }

    public partial class GridColumnCollection : Collection<GridColumn>
    {
        private readonly GridView view;

        public GridColumnCollection(GridView view)
        {
            this.view = view;
        }

        public void AddRange(GridColumn[] columns)
        {
            foreach (GridColumn column in columns) Add(column);
        }

        /// <summary>
        /// Only adding a column rebuilds the grid in this stub. Removing or replacing one leaves
        /// the shown columns unchanged until the next rebuild, whereas DevExpress updates the view
        /// on every change to its columns.
        /// </summary>
        protected override void InsertItem(int index, GridColumn item)
        {
            base.InsertItem(index, item);
            view.GridControl?.Rebuild();
        }
    }
}
