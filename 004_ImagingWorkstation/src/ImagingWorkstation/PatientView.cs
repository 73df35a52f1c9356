/*
 * Lists patients from the database in a read-only grid and lets the user add, edit, delete,
 * filter, export and pick a patient whose images the owning image view then loads. Search is the
 * hub: it builds a query, binds the result to the grid and reselects a row, and every ribbon
 * action and child dialog close ends by calling it again. The field ps holds the last search
 * dialog, and its text boxes and period index stay in force as filters until Add, Refresh or Back
 * clears it. The fields highLightIndex and isCellClick, shared by Search and the cell-click
 * handler, decide which row is selected after each reload. Leaving the form always shows the Owner
 * form before this one is disposed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using ImagingWorkstation.SampleCode;
using System.Data;
using System.Data.OleDb;
using System.Xml;

namespace ImagingWorkstation
{
    public class PatientView : Form
    {
        /// <summary>
        /// The image view is stored before InitializeComponent, and the fixed size is set
        /// afterwards so it replaces whatever size the resources applied.
        /// </summary>
        public PatientView(ImageListView imvp)
        {
            imv = imvp;

            InitializeComponent();

            this.Size = new Size(1366, 768);
        }

        private IContainer components = null;
        /// <summary>
        /// The image view that opened this form; the selected patient key is read from it and
        /// written back to it.
        /// </summary>
        ImageListView imv = null;
        string strDBConfig = "";
        /// <summary>
        /// Whether the barcode button is enabled; Load sets it to true and the setting button
        /// toggles it.
        /// </summary>
        bool bBarcodeMode = false;
        /// <summary>
        /// Grid row that Search selects after binding; kept across reloads until a cell click or a
        /// match on the image view's patient changes it.
        /// </summary>
        int highLightIndex = 0;
        /// <summary>
        /// Set once the user clicks a cell, after which Search keeps the clicked row instead of
        /// seeking the image view's current patient.
        /// </summary>
        bool isCellClick = false;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a one-page ribbon with three groups; the group holding the barcode and setting
        /// buttons is hidden and both buttons have Visibility Never. The grid is read-only with
        /// full-row selection, fill-width columns and a context menu whose single item deletes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PatientView));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.ribbonControl1 = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.btnItemBack = new DevExpress.XtraBars.BarButtonItem();
            this.btnSearch = new DevExpress.XtraBars.BarButtonItem();
            this.btnItemAdd = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemGeneral = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemGallery = new DevExpress.XtraBars.BarButtonItem();
            this.btnItemModify = new DevExpress.XtraBars.BarButtonItem();
            this.btnItemDelete = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonEdit = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonSearch = new DevExpress.XtraBars.BarButtonItem();
            this.barCode = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonSetting = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup3 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.RpgSearch = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.defaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.drgPatientGridView = new System.Windows.Forms.DataGridView();
            this.CellContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.DeleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.drgPatientGridView)).BeginInit();
            this.CellContextMenuStrip.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ribbonControl1
            // 
            this.ribbonControl1.BackColor = System.Drawing.Color.FromArgb(207, 221, 238);
            this.ribbonControl1.ExpandCollapseItem.Id = 0;
            this.ribbonControl1.ExpandCollapseItem.Name = "";
            this.ribbonControl1.ForeColor = System.Drawing.Color.FromArgb(207, 221, 238);
            this.ribbonControl1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbonControl1.ExpandCollapseItem,
            this.btnItemBack,
            this.btnSearch,
            this.btnItemAdd,
            this.barButtonItemGeneral,
            this.barButtonItemGallery,
            this.btnItemModify,
            this.btnItemDelete,
            this.barButtonEdit,
            this.barButtonSearch,
            this.barCode,
            this.barButtonSetting});
            resources.ApplyResources(this.ribbonControl1, "ribbonControl1");
            this.ribbonControl1.MaxItemId = 18;
            this.ribbonControl1.Name = "ribbonControl1";
            this.ribbonControl1.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPage1});
            this.ribbonControl1.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office2010;
            this.ribbonControl1.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbonControl1.ShowExpandCollapseButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbonControl1.ShowPageHeadersMode = DevExpress.XtraBars.Ribbon.ShowPageHeadersMode.Show;
            this.ribbonControl1.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
            // 
            // btnItemBack
            // 
            resources.ApplyResources(this.btnItemBack, "btnItemBack");
            this.btnItemBack.Id = 1;
            this.btnItemBack.ItemAppearance.Normal.Font = ((System.Drawing.Font)(resources.GetObject("btnItemBack.ItemAppearance.Normal.Font")));
            this.btnItemBack.ItemAppearance.Normal.Options.UseFont = true;
            this.btnItemBack.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("btnItemBack.LargeGlyph")));
            this.btnItemBack.Name = "btnItemBack";
            this.btnItemBack.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnItemBack_ItemClick);
            // 
            // btnSearch
            // 
            resources.ApplyResources(this.btnSearch, "btnSearch");
            this.btnSearch.Id = 2;
            this.btnSearch.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("btnSearch.LargeGlyph")));
            this.btnSearch.Name = "btnSearch";
            // 
            // btnItemAdd
            // 
            resources.ApplyResources(this.btnItemAdd, "btnItemAdd");
            this.btnItemAdd.Id = 6;
            this.btnItemAdd.ItemAppearance.Normal.Font = ((System.Drawing.Font)(resources.GetObject("btnItemAdd.ItemAppearance.Normal.Font")));
            this.btnItemAdd.ItemAppearance.Normal.Options.UseFont = true;
            this.btnItemAdd.LargeGlyph = global::ImagingWorkstation.Properties.Resources.Users1;
            this.btnItemAdd.Name = "btnItemAdd";
            this.btnItemAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnItemAdd_ItemClick);
            // 
            // barButtonItemGeneral
            // 
            resources.ApplyResources(this.barButtonItemGeneral, "barButtonItemGeneral");
            this.barButtonItemGeneral.Id = 7;
            this.barButtonItemGeneral.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("barButtonItemGeneral.LargeGlyph")));
            this.barButtonItemGeneral.Name = "barButtonItemGeneral";
            // 
            // barButtonItemGallery
            // 
            resources.ApplyResources(this.barButtonItemGallery, "barButtonItemGallery");
            this.barButtonItemGallery.Id = 8;
            this.barButtonItemGallery.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("barButtonItemGallery.LargeGlyph")));
            this.barButtonItemGallery.Name = "barButtonItemGallery";
            // 
            // btnItemModify
            // 
            resources.ApplyResources(this.btnItemModify, "btnItemModify");
            this.btnItemModify.Id = 11;
            this.btnItemModify.ItemAppearance.Normal.Font = ((System.Drawing.Font)(resources.GetObject("btnItemModify.ItemAppearance.Normal.Font")));
            this.btnItemModify.ItemAppearance.Normal.Options.UseFont = true;
            this.btnItemModify.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("btnItemModify.LargeGlyph")));
            this.btnItemModify.Name = "btnItemModify";
            this.btnItemModify.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnItemModify_ItemClick);
            // 
            // btnItemDelete
            // 
            resources.ApplyResources(this.btnItemDelete, "btnItemDelete");
            this.btnItemDelete.Id = 12;
            this.btnItemDelete.ItemAppearance.Normal.Font = ((System.Drawing.Font)(resources.GetObject("btnItemDelete.ItemAppearance.Normal.Font")));
            this.btnItemDelete.ItemAppearance.Normal.Options.UseFont = true;
            this.btnItemDelete.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("btnItemDelete.LargeGlyph")));
            this.btnItemDelete.Name = "btnItemDelete";
            this.btnItemDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnItemDelete_ItemClick);
            // 
            // barButtonEdit
            // 
            resources.ApplyResources(this.barButtonEdit, "barButtonEdit");
            this.barButtonEdit.Id = 14;
            this.barButtonEdit.ItemAppearance.Normal.Font = ((System.Drawing.Font)(resources.GetObject("barButtonEdit.ItemAppearance.Normal.Font")));
            this.barButtonEdit.ItemAppearance.Normal.Options.UseFont = true;
            this.barButtonEdit.LargeGlyph = global::ImagingWorkstation.Properties.Resources.Modify;
            this.barButtonEdit.Name = "barButtonEdit";
            this.barButtonEdit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonEdit_ItemClick);
            // 
            // barButtonSearch
            // 
            resources.ApplyResources(this.barButtonSearch, "barButtonSearch");
            this.barButtonSearch.Id = 15;
            this.barButtonSearch.ItemAppearance.Normal.Font = ((System.Drawing.Font)(resources.GetObject("barButtonSearch.ItemAppearance.Normal.Font")));
            this.barButtonSearch.ItemAppearance.Normal.Options.UseFont = true;
            this.barButtonSearch.LargeGlyph = global::ImagingWorkstation.Properties.Resources.Search;
            this.barButtonSearch.Name = "barButtonSearch";
            this.barButtonSearch.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonSearch_ItemClick);
            // 
            // barCode
            // 
            resources.ApplyResources(this.barCode, "barCode");
            this.barCode.Id = 16;
            this.barCode.LargeGlyph = global::ImagingWorkstation.Properties.Resources.BarcodeInsert;
            this.barCode.Name = "barCode";
            this.barCode.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.barCode.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCode_ItemClick);
            // 
            // barButtonSetting
            // 
            resources.ApplyResources(this.barButtonSetting, "barButtonSetting");
            this.barButtonSetting.Id = 17;
            this.barButtonSetting.LargeGlyph = global::ImagingWorkstation.Properties.Resources.Settings;
            this.barButtonSetting.Name = "barButtonSetting";
            this.barButtonSetting.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.barButtonSetting.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonSetting_ItemClick);
            // 
            // ribbonPage1
            // 
            this.ribbonPage1.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup1,
            this.ribbonPageGroup3,
            this.RpgSearch});
            this.ribbonPage1.Name = "ribbonPage1";
            resources.ApplyResources(this.ribbonPage1, "ribbonPage1");
            // 
            // ribbonPageGroup1
            // 
            this.ribbonPageGroup1.ItemLinks.Add(this.btnItemBack);
            this.ribbonPageGroup1.ItemLinks.Add(this.btnItemModify);
            this.ribbonPageGroup1.Name = "ribbonPageGroup1";
            this.ribbonPageGroup1.ShowCaptionButton = false;
            // 
            // ribbonPageGroup3
            // 
            this.ribbonPageGroup3.ItemLinks.Add(this.btnItemAdd);
            this.ribbonPageGroup3.ItemLinks.Add(this.barButtonEdit);
            this.ribbonPageGroup3.ItemLinks.Add(this.btnItemDelete);
            this.ribbonPageGroup3.ItemLinks.Add(this.barButtonSearch);
            this.ribbonPageGroup3.Name = "ribbonPageGroup3";
            this.ribbonPageGroup3.ShowCaptionButton = false;
            // 
            // RpgSearch
            // 
            this.RpgSearch.ItemLinks.Add(this.barCode, true);
            this.RpgSearch.ItemLinks.Add(this.barButtonSetting);
            this.RpgSearch.Name = "RpgSearch";
            this.RpgSearch.ShowCaptionButton = false;
            this.RpgSearch.Visible = false;
            // 
            // defaultLookAndFeel1
            // 
            this.defaultLookAndFeel1.LookAndFeel.SkinName = "Office 2010 Blue";
            // 
            // drgPatientGridView
            // 
            this.drgPatientGridView.AllowUserToAddRows = false;
            this.drgPatientGridView.AllowUserToDeleteRows = false;
            this.drgPatientGridView.AllowUserToResizeColumns = false;
            this.drgPatientGridView.AllowUserToResizeRows = false;
            this.drgPatientGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.drgPatientGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.drgPatientGridView.BackgroundColor = System.Drawing.Color.FromArgb(207, 221, 238);
            this.drgPatientGridView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(207, 221, 238);
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.drgPatientGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.drgPatientGridView.ContextMenuStrip = this.CellContextMenuStrip;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.drgPatientGridView.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.drgPatientGridView, "drgPatientGridView");
            this.drgPatientGridView.EnableHeadersVisualStyles = false;
            this.drgPatientGridView.GridColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.drgPatientGridView.Name = "drgPatientGridView";
            this.drgPatientGridView.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(207, 221, 238);
            dataGridViewCellStyle3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.GradientActiveCaption;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.drgPatientGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(207, 221, 238);
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.Gray;
            this.drgPatientGridView.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.drgPatientGridView.RowTemplate.Height = 50;
            this.drgPatientGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.drgPatientGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.drgPatientGridView_CellClick);
            this.drgPatientGridView.CellContextMenuStripNeeded += new System.Windows.Forms.DataGridViewCellContextMenuStripNeededEventHandler(this.drgPatientGridView_CellContextMenuStripNeeded);
            this.drgPatientGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.drgPatientGridView_CellDoubleClick);
            this.drgPatientGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.drgPatientGridView_KeyDown);
            // 
            // CellContextMenuStrip
            // 
            this.CellContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DeleteToolStripMenuItem});
            this.CellContextMenuStrip.Name = "contextMenuStrip1";
            resources.ApplyResources(this.CellContextMenuStrip, "CellContextMenuStrip");
            // 
            // DeleteToolStripMenuItem
            // 
            this.DeleteToolStripMenuItem.Name = "DeleteToolStripMenuItem";
            resources.ApplyResources(this.DeleteToolStripMenuItem, "DeleteToolStripMenuItem");
            this.DeleteToolStripMenuItem.Click += new System.EventHandler(this.DeleteToolStripMenuItem_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.drgPatientGridView);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // PatientView
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(207, 221, 238);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.ribbonControl1);
            this.MaximizeBox = false;
            this.Name = "PatientView";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.PatientView_FormClosed);
            this.Load += new System.EventHandler(this.PatientView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.drgPatientGridView)).EndInit();
            this.CellContextMenuStrip.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl1;
        private DevExpress.XtraBars.BarButtonItem btnItemBack;
        private DevExpress.XtraBars.BarButtonItem btnSearch;
        private DevExpress.XtraBars.BarButtonItem btnItemAdd;
        private DevExpress.XtraBars.BarButtonItem barButtonItemGeneral;
        private DevExpress.XtraBars.BarButtonItem barButtonItemGallery;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup RpgSearch;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup3;
        private DevExpress.XtraBars.BarButtonItem btnItemModify;
        private DevExpress.XtraBars.BarButtonItem btnItemDelete;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel1;
        private System.Windows.Forms.DataGridView drgPatientGridView;
        private System.Windows.Forms.Panel panel1;
        private DevExpress.XtraBars.BarButtonItem barButtonEdit;
        private DevExpress.XtraBars.BarButtonItem barButtonSearch;
        private DevExpress.XtraBars.BarButtonItem barCode;
        private DevExpress.XtraBars.BarButtonItem barButtonSetting;
        private System.Windows.Forms.ContextMenuStrip CellContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem DeleteToolStripMenuItem;

        /// <summary>
        /// Doubles each single quote so a typed value stays inside the quoted LIKE pattern, e.g.
        /// O'Neil becomes O''Neil; null passes through as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// The query text depends on the language state: when it is true the columns get English
        /// aliases and gender is mapped to 'male' or 'female' by comparison with one stored
        /// literal; otherwise the stored gender is shown under localized aliases. Both versions
        /// keep pk_pt, which the grid hides but every handler reads to find the patient.
        /// </summary>
        public void Search()
        {
            string strSelect = "";
            if (Language.getInstance().getLanguageState())
            {
                // Age counts whole years from a month difference: a patient 59 months older than
                // now gives int(59 / 12) = 4. The Images column is a correlated count of image
                // rows sharing the patient key.
                strSelect = "SELECT pt_PatientID AS ID, pt_Name AS Name, iif( pt_Gender='男', 'male', 'female') AS Gender, int((year(now) * 12 + month(now) -  year(pt_BirthDate) * 12  - month(pt_BirthDate)) / 12) AS Age, (select count(images.pk_pt) from images where images.pk_pt=patient.pk_pt) AS Images, pt_Phone AS Telephone,pt_Notes AS Diagnosis,pt_ArchiveDate AS CreateDate, pt_Address AS Address,PATIENT.pk_pt from patient where 1=1";
            }
            else
            {
                strSelect = "SELECT pt_PatientID AS ID, pt_Name AS 姓名, pt_Gender AS 性别, int((year(now) * 12 + month(now) -  year(pt_BirthDate) * 12  - month(pt_BirthDate)) / 12) AS 年龄, (select count(images.pk_pt) from images where images.pk_pt=patient.pk_pt) AS 图片数量, pt_Phone AS 电话,pt_Notes AS 诊断信息,pt_ArchiveDate AS 建档日期, pt_Address AS 地址,pk_pt from patient where 1=1";
            }
            // Filters apply only while a search dialog is held; an empty ID or name adds no
            // condition.
            if (ps != null)
            {
                if (ps.txtID != "")
                {
                    strSelect += " AND pt_PatientID  LIKE '%" + EscapeSql(ps.txtID) + "%'";
                }
                if (ps.txtName != "")
                {
                    strSelect += " AND pt_Name LIKE '%" + EscapeSql(ps.txtName) + "%'";
                }

                // Period index 1 to 6 keeps patients archived within the last day, week, month,
                // three months, six months or year; any other index adds no date condition. The
                // cutoff is written with the culture's short date format.
                if (ps.combIndex == 1)
                {
                    strSelect += " AND cdate(pt_ArchiveDate) > '" + DateTime.Now.AddDays(-1).ToShortDateString() + "'";
                }
                else if (ps.combIndex == 2)
                {
                    strSelect += " AND cdate(pt_ArchiveDate) > '" + DateTime.Now.AddDays(-7).ToShortDateString() + "'";
                }
                else if (ps.combIndex == 3)
                {
                    strSelect += " AND cdate(pt_ArchiveDate) > '" + DateTime.Now.AddMonths(-1).ToShortDateString() + "'";
                }
                else if (ps.combIndex == 4)
                {
                    strSelect += " AND cdate(pt_ArchiveDate) > '" + DateTime.Now.AddMonths(-3).ToShortDateString() + "'";
                }
                else if (ps.combIndex == 5)
                {
                    strSelect += " AND cdate(pt_ArchiveDate) > '" + DateTime.Now.AddMonths(-6).ToShortDateString() + "'";
                }
                else if (ps.combIndex == 6)
                {
                    strSelect += " AND cdate(pt_ArchiveDate) > '" + DateTime.Now.AddYears(-1).ToShortDateString() + "'";
                }
            }

            DataTable dt = null;
            // A null table means the query gave nothing back, and the grid keeps its previous
            // contents.
            DBMgr.Instance().GetDatatable(strSelect, ref dt);
            if (dt == null)
            {
                return;
            }

            drgPatientGridView.DataSource = dt;
            // Column names come from the aliases, so pk_pt must stay unaliased in both query
            // versions for this lookup and the others to work.
            drgPatientGridView.Columns["pk_pt"].Visible = false;

            // Before any cell click, the row holding the image view's current patient is
            // highlighted: with rows keyed 5, 9 and 12 and Pk_ptId 9, the index becomes 1. With no
            // match, the previous index is kept.
            if (!isCellClick)
            {
                int i = 0;
                for (i = 0; i < drgPatientGridView.RowCount; i++)
                {
                    int iPk_pt = int.Parse(drgPatientGridView.Rows[i].Cells["pk_pt"].Value.ToString());
                    if (iPk_pt == imv.Pk_ptId)
                    {
                        highLightIndex = i;
                        break;
                    }
                }
            }

            // A filtered list always starts at its first row, overriding both the click and the
            // match above.
            if (ps != null)
            {
                highLightIndex = 0;
            }

            // The bound check covers empty results and an index left over from a longer list.
            if (highLightIndex < drgPatientGridView.RowCount)
            {
                drgPatientGridView.Rows[highLightIndex].Selected = true;
                drgPatientGridView.CurrentCell = drgPatientGridView.Rows[highLightIndex].Cells[0];

            }
        }

        /// <summary>
        /// Runs the unfiltered search first; with no patients the barcode setup below is skipped
        /// and the captions keep their designer values.
        /// </summary>
        private void PatientView_Load(object sender, EventArgs e)
        {
            Search();

            if (drgPatientGridView.RowCount == 0)
            {
                return;
            }

            // Barcode mode is switched on here, so the first branch of each language pair is the
            // one taken.
            bBarcodeMode = true;
            barButtonSetting.Enabled = false;
            if (Language.getInstance().getLanguageState())
            {
                if (bBarcodeMode)
                {
                    barButtonSetting.Caption = "DisBarcode";
                    barButtonSetting.Hint = "Disable barcode";
                    EnableBarcodeBtn();
                }
                else
                {
                    barButtonSetting.Caption = "EnBarcode";
                    barButtonSetting.Hint = "Enable barcode";
                    DisableBarcodeBtn();
                }
            }
            else
            {
                if (bBarcodeMode)
                {
                    barButtonSetting.Caption = "关闭条形码";
                    EnableBarcodeBtn();
                }
                else
                {
                    barButtonSetting.Caption = "打开条形码";
                    DisableBarcodeBtn();
                }
            }
        }

        //返回影像页面
        private void btnItemBack_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // ps is cleared before Search so the emptiness check sees the whole patient list; only
            // when no patients remain at all is the image view reset.
            imv.backWithNull();//回退
            Owner.Show();
            if (ps != null)
            {
                ps.Dispose();
                ps = null;
            }
            Search();
            if (drgPatientGridView.RowCount <= 0)
            {
                imv.Reset();
            }
            Owner.Refresh();
            Dispose();
        }

        /// <summary>
        /// Edit dialog for the current add or edit; its close event reloads the grid.
        /// </summary>
        PatientEdit pe;
        /// <summary>
        /// Last search dialog; non-null means Search applies its filter fields.
        /// </summary>
        PatientSearch ps;

        //增加患者
        private void btnItemAdd_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Clearing the search dialog makes the reload after the edit dialog closes show every
            // patient, so the new one is visible.
            ps = null;
            pe = new PatientEdit();
            pe.Owner = this;
            pe.FormClosed += new FormClosedEventHandler(f_FormClosed);
            // Modal call; the FormClosed handler attached above reruns Search before this returns.
            pe.ShowDialog();
        }

        //删除患者资料
        private void btnItemDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Guarded so that the Delete key and the context menu, which call this with null
            // arguments, do nothing on an empty grid besides the message.
            if (drgPatientGridView.RowCount == 0)
            {
                if (Language.getInstance().getLanguageState())
                {
                    MessageBox.Show("The current list is empty！");

                }
                else
                {
                    MessageBox.Show("当前列表为空！");
                }
                return;
            }
            DialogResult result;
            if (Language.getInstance().getLanguageState())
            {
                 result = MessageBox.Show("Are you sure to delete the patient?", "Alert", MessageBoxButtons.YesNo);
            }
            else
            {
                result = MessageBox.Show("您确定删除此患者吗？", "提示", MessageBoxButtons.YesNo);
            }

            if (result == DialogResult.No)
            {
                return;
            }

            // Each selected row's patient record and its image records are removed by key; the
            // grid is only rebound afterwards, so row indexes stay valid through the loop.
            for (int i = 0; i < drgPatientGridView.SelectedRows.Count; i++)
            {
                int rowIndex = drgPatientGridView.SelectedRows[i].Index;
                string strPkPt = drgPatientGridView.Rows[rowIndex].Cells["pk_pt"].Value.ToString();
                DBMgr.Instance().DeleteByPK(int.Parse(strPkPt));
                DBMgr.Instance().DeleteImagebyPtPk(int.Parse(strPkPt));
            }
            
            Search();
        }

        //刷新患者列表
        private void btnItemModify_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Refresh drops any search filter and reloads the full list.
            ps = null;
            Search();
        }

        //编辑患者信息
        private void barButtonEdit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (drgPatientGridView.RowCount == 0)
            {
                if (Language.getInstance().getLanguageState())
                {
                    MessageBox.Show("The current list is empty!");
                }
                else
                {
                    MessageBox.Show("当前列表为空！");
                }
                return;
            }

            // Edit acts on the current row, so a multi-row selection is refused to avoid editing a
            // row other than the one the user meant.
            if (drgPatientGridView.SelectedRows.Count > 1)
            {
                if(Language.getInstance().getLanguageState())
                {
                    MessageBox.Show("multiple rows are selected!");
                }
                else
                {
                    MessageBox.Show("只能选择单行进行编辑！");
                }
                return;
            }

            string strPkPt = drgPatientGridView.CurrentRow.Cells["pk_pt"].Value.ToString();
            // The patient is reread from the database by key, so the edit dialog starts from
            // stored values, not the grid text.
            PATIENT patient = DBMgr.Instance().ReadPatientByID(int.Parse(strPkPt));
            pe = new PatientEdit(patient);
            pe.Owner = this;
            pe.FormClosed += new FormClosedEventHandler(f_FormClosed);
            pe.ShowDialog();
        }

        //弹出窗口关闭触发事件
        private void f_FormClosed(object sender, FormClosedEventArgs e)
        {
            Search();
        }

        //搜索患者信息
        private void barButtonSearch_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // ps stays set after the dialog closes, so later reloads keep using its fields until
            // Add, Refresh or Back clears it.
            ps = new PatientSearch();
            ps.Owner = this;
            ps.FormClosed += new FormClosedEventHandler(f_FormClosed);
            ps.ShowDialog();
        }

        //更换患者
        private void drgPatientGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (drgPatientGridView.RowCount <= 0)
            {
                return; 
            }

            // The row comes from the selection rather than the event arguments, which lets the
            // Return key handler call this with nulls.
            int rowIndex = drgPatientGridView.SelectedRows[0].Index;
            // Setting the key before InitializeFlowLayoutPanel1 decides which patient's images the
            // image view loads; clearing AddedImagesList drops the previous patient's additions.
            imv.Pk_ptId = int.Parse(drgPatientGridView.Rows[rowIndex].Cells["pk_pt"].Value.ToString());
            imv.AddedImagesList = null;
            //清空工作区，准备加载新的请求
            //Close图片后保存上一个请求的窗口状态，否则在SaveState加载图片时出错
            imv.ResetWndState();
            imv.InitializeFlowLayoutPanel1(imv.Pk_ptId);
            //在Load新图片后才恢复默认状态
            imv.SetWndState();
            // Control goes back to the owner, which now shows the chosen patient's images.
            Owner.Show();
            Dispose();
            Close();
        }

        private void PatientView_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing the window any other way still brings the owner form back.
            Owner.Show();
            Dispose();
            Close();
        }

        private void barCode_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (drgPatientGridView.RowCount == 0)
            {
                if (Language.getInstance().getLanguageState())
                {
                    MessageBox.Show("The current list is empty！");

                }
                else
                {
                    MessageBox.Show("当前列表为空！");
                }
                return;
            }
            // Exports the selected rows to an Excel workbook in the startup folder; any earlier
            // file is deleted first so each export starts from a new workbook.
            String strAppPath = Application.StartupPath + "\\Info.xls";
            if (File.Exists(strAppPath))
            {
                File.Delete(strAppPath);
            }
            //2003版本
            String excelConnectionString = @"Provider=Microsoft.Jet.OLEDB.4.0;Extended Properties=Excel 8.0;Data Source=" + strAppPath + ";Extended Properties='Excel 8.0;HDR=Yes'";

            OleDbConnection conn = new OleDbConnection(excelConnectionString);
            try
            {
                conn.Open();
                //获取所有工作表的名字
                DataTable sheetNames = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables_Info, null);
                // Column order here fixes the order of the eight insert parameters below.
                String createTable = "create table Info(ID char(20),Name nvarchar(10),Sex char(2),Age nvarchar(3),Phone varchar(20),Diagnose nvarchar(100),VisitDate varchar(20),Address nvarchar(100))";
                OleDbCommand cmd1 = new OleDbCommand(createTable, conn);
                cmd1.ExecuteNonQuery();

                // Cells are looked up by the localized aliases that Search gives in its
                // non-English query.
                for (int i = 0; i < drgPatientGridView.SelectedRows.Count; i++)
                {
                    int rowIndex = drgPatientGridView.SelectedRows[i].Index;
                    string strID = drgPatientGridView.Rows[rowIndex].Cells["ID"].Value.ToString();
                    string strName = drgPatientGridView.Rows[rowIndex].Cells["姓名"].Value.ToString();
                    string strSex = drgPatientGridView.Rows[rowIndex].Cells["性别"].Value.ToString();
                    string strAge = drgPatientGridView.Rows[rowIndex].Cells["年龄"].Value.ToString();
                    string strPhone = drgPatientGridView.Rows[rowIndex].Cells["电话"].Value.ToString();
                    string strDiagnose = drgPatientGridView.Rows[rowIndex].Cells["诊断信息"].Value.ToString();
                    string strVisitDate = drgPatientGridView.Rows[rowIndex].Cells["建档日期"].Value.ToString();
                    string strAddress = drgPatientGridView.Rows[rowIndex].Cells["地址"].Value.ToString();

                    // OLE DB binds ? placeholders by position, not by name, so the AddWithValue
                    // calls must follow the table's column order.
                    createTable = "insert into Info values(?,?,?,?,?,?,?,?)";
                    OleDbCommand cmd = new OleDbCommand(createTable, conn);
                    cmd.Parameters.AddWithValue("@ID", strID);
                    cmd.Parameters.AddWithValue("@Name", strName);
                    cmd.Parameters.AddWithValue("@Sex", strSex);
                    cmd.Parameters.AddWithValue("@Age", strAge);
                    cmd.Parameters.AddWithValue("@Phone", strPhone);
                    cmd.Parameters.AddWithValue("@Diagnose", strDiagnose);
                    cmd.Parameters.AddWithValue("@VisitDate", strVisitDate);
                    cmd.Parameters.AddWithValue("@Address", strAddress);
                    cmd.ExecuteNonQuery();
                       
                }
            }
            catch (Exception ex)//捕获异常
            {
                // Any failure while opening, creating or inserting is reported in a message box,
                // and rows already inserted remain in the file.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Runs on success and on failure, so the workbook is not left open.
                conn.Close();             //关闭连接
            }
        }

        /// <summary>
        /// Prints one patient through a report template file; a template that fails to load or a
        /// key that is not an integer ends the call silently.
        /// </summary>
        public void PrintBarCode(string strPkPt)
        {
            //报表打印
            grproLib.GridppReport report = new grproLib.GridppReportClass();
            bool isLoadSuccess = report.LoadFromFile("barcode.grf");
            if (!isLoadSuccess)
                return;

            int iPkPt;
            if (!int.TryParse(strPkPt, out iPkPt))
                return;

            string strconn = "Provider=SQLOLEDB.1;Persist Security Info=False;Use Procedure" +
                " for Prepare=1;Auto Translate=True;\r\n                               Packet" +
                " Size=4096;Use Encryption for Data=False;Tag with column collation when possible" +
                "=False";
            // strDBConfig is placed in front of the fixed provider options to form the report's
            // connection string.
            strconn = strDBConfig + ";" + strconn;
            report.DetailGrid.Recordset.ConnectionString = strconn;
            // The query is built from the parsed integer, so its text holds only that number's
            // decimal form.
            string querySql = "select * from dbo.patient where pk_pt =" + iPkPt.ToString();
            report.DetailGrid.Recordset.QuerySQL = querySql;

            //打印报表
            report.PrintPreview(true); 
        }

        public void DisableBarcodeBtn()
        {
            barCode.Enabled = false;
        }

        public void EnableBarcodeBtn()
        {
            barCode.Enabled = true;
        }

        //读取条形码模式设置
        private string ReadBarcodeMode()
        {
            String strBarcodeMode;
            string strPath = Application.StartupPath + "\\Config.xml";
            XmlDocument xmlDocument = new XmlDocument();
            // A null resolver stops the XML loader from fetching external resources.
            xmlDocument.XmlResolver = null;
            if (File.Exists(strPath))
            {
                xmlDocument.Load(strPath);                    
            }
            else
            {
                return "disabled";
            }
            
            XmlNode xmlRoot = xmlDocument.SelectSingleNode("ParamConfig");
            strBarcodeMode = xmlRoot.SelectSingleNode("BarcodeMode").InnerText;

            return strBarcodeMode;
        }

        //切换条形码功能开关
        private void barButtonSetting_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            bBarcodeMode = !bBarcodeMode;
            if (Language.getInstance().getLanguageState())
            {
                if (bBarcodeMode)
                {
                    barButtonSetting.Caption = "DisBarcode";
                    barButtonSetting.Hint = "Disable barcode";
                    EnableBarcodeBtn();
                }
                else
                {
                    barButtonSetting.Caption = "EnBarcode";
                    barButtonSetting.Hint = "Enable barcode";
                    DisableBarcodeBtn();
                }
            }
            else
            {
                if (bBarcodeMode)
                {
                    barButtonSetting.Caption = "关闭条形码";
                    EnableBarcodeBtn();
                }
                else
                {
                    barButtonSetting.Caption = "打开条形码";
                    DisableBarcodeBtn();
                }
            }


            //将开关状态写入xml（默认false）
            imv.WriteConfigXml("ParamConfig/BarcodeMode", bBarcodeMode.ToString());
        }

        //按下回车后自动转到影像界面
        private void drgPatientGridView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                drgPatientGridView_CellDoubleClick(null, null);
            }
            else if (e.KeyCode == Keys.Delete)
            {
                btnItemDelete_ItemClick(null, null);
            }
        }

        /// <summary>
        /// Moves the current cell to the right-clicked cell, so the context menu's Delete acts on
        /// that row. Header clicks carry index -1, and the exception thrown there is caught and
        /// ignored.
        /// </summary>
        private void drgPatientGridView_CellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
        {
            try
            {
                drgPatientGridView.CurrentCell = drgPatientGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
            }
            catch (Exception)
            {

            }
        }

        private void DeleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Reuses the ribbon delete, including its empty check and confirmation.
            btnItemDelete_ItemClick(null, null);
        }

        /// <summary>
        /// Records the first selected row so that later reloads reselect it instead of the image
        /// view's patient.
        /// </summary>
        private void drgPatientGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (drgPatientGridView.SelectedRows.Count == 0)
            {
                return;
            }
            highLightIndex = drgPatientGridView.SelectedRows[0].Index;
            isCellClick = true;
        }
    }
}
