/*
 * Shows the quote table in a virtual-mode DataGridView whose cells are computed on demand from a
 * snapshot array of EntityCollection rows. RefreshGrid can be called from any thread; it swaps in
 * a new snapshot, restores focus and marks the row whose price just moved. CellValueNeeded and
 * CellFormatting then read that snapshot by row index. Focus moves made by the user go to
 * FormMain.AssetChanged, while moves made by code are muted by the settingFocus flag. The context
 * menu adds or removes the focused symbol on a worker task and refreshes afterwards.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using CydaBex.Entity;
using DevExpress.XtraEditors;

namespace CydaBex.baseForm
{
    /// <summary>
    /// The quote list shown in FormMain's panelCenter: every product (EntityColAll.ListCollection)
    /// or the user's collection (ListPortfoliosCollection, F10), kept current by the trade feed.
    /// The focused row is the main window's symbol; Enter or a double-click opens its chart.
    /// </summary>
    public partial class frmList : Form
    {
        /// <summary>
        /// One grid column: its header, its fill weight and a function that produces the cell text
        /// from a row.
        /// </summary>
        private struct Column
        {
            public string Caption;
            public int Width;
            public Func<EntityCollection, string> Text;
            public Column(string caption, int width, Func<EntityCollection, string> text)
            {
                Caption = caption;
                Width = width;
                Text = text;
            }
        }

        /// <summary>
        /// Order here is the grid's column order, since cells look up their column by index.
        /// Formatting matches by caption, so the captions must stay as written. A Close of 0 marks
        /// a product with no trade and shows "--"; for example, HighLow 0.0123 shows as 1.23%.
        /// </summary>
        private static readonly Column[] columns =
        {
            new Column("序号", 50, c => c.RowNum.ToString()),
            new Column("代码", 80, c => c.Symbol),
            new Column("名称", 90, c => c.Name),
            new Column("最新", 70, c => Price(c, c.Close)),
            new Column("涨跌", 70, c => c.Close == 0 ? "--" : c.Mixed.ToString("0.00")),
            new Column("涨幅", 70, c => c.Close == 0 ? "--" : (c.HighLow * 100).ToString("0.00") + "%"),
            new Column("成交量", 80, c => c.Volume.ToString("0")),
            new Column("成交额(万)", 90, c => c.TradedMoney.ToString("0.00")),
            new Column("今开", 70, c => Price(c, c.Open)),
            new Column("最高", 70, c => Price(c, c.High)),
            new Column("最低", 70, c => Price(c, c.Low)),
            new Column("昨收", 70, c => c.PreClose.ToString("0.00")),
            new Column("换手率", 70, c => c.TurnoverRate < 0 ? "--" : (c.TurnoverRate * 100).ToString("0.00") + "%"),
            new Column("外盘", 70, c => c.ActiveBuy.ToString()),
            new Column("内盘", 70, c => c.ActiveSell.ToString()),
            new Column("流通市值(万)", 100, c => c.CirculationValue.ToString("0.00")),
            new Column("总市值(万)", 100, c => c.MarketValue.ToString("0.00")),
        };

        /// <summary>A grid that leaves Enter to the main window (it opens the chart) instead of moving down a row.</summary>
        private class ListGrid : DataGridView
        {
            protected override bool ProcessDialogKey(Keys keyData)
            {
                // Masking with KeyCode catches Enter with any modifier, so the grid never handles
                // it as a dialog key.
                return (keyData & Keys.KeyCode) == Keys.Enter ? false : base.ProcessDialogKey(keyData);
            }

            protected override void OnKeyDown(KeyEventArgs e)
            {
                // Enter also skips the grid's own key-down handling.
                if (e.KeyCode != Keys.Enter)
                {
                    base.OnKeyDown(e);
                }
            }
        }

        private ListGrid gridControl1;
        private Label lblAll;
        private Label lblCollection;
        private ContextMenuStrip menuPortfolio;
        private ToolStripMenuItem menuAdd;
        private ToolStripMenuItem menuDelete;
        /// <summary>The rows shown, taken from the list on each refresh.</summary>
        private EntityCollection[] rows = new EntityCollection[0];
        /// <summary>
        /// Chooses which EntityColAll list RefreshGrid snapshots.
        /// </summary>
        private bool isCollection;
        /// <summary>
        /// True while code moves the current cell, so CurrentCellChanged does not report that move
        /// to the main window.
        /// </summary>
        private bool settingFocus;
        /// <summary>
        /// Symbol and sign of the last recorded price move. They persist until a refresh finds a
        /// new oldRow, so the highlight stays on that row until then.
        /// </summary>
        private string changedSymbol;
        private int changedDirection;

        public frmList()
        {
            InitializeComponent();
        }

        /// <summary>The row before the latest trade (symbol and last price).</summary>
        public EntityCollection oldRow { get; set; }

        /// <summary>True while the user's collection is shown.</summary>
        public bool IsCollection
        {
            get { return isCollection; }
        }

        /// <summary>
        /// Builds the controls in code. The grid is virtual and read-only, with one non-sortable
        /// column per entry of columns, and each Width is used as a relative fill weight.
        /// </summary>
        private void InitializeComponent()
        {
            Color back = Color.FromArgb(35, 35, 35);
            this.gridControl1 = new ListGrid();
            this.lblAll = new Label();
            this.lblCollection = new Label();
            this.menuPortfolio = new ContextMenuStrip();
            this.menuAdd = new ToolStripMenuItem("加入自选");
            this.menuDelete = new ToolStripMenuItem("删除自选");
            Panel panelTab = new Panel { Dock = DockStyle.Top, Height = 26, BackColor = Color.FromArgb(45, 45, 45) };
            this.lblAll.Text = "行情列表";
            this.lblAll.Name = "lblAll";
            this.lblAll.SetBounds(6, 4, 90, 20);
            this.lblAll.Cursor = Cursors.Hand;
            this.lblAll.Click += (s, e) => ShowCollection(false);
            this.lblCollection.Text = "自选(F10)";
            this.lblCollection.Name = "lblCollection";
            this.lblCollection.SetBounds(100, 4, 90, 20);
            this.lblCollection.Cursor = Cursors.Hand;
            this.lblCollection.Click += (s, e) => ShowCollection(true);
            panelTab.Controls.Add(this.lblAll);
            panelTab.Controls.Add(this.lblCollection);

            this.menuAdd.Name = "menuAdd";
            this.menuAdd.Click += (s, e) => ChangePortfolio(true);
            this.menuDelete.Name = "menuDelete";
            this.menuDelete.Click += (s, e) => ChangePortfolio(false);
            this.menuPortfolio.Items.AddRange(new ToolStripItem[] { this.menuAdd, this.menuDelete });
            this.menuPortfolio.Opening += menuPortfolio_Opening;

            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Dock = DockStyle.Fill;
            this.gridControl1.VirtualMode = true;
            this.gridControl1.ReadOnly = true;
            this.gridControl1.AllowUserToAddRows = false;
            this.gridControl1.AllowUserToDeleteRows = false;
            this.gridControl1.AllowUserToResizeRows = false;
            this.gridControl1.RowHeadersVisible = false;
            this.gridControl1.MultiSelect = false;
            this.gridControl1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gridControl1.BackgroundColor = back;
            this.gridControl1.GridColor = Color.FromArgb(58, 58, 58);
            this.gridControl1.BorderStyle = BorderStyle.None;
            this.gridControl1.EnableHeadersVisualStyles = false;
            this.gridControl1.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(45, 45, 45);
            this.gridControl1.ColumnHeadersDefaultCellStyle.ForeColor = EntityColAll.ColorWhite;
            this.gridControl1.DefaultCellStyle.BackColor = back;
            this.gridControl1.DefaultCellStyle.ForeColor = EntityColAll.ColorWhite;
            this.gridControl1.DefaultCellStyle.SelectionBackColor = Color.FromArgb(73, 73, 73);
            this.gridControl1.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.gridControl1.RowTemplate.Height = 24;
            this.gridControl1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.gridControl1.ContextMenuStrip = this.menuPortfolio;
            foreach (Column column in columns)
            {
                this.gridControl1.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = column.Caption, FillWeight = column.Width, SortMode = DataGridViewColumnSortMode.NotSortable });
            }
            this.gridControl1.CellValueNeeded += gridControl1_CellValueNeeded;
            this.gridControl1.CellFormatting += gridControl1_CellFormatting;
            this.gridControl1.CurrentCellChanged += gridControl1_CurrentCellChanged;
            this.gridControl1.CellDoubleClick += gridControl1_CellDoubleClick;
            this.gridControl1.CellMouseDown += gridControl1_CellMouseDown;

            this.BackColor = back;
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(panelTab);
            this.Text = "frmList";
            SetTabStyle();
        }

        private static string Price(EntityCollection c, decimal price)
        {
            // No last trade or a zero price both show "--".
            return c.Close == 0 || price == 0 ? "--" : price.ToString("0.00");
        }

        /// <summary>Shows the user's collection (true) or every product (false).</summary>
        public void ShowCollection(bool collection)
        {
            isCollection = collection;
            SetTabStyle();
            RefreshGrid();
            // Only the collection view jumps to its first row and selects it in the main window;
            // the full list keeps the row that RefreshGrid re-focused.
            if (collection && rows.Length > 0)
            {
                SelectRow(0);
                FormMain.Instance.AssetChanged(rows[0].Symbol);
            }
        }

        private void SetTabStyle()
        {
            lblAll.ForeColor = isCollection ? EntityColAll.ColorWhite : Color.FromArgb(108, 189, 255);
            lblCollection.ForeColor = isCollection ? Color.FromArgb(108, 189, 255) : EntityColAll.ColorWhite;
        }

        /// <summary>Takes the rows from the shown list again and redraws them; from any thread.</summary>
        public void RefreshGrid()
        {
            // Without a handle BeginInvoke would throw, so refreshes that come this early are
            // dropped.
            if (IsDisposed || !IsHandleCreated)
            {
                return;
            }
            if (InvokeRequired)
            {
                // Asynchronous, so the calling thread does not wait for the UI.
                BeginInvoke(new Action(RefreshGrid));
                return;
            }
            EntityCollection old = oldRow;
            if (old != null)
            {
                EntityCollection now = Find(old.Symbol);
                changedSymbol = old.Symbol;
                // For example, an old Close of 10.00 and a new one of 10.05 give +1, which draws a
                // red backdrop; no matching row gives 0, which draws no backdrop.
                changedDirection = now == null ? 0 : Math.Sign(now.Close - old.Close);
                oldRow = null;
            }
            try
            {
                // ToArray copies the list before filtering, and null entries are skipped so later
                // lookups by row never meet null.
                rows = (isCollection ? EntityColAll.ListPortfoliosCollection : EntityColAll.ListCollection).ToArray().Where(x => x != null).ToArray();
            }
            catch (ArgumentException)
            {
                // the list was being reloaded; the next refresh takes it
                return;
            }
            // Reads the symbol at the current row index of the new snapshot, before the row-count
            // change can move the current cell.
            string focused = FocusedSymbol();
            // Changing RowCount can move the current cell; the flag keeps that move from reaching
            // AssetChanged.
            settingFocus = true;
            if (gridControl1.RowCount != rows.Length)
            {
                gridControl1.RowCount = rows.Length;
            }
            settingFocus = false;
            if (focused != null)
            {
                GridView1FocusChanged(focused);
            }
            // In virtual mode the redraw asks CellValueNeeded for every visible cell again, so
            // changed prices appear.
            gridControl1.Invalidate();
        }

        private EntityCollection Find(string symbol)
        {
            return rows.FirstOrDefault(x => x.Symbol == symbol);
        }

        private string FocusedSymbol()
        {
            DataGridViewCell cell = gridControl1.CurrentCell;
            // Null when nothing is focused or the index lies beyond the snapshot.
            if (cell == null || cell.RowIndex < 0 || cell.RowIndex >= rows.Length)
            {
                return null;
            }
            return rows[cell.RowIndex].Symbol;
        }

        private void gridControl1_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Indexes beyond the snapshot are left blank.
            if (e.RowIndex < rows.Length)
            {
                e.Value = columns[e.ColumnIndex].Text(rows[e.RowIndex]);
            }
        }

        private void gridControl1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= rows.Length)
            {
                return;
            }
            EntityCollection c = rows[e.RowIndex];
            // Styling is chosen by header text, not by column index.
            string caption = columns[e.ColumnIndex].Caption;
            if (caption == "名称" || caption == "代码")
            {
                e.CellStyle.ForeColor = Color.FromArgb(246, 188, 1);
                e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            }
            else if (caption == "最新" || caption == "涨跌" || caption == "涨幅")
            {
                e.CellStyle.ForeColor = ColorOf(c, c.Close);
                // Only the 最新 cell of the last moved symbol gets the backdrop: red for a rise,
                // green for a fall.
                if (caption == "最新" && c.Symbol == changedSymbol && changedDirection != 0)
                {
                    // the last trade's row: its price on the colour of the move
                    e.CellStyle.BackColor = changedDirection > 0 ? Color.FromArgb(120, 30, 40) : Color.FromArgb(30, 90, 30);
                }
            }
            else if (caption == "今开" || caption == "最高" || caption == "最低")
            {
                e.CellStyle.ForeColor = ColorOf(c, caption == "今开" ? c.Open : caption == "最高" ? c.High : c.Low);
            }
            // Selected cells keep their price colour instead of the default selection colour.
            e.CellStyle.SelectionForeColor = e.CellStyle.ForeColor;
        }

        private static Color ColorOf(EntityCollection c, decimal price)
        {
            // Prices are coloured against the previous close. For example, with PreClose 10.00, a
            // price of 10.50 gives ColorUp and 9.50 gives ColorDown, while 10.00 or no trade gives
            // white.
            if (c.Close == 0 || price == 0 || price == c.PreClose)
            {
                return EntityColAll.ColorWhite;
            }
            return price > c.PreClose ? EntityColAll.ColorUp : EntityColAll.ColorDown;
        }

        private void gridControl1_CurrentCellChanged(object sender, EventArgs e)
        {
            string symbol = FocusedSymbol();
            // Skipped while code is moving focus, and before the main window exists.
            if (settingFocus || symbol == null || FormMain.Instance == null)
            {
                return;
            }
            FormMain.Instance.AssetChanged(symbol);
        }

        private void gridControl1_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A right click selects the row first, so the context menu and the main window act on
            // the clicked product.
            if (e.Button == MouseButtons.Right && e.RowIndex >= 0 && e.RowIndex < rows.Length)
            {
                SelectRow(e.RowIndex);
                FormMain.Instance.AssetChanged(rows[e.RowIndex].Symbol);
            }
        }

        private void gridControl1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.RowIndex < rows.Length)
            {
                SelectRow(e.RowIndex);
                // A double-click behaves like Enter: it focuses the row, then opens its chart.
                GridViewEnter();
            }
        }

        /// <summary>Moves the focused row to the symbol (the main window changed it).</summary>
        public void GridView1FocusChanged(string symbol)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(GridView1FocusChanged), symbol);
                return;
            }
            // A symbol that is not in the shown list leaves focus where it is.
            int index = Array.FindIndex(rows, x => x.Symbol == symbol);
            if (index >= 0)
            {
                SelectRow(index);
            }
        }

        private void SelectRow(int index)
        {
            if (index >= gridControl1.RowCount)
            {
                return;
            }
            // Callers announce the symbol themselves where needed, so this move made by code must
            // not trigger AssetChanged.
            settingFocus = true;
            try
            {
                DataGridViewCell cell = gridControl1.Rows[index].Cells[0];
                if (gridControl1.CurrentCell != cell)
                {
                    gridControl1.CurrentCell = cell;
                }
                gridControl1.Rows[index].Selected = true;
            }
            finally
            {
                settingFocus = false;
            }
        }

        /// <summary>Opens the chart of the focused row (Enter, double-click).</summary>
        public void GridViewEnter()
        {
            string symbol = FocusedSymbol();
            if (symbol != null)
            {
                FormMain.Instance.ShowKline(symbol);
            }
        }

        private void menuPortfolio_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string symbol = FocusedSymbol();
            // No menu appears without a focused row or a logged-in user.
            if (symbol == null || !ConstUser.Success)
            {
                e.Cancel = true;
                return;
            }
            // Only the matching item is offered: add when the symbol is not in the collection,
            // delete when it is.
            bool inCollection = EntityColAll.ListPortfoliosCollection.Any(x => x.Symbol == symbol);
            menuAdd.Visible = !inCollection;
            menuDelete.Visible = inCollection;
        }

        /// <summary>Adds the focused symbol to the user's collection or removes it, then reloads the collection.</summary>
        private void ChangePortfolio(bool add)
        {
            // The symbol is taken on the UI thread before the task starts, so a later focus change
            // does not alter which product is sent.
            string symbol = FocusedSymbol();
            if (symbol == null)
            {
                return;
            }
            Task.Factory.StartNew(() =>
            {
                EntityCallBackInfo info = add ? BLLClass.AddPortfolio(symbol) : BLLClass.DeletePortfolio(symbol);
                if (info.Success)
                {
                    // The flag is updated on the full list, then the collection is reloaded from
                    // the server before the grid and chart refresh.
                    EntityCollection col = EntityColAll.ListCollection.Find(x => x.Symbol == symbol);
                    if (col != null)
                    {
                        col.IsSelected = add;
                    }
                    BLLClass.GetPortfolios();
                    RefreshGrid();
                    FormMain.Instance.RefreshKline();
                }
                else
                {
                    // Failures show the server's message on the UI thread.
                    BeginInvoke(new Action(() => XtraMessageBox.Show(info.Msg, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information)));
                }
            });
        }
    }
}
