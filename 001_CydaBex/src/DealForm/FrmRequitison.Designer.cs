namespace CydaBex.DealForm
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using DevComponents.DotNetBar;
    using DevComponents.DotNetBar.Controls;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;

    public class FrmRequitison : Form
    {
        private IContainer components;
        private Panel panelBottom;
        private Panel panel1;
        private Panel panel2;
        private LabelX labelX2;
        private LabelX labelX1;
        private DateEdit dateEditDelivery;
        private LabelX labelX10;
        private TextBoxX textBoxX3;
        private LabelX labelX8;
        private TextBoxX textBoxX2;
        private LabelX labelX7;
        private TextBoxX textBoxX1;
        private LabelX labelX5;
        private SimpleButton btn_;
        private SimpleButton btn_setting;
        private LabelX lblbuyQuantity;
        private LabelX labelX6;
        private TextBoxX txtCount;
        private LabelX labelX4;
        private TextBoxX txtCode;
        private LabelX labelX3;
        private LabelX labelX9;
        private RadioButton rbtnMail;
        private RadioButton rbtnSelft;
        private DateEdit dateEditEnd;
        private DateEdit dateEditStart;
        private LabelX labelX11;
        private SimpleButton btn_cancel;
        private LabelX labelX13;
        private SimpleButton btnQuery;
        private TextBoxX txtQcode;
        private LabelX labelX12;
        private GridControl gridControl1;
        private GridView gridView1;
        private GridColumn gridColumn25;
        private RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private GridColumn gridColumn18;
        private GridColumn gridColumn19;
        private GridColumn gridColumn16;
        private GridColumn gridColumn17;
        private GridColumn gridColumn1;
        private GridColumn gridColumn20;
        private GridColumn gridColumn21;
        private GridColumn gridColumn23;

        public FrmRequitison()
        {
            this.InitializeComponent();
        }

        private void btnQuery_Click(object sender, EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelBottom = new Panel();
            this.rbtnMail = new RadioButton();
            this.rbtnSelft = new RadioButton();
            this.dateEditDelivery = new DateEdit();
            this.labelX10 = new LabelX();
            this.textBoxX3 = new TextBoxX();
            this.labelX8 = new LabelX();
            this.textBoxX2 = new TextBoxX();
            this.labelX7 = new LabelX();
            this.textBoxX1 = new TextBoxX();
            this.labelX5 = new LabelX();
            this.btn_ = new SimpleButton();
            this.btn_setting = new SimpleButton();
            this.lblbuyQuantity = new LabelX();
            this.labelX6 = new LabelX();
            this.txtCount = new TextBoxX();
            this.labelX4 = new LabelX();
            this.txtCode = new TextBoxX();
            this.labelX3 = new LabelX();
            this.labelX9 = new LabelX();
            this.panel1 = new Panel();
            this.gridControl1 = new GridControl();
            this.gridView1 = new GridView();
            this.gridColumn25 = new GridColumn();
            this.repositoryItemCheckEdit1 = new RepositoryItemCheckEdit();
            this.gridColumn18 = new GridColumn();
            this.gridColumn19 = new GridColumn();
            this.gridColumn16 = new GridColumn();
            this.gridColumn17 = new GridColumn();
            this.gridColumn1 = new GridColumn();
            this.gridColumn20 = new GridColumn();
            this.gridColumn21 = new GridColumn();
            this.gridColumn23 = new GridColumn();
            this.panel2 = new Panel();
            this.labelX13 = new LabelX();
            this.btnQuery = new SimpleButton();
            this.txtQcode = new TextBoxX();
            this.labelX12 = new LabelX();
            this.dateEditEnd = new DateEdit();
            this.dateEditStart = new DateEdit();
            this.labelX11 = new LabelX();
            this.btn_cancel = new SimpleButton();
            this.labelX2 = new LabelX();
            this.labelX1 = new LabelX();
            this.panelBottom.SuspendLayout();
            ((ISupportInitialize)(this.dateEditDelivery.Properties.VistaTimeProperties)).BeginInit();
            ((ISupportInitialize)(this.dateEditDelivery.Properties)).BeginInit();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)(this.gridControl1)).BeginInit();
            ((ISupportInitialize)(this.gridView1)).BeginInit();
            ((ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            this.panel2.SuspendLayout();
            ((ISupportInitialize)(this.dateEditEnd.Properties.VistaTimeProperties)).BeginInit();
            ((ISupportInitialize)(this.dateEditEnd.Properties)).BeginInit();
            ((ISupportInitialize)(this.dateEditStart.Properties.VistaTimeProperties)).BeginInit();
            ((ISupportInitialize)(this.dateEditStart.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = Color.FromArgb(73, 73, 73);
            this.panelBottom.Controls.Add(this.rbtnMail);
            this.panelBottom.Controls.Add(this.rbtnSelft);
            this.panelBottom.Controls.Add(this.dateEditDelivery);
            this.panelBottom.Controls.Add(this.labelX10);
            this.panelBottom.Controls.Add(this.textBoxX3);
            this.panelBottom.Controls.Add(this.labelX8);
            this.panelBottom.Controls.Add(this.textBoxX2);
            this.panelBottom.Controls.Add(this.labelX7);
            this.panelBottom.Controls.Add(this.textBoxX1);
            this.panelBottom.Controls.Add(this.labelX5);
            this.panelBottom.Controls.Add(this.btn_);
            this.panelBottom.Controls.Add(this.btn_setting);
            this.panelBottom.Controls.Add(this.lblbuyQuantity);
            this.panelBottom.Controls.Add(this.labelX6);
            this.panelBottom.Controls.Add(this.txtCount);
            this.panelBottom.Controls.Add(this.labelX4);
            this.panelBottom.Controls.Add(this.txtCode);
            this.panelBottom.Controls.Add(this.labelX3);
            this.panelBottom.Controls.Add(this.labelX9);
            this.panelBottom.Dock = DockStyle.Left;
            this.panelBottom.Location = new Point(0, 0);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new Size(254, 282);
            this.panelBottom.TabIndex = 4;
            // 
            // rbtnMail
            // 
            this.rbtnMail.AutoSize = true;
            this.rbtnMail.Checked = true;
            this.rbtnMail.ForeColor = Color.FromArgb(205, 205, 205);
            this.rbtnMail.Location = new Point(185, 109);
            this.rbtnMail.Name = "rbtnMail";
            this.rbtnMail.Size = new Size(47, 16);
            this.rbtnMail.TabIndex = 53;
            this.rbtnMail.TabStop = true;
            this.rbtnMail.Text = "邮寄";
            this.rbtnMail.UseVisualStyleBackColor = true;
            // 
            // rbtnSelft
            // 
            this.rbtnSelft.AutoSize = true;
            this.rbtnSelft.ForeColor = Color.FromArgb(205, 205, 205);
            this.rbtnSelft.Location = new Point(105, 109);
            this.rbtnSelft.Name = "rbtnSelft";
            this.rbtnSelft.Size = new Size(47, 16);
            this.rbtnSelft.TabIndex = 52;
            this.rbtnSelft.Text = "自提";
            this.rbtnSelft.UseVisualStyleBackColor = true;
            // 
            // dateEditDelivery
            // 
            this.dateEditDelivery.EditValue = null;
            this.dateEditDelivery.Location = new Point(84, 135);
            this.dateEditDelivery.Name = "dateEditDelivery";
            this.dateEditDelivery.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            this.dateEditDelivery.Properties.LookAndFeel.SkinName = "DevExpress Dark Style";
            this.dateEditDelivery.Properties.VistaTimeProperties.Buttons.AddRange(new EditorButton[] {
                new EditorButton()});
            this.dateEditDelivery.Size = new Size(149, 20);
            this.dateEditDelivery.TabIndex = 51;
            // 
            // labelX10
            // 
            this.labelX10.Font = new Font("宋体", 10F);
            this.labelX10.ForeColor = Color.FromArgb(205, 205, 205);
            this.labelX10.Location = new Point(21, 133);
            this.labelX10.Name = "labelX10";
            this.labelX10.Size = new Size(64, 23);
            this.labelX10.TabIndex = 50;
            this.labelX10.Text = "提货日期";
            // 
            // textBoxX3
            // 
            this.textBoxX3.BackColor = Color.FromArgb(35, 35, 35);
            this.textBoxX3.Border.BorderBottom = eStyleBorderType.Single;
            this.textBoxX3.Border.BorderColor = Color.FromArgb(20, 20, 20);
            this.textBoxX3.Border.BorderColor2 = Color.FromArgb(20, 20, 20);
            this.textBoxX3.Border.BorderLeft = eStyleBorderType.Single;
            this.textBoxX3.Border.BorderRight = eStyleBorderType.Single;
            this.textBoxX3.Border.BorderTop = eStyleBorderType.Single;
            this.textBoxX3.Border.Class = "TextBoxBorder";
            this.textBoxX3.FocusHighlightColor = Color.FromArgb(40, 40, 40);
            this.textBoxX3.ForeColor = Color.FromArgb(205, 205, 205);
            this.textBoxX3.Location = new Point(84, 217);
            this.textBoxX3.Name = "textBoxX3";
            this.textBoxX3.Size = new Size(148, 21);
            this.textBoxX3.TabIndex = 49;
            this.textBoxX3.TextAlign = HorizontalAlignment.Center;
            // 
            // labelX8
            // 
            this.labelX8.Font = new Font("宋体", 10F);
            this.labelX8.ForeColor = Color.FromArgb(205, 205, 205);
            this.labelX8.Location = new Point(21, 216);
            this.labelX8.Name = "labelX8";
            this.labelX8.Size = new Size(64, 23);
            this.labelX8.TabIndex = 48;
            this.labelX8.Text = "发 货 人";
            // 
            // textBoxX2
            // 
            this.textBoxX2.BackColor = Color.FromArgb(35, 35, 35);
            this.textBoxX2.Border.BorderBottom = eStyleBorderType.Single;
            this.textBoxX2.Border.BorderColor = Color.FromArgb(20, 20, 20);
            this.textBoxX2.Border.BorderColor2 = Color.FromArgb(20, 20, 20);
            this.textBoxX2.Border.BorderLeft = eStyleBorderType.Single;
            this.textBoxX2.Border.BorderRight = eStyleBorderType.Single;
            this.textBoxX2.Border.BorderTop = eStyleBorderType.Single;
            this.textBoxX2.Border.Class = "TextBoxBorder";
            this.textBoxX2.FocusHighlightColor = Color.FromArgb(40, 40, 40);
            this.textBoxX2.ForeColor = Color.FromArgb(205, 205, 205);
            this.textBoxX2.Location = new Point(84, 189);
            this.textBoxX2.Name = "textBoxX2";
            this.textBoxX2.Size = new Size(148, 21);
            this.textBoxX2.TabIndex = 47;
            this.textBoxX2.TextAlign = HorizontalAlignment.Center;
            // 
            // labelX7
            // 
            this.labelX7.Font = new Font("宋体", 10F);
            this.labelX7.ForeColor = Color.FromArgb(205, 205, 205);
            this.labelX7.Location = new Point(21, 188);
            this.labelX7.Name = "labelX7";
            this.labelX7.Size = new Size(64, 23);
            this.labelX7.TabIndex = 46;
            this.labelX7.Text = "联系方式";
            // 
            // textBoxX1
            // 
            this.textBoxX1.BackColor = Color.FromArgb(35, 35, 35);
            this.textBoxX1.Border.BorderBottom = eStyleBorderType.Single;
            this.textBoxX1.Border.BorderColor = Color.FromArgb(20, 20, 20);
            this.textBoxX1.Border.BorderColor2 = Color.FromArgb(20, 20, 20);
            this.textBoxX1.Border.BorderLeft = eStyleBorderType.Single;
            this.textBoxX1.Border.BorderRight = eStyleBorderType.Single;
            this.textBoxX1.Border.BorderTop = eStyleBorderType.Single;
            this.textBoxX1.Border.Class = "TextBoxBorder";
            this.textBoxX1.FocusHighlightColor = Color.FromArgb(40, 40, 40);
            this.textBoxX1.ForeColor = Color.FromArgb(205, 205, 205);
            this.textBoxX1.Location = new Point(84, 162);
            this.textBoxX1.Name = "textBoxX1";
            this.textBoxX1.Size = new Size(148, 21);
            this.textBoxX1.TabIndex = 45;
            this.textBoxX1.TextAlign = HorizontalAlignment.Center;
            // 
            // labelX5
            // 
            this.labelX5.Font = new Font("宋体", 10F);
            this.labelX5.ForeColor = Color.FromArgb(205, 205, 205);
            this.labelX5.Location = new Point(21, 161);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new Size(64, 23);
            this.labelX5.TabIndex = 44;
            this.labelX5.Text = "邮寄地址";
            // 
            // btn_
            // 
            this.btn_.Appearance.BackColor = Color.FromArgb(49, 49, 49);
            this.btn_.Appearance.BorderColor = Color.FromArgb(40, 40, 40);
            this.btn_.Appearance.ForeColor = Color.FromArgb(205, 205, 205);
            this.btn_.Appearance.Options.UseBackColor = true;
            this.btn_.Appearance.Options.UseBorderColor = true;
            this.btn_.Appearance.Options.UseForeColor = true;
            this.btn_.ButtonStyle = BorderStyles.HotFlat;
            this.btn_.Location = new Point(145, 244);
            this.btn_.Name = "btn_";
            this.btn_.Size = new Size(75, 23);
            this.btn_.TabIndex = 42;
            this.btn_.Text = "重置";
            // 
            // btn_setting
            // 
            this.btn_setting.Appearance.BackColor = Color.FromArgb(49, 49, 49);
            this.btn_setting.Appearance.BorderColor = Color.FromArgb(40, 40, 40);
            this.btn_setting.Appearance.ForeColor = Color.FromArgb(205, 205, 205);
            this.btn_setting.Appearance.Options.UseBackColor = true;
            this.btn_setting.Appearance.Options.UseBorderColor = true;
            this.btn_setting.Appearance.Options.UseForeColor = true;
            this.btn_setting.ButtonStyle = BorderStyles.HotFlat;
            this.btn_setting.Location = new Point(44, 245);
            this.btn_setting.Name = "btn_setting";
            this.btn_setting.Size = new Size(75, 23);
            this.btn_setting.TabIndex = 41;
            this.btn_setting.Text = "重置";
            // 
            // lblbuyQuantity
            // 
            this.lblbuyQuantity.BackColor = Color.FromArgb(73, 73, 73);
            this.lblbuyQuantity.Font = new Font("宋体", 10F);
            this.lblbuyQuantity.ForeColor = Color.FromArgb(205, 205, 205);
            this.lblbuyQuantity.Location = new Point(84, 55);
            this.lblbuyQuantity.Name = "lblbuyQuantity";
            this.lblbuyQuantity.Size = new Size(148, 23);
            this.lblbuyQuantity.TabIndex = 40;
            this.lblbuyQuantity.Text = "0";
            this.lblbuyQuantity.TextAlignment = StringAlignment.Center;
            // 
            // labelX6
            // 
            this.labelX6.Font = new Font("宋体", 10F);
            this.labelX6.ForeColor = Color.FromArgb(205, 205, 205);
            this.labelX6.Location = new Point(21, 55);
            this.labelX6.Name = "labelX6";
            this.labelX6.Size = new Size(64, 23);
            this.labelX6.TabIndex = 39;
            this.labelX6.Text = "持仓量";
            // 
            // txtCount
            // 
            this.txtCount.BackColor = Color.FromArgb(35, 35, 35);
            this.txtCount.Border.BorderBottom = eStyleBorderType.Single;
            this.txtCount.Border.BorderColor = Color.FromArgb(20, 20, 20);
            this.txtCount.Border.BorderColor2 = Color.FromArgb(20, 20, 20);
            this.txtCount.Border.BorderLeft = eStyleBorderType.Single;
            this.txtCount.Border.BorderRight = eStyleBorderType.Single;
            this.txtCount.Border.BorderTop = eStyleBorderType.Single;
            this.txtCount.Border.Class = "TextBoxBorder";
            this.txtCount.FocusHighlightColor = Color.FromArgb(40, 40, 40);
            this.txtCount.ForeColor = Color.FromArgb(205, 205, 205);
            this.txtCount.Location = new Point(84, 81);
            this.txtCount.Name = "txtCount";
            this.txtCount.Size = new Size(148, 21);
            this.txtCount.TabIndex = 38;
            this.txtCount.TextAlign = HorizontalAlignment.Center;
            // 
            // labelX4
            // 
            this.labelX4.Font = new Font("宋体", 10F);
            this.labelX4.ForeColor = Color.FromArgb(205, 205, 205);
            this.labelX4.Location = new Point(21, 81);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new Size(64, 23);
            this.labelX4.TabIndex = 36;
            this.labelX4.Text = "卖出数量";
            // 
            // txtCode
            // 
            this.txtCode.BackColor = Color.FromArgb(35, 35, 35);
            this.txtCode.Border.BorderBottom = eStyleBorderType.Single;
            this.txtCode.Border.BorderColor = Color.FromArgb(20, 20, 20);
            this.txtCode.Border.BorderColor2 = Color.FromArgb(20, 20, 20);
            this.txtCode.Border.BorderLeft = eStyleBorderType.Single;
            this.txtCode.Border.BorderRight = eStyleBorderType.Single;
            this.txtCode.Border.BorderTop = eStyleBorderType.Single;
            this.txtCode.Border.Class = "TextBoxBorder";
            this.txtCode.FocusHighlightColor = Color.FromArgb(40, 40, 40);
            this.txtCode.ForeColor = Color.FromArgb(205, 205, 205);
            this.txtCode.Location = new Point(84, 32);
            this.txtCode.Name = "txtCode";
            this.txtCode.Size = new Size(148, 21);
            this.txtCode.TabIndex = 34;
            this.txtCode.TextAlign = HorizontalAlignment.Center;
            // 
            // labelX3
            // 
            this.labelX3.Font = new Font("宋体", 12F, FontStyle.Bold);
            this.labelX3.ForeColor = Color.FromArgb(205, 205, 205);
            this.labelX3.Location = new Point(21, 6);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new Size(81, 23);
            this.labelX3.TabIndex = 33;
            this.labelX3.Text = "提货申请";
            // 
            // labelX9
            // 
            this.labelX9.Font = new Font("宋体", 10F);
            this.labelX9.ForeColor = Color.FromArgb(205, 205, 205);
            this.labelX9.Location = new Point(21, 31);
            this.labelX9.Name = "labelX9";
            this.labelX9.Size = new Size(64, 23);
            this.labelX9.TabIndex = 29;
            this.labelX9.Text = "精品代码";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.gridControl1);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.labelX1);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(254, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(747, 282);
            this.panel1.TabIndex = 5;
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = DockStyle.Fill;
            this.gridControl1.Location = new Point(0, 30);
            this.gridControl1.LookAndFeel.SkinName = "DevExpress Dark Style";
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new RepositoryItem[] {
                this.repositoryItemCheckEdit1});
            this.gridControl1.Size = new Size(745, 250);
            this.gridControl1.TabIndex = 30;
            this.gridControl1.ViewCollection.AddRange(new BaseView[] {
                this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Appearance.FocusedRow.BackColor = Color.FromArgb(73, 73, 73);
            this.gridView1.Appearance.FocusedRow.Options.UseBackColor = true;
            this.gridView1.Columns.AddRange(new GridColumn[] {
                this.gridColumn25,
                this.gridColumn18,
                this.gridColumn19,
                this.gridColumn16,
                this.gridColumn17,
                this.gridColumn1,
                this.gridColumn20,
                this.gridColumn21,
                this.gridColumn23});
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.IndicatorWidth = 30;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // gridColumn25
            // 
            this.gridColumn25.AppearanceCell.Options.UseTextOptions = true;
            this.gridColumn25.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            this.gridColumn25.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn25.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            this.gridColumn25.Caption = "选择";
            this.gridColumn25.ColumnEdit = this.repositoryItemCheckEdit1;
            this.gridColumn25.Name = "gridColumn25";
            this.gridColumn25.Visible = true;
            this.gridColumn25.VisibleIndex = 0;
            this.gridColumn25.Width = 84;
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // gridColumn18
            // 
            this.gridColumn18.AppearanceCell.Options.UseTextOptions = true;
            this.gridColumn18.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            this.gridColumn18.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn18.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            this.gridColumn18.Caption = "藏品代码";
            this.gridColumn18.FieldName = "Symbol";
            this.gridColumn18.Name = "gridColumn18";
            this.gridColumn18.OptionsColumn.AllowEdit = false;
            this.gridColumn18.OptionsColumn.AllowMove = false;
            this.gridColumn18.Visible = true;
            this.gridColumn18.VisibleIndex = 1;
            this.gridColumn18.Width = 84;
            // 
            // gridColumn19
            // 
            this.gridColumn19.AppearanceCell.Options.UseTextOptions = true;
            this.gridColumn19.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            this.gridColumn19.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn19.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            this.gridColumn19.Caption = "藏品名称";
            this.gridColumn19.FieldName = "Name";
            this.gridColumn19.Name = "gridColumn19";
            this.gridColumn19.OptionsColumn.AllowEdit = false;
            this.gridColumn19.OptionsColumn.AllowMove = false;
            this.gridColumn19.Visible = true;
            this.gridColumn19.VisibleIndex = 2;
            this.gridColumn19.Width = 84;
            // 
            // gridColumn16
            // 
            this.gridColumn16.AppearanceCell.Options.UseTextOptions = true;
            this.gridColumn16.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
            this.gridColumn16.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn16.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            this.gridColumn16.Caption = "申请日期";
            this.gridColumn16.Name = "gridColumn16";
            this.gridColumn16.Visible = true;
            this.gridColumn16.VisibleIndex = 3;
            this.gridColumn16.Width = 70;
            // 
            // gridColumn17
            // 
            this.gridColumn17.AppearanceCell.Options.UseTextOptions = true;
            this.gridColumn17.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            this.gridColumn17.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn17.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            this.gridColumn17.Caption = "提货日期";
            this.gridColumn17.Name = "gridColumn17";
            this.gridColumn17.Visible = true;
            this.gridColumn17.VisibleIndex = 4;
            this.gridColumn17.Width = 78;
            // 
            // gridColumn1
            // 
            this.gridColumn1.AppearanceCell.Options.UseTextOptions = true;
            this.gridColumn1.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            this.gridColumn1.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn1.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            this.gridColumn1.Caption = "提货数量";
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.Visible = true;
            this.gridColumn1.VisibleIndex = 5;
            this.gridColumn1.Width = 77;
            // 
            // gridColumn20
            // 
            this.gridColumn20.AppearanceCell.Options.UseTextOptions = true;
            this.gridColumn20.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            this.gridColumn20.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn20.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            this.gridColumn20.Caption = "收货人";
            this.gridColumn20.FieldName = "Consignee";
            this.gridColumn20.Name = "gridColumn20";
            this.gridColumn20.OptionsColumn.AllowEdit = false;
            this.gridColumn20.OptionsColumn.AllowMove = false;
            this.gridColumn20.Visible = true;
            this.gridColumn20.VisibleIndex = 6;
            this.gridColumn20.Width = 84;
            // 
            // gridColumn21
            // 
            this.gridColumn21.AppearanceCell.Options.UseTextOptions = true;
            this.gridColumn21.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            this.gridColumn21.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn21.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            this.gridColumn21.Caption = "提货/邮寄地址";
            this.gridColumn21.FieldName = "Address";
            this.gridColumn21.Name = "gridColumn21";
            this.gridColumn21.OptionsColumn.AllowEdit = false;
            this.gridColumn21.OptionsColumn.AllowMove = false;
            this.gridColumn21.Visible = true;
            this.gridColumn21.VisibleIndex = 7;
            this.gridColumn21.Width = 130;
            // 
            // gridColumn23
            // 
            this.gridColumn23.AppearanceCell.Options.UseTextOptions = true;
            this.gridColumn23.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            this.gridColumn23.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn23.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            this.gridColumn23.Caption = "状态";
            this.gridColumn23.FieldName = "StatusName";
            this.gridColumn23.Name = "gridColumn23";
            this.gridColumn23.OptionsColumn.AllowEdit = false;
            this.gridColumn23.OptionsColumn.AllowMove = false;
            this.gridColumn23.Visible = true;
            this.gridColumn23.VisibleIndex = 8;
            this.gridColumn23.Width = 70;
            // 
            // panel2
            // 
            this.panel2.BackColor = Color.FromArgb(73, 73, 73);
            this.panel2.Controls.Add(this.labelX13);
            this.panel2.Controls.Add(this.btnQuery);
            this.panel2.Controls.Add(this.txtQcode);
            this.panel2.Controls.Add(this.labelX12);
            this.panel2.Controls.Add(this.dateEditEnd);
            this.panel2.Controls.Add(this.dateEditStart);
            this.panel2.Controls.Add(this.labelX11);
            this.panel2.Controls.Add(this.btn_cancel);
            this.panel2.Controls.Add(this.labelX2);
            this.panel2.Dock = DockStyle.Top;
            this.panel2.Location = new Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(745, 30);
            this.panel2.TabIndex = 29;
            // 
            // labelX13
            // 
            this.labelX13.Font = new Font("宋体", 10F);
            this.labelX13.ForeColor = Color.FromArgb(205, 205, 205);
            this.labelX13.Location = new Point(541, 8);
            this.labelX13.Name = "labelX13";
            this.labelX13.Size = new Size(32, 23);
            this.labelX13.TabIndex = 45;
            this.labelX13.Text = "代码";
            // 
            // btnQuery
            // 
            this.btnQuery.Appearance.BackColor = Color.FromArgb(73, 73, 73);
            this.btnQuery.Appearance.BorderColor = Color.FromArgb(40, 40, 40);
            this.btnQuery.Appearance.ForeColor = Color.FromArgb(205, 205, 205);
            this.btnQuery.Appearance.Options.UseBackColor = true;
            this.btnQuery.Appearance.Options.UseBorderColor = true;
            this.btnQuery.Appearance.Options.UseForeColor = true;
            this.btnQuery.ButtonStyle = BorderStyles.HotFlat;
            this.btnQuery.Location = new Point(683, 6);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new Size(50, 23);
            this.btnQuery.TabIndex = 43;
            this.btnQuery.Text = "查询";
            this.btnQuery.Click += new EventHandler(this.btnQuery_Click);
            // 
            // txtQcode
            // 
            this.txtQcode.BackColor = Color.FromArgb(35, 35, 35);
            this.txtQcode.Border.BorderBottom = eStyleBorderType.Single;
            this.txtQcode.Border.BorderColor = Color.FromArgb(20, 20, 20);
            this.txtQcode.Border.BorderColor2 = Color.FromArgb(20, 20, 20);
            this.txtQcode.Border.BorderLeft = eStyleBorderType.Single;
            this.txtQcode.Border.BorderRight = eStyleBorderType.Single;
            this.txtQcode.Border.BorderTop = eStyleBorderType.Single;
            this.txtQcode.Border.Class = "TextBoxBorder";
            this.txtQcode.FocusHighlightColor = Color.FromArgb(40, 40, 40);
            this.txtQcode.ForeColor = Color.FromArgb(205, 205, 205);
            this.txtQcode.Location = new Point(578, 8);
            this.txtQcode.Name = "txtQcode";
            this.txtQcode.Size = new Size(99, 21);
            this.txtQcode.TabIndex = 46;
            this.txtQcode.TextAlign = HorizontalAlignment.Center;
            // 
            // labelX12
            // 
            this.labelX12.Font = new Font("宋体", 10F);
            this.labelX12.ForeColor = Color.FromArgb(205, 205, 205);
            this.labelX12.Location = new Point(414, 8);
            this.labelX12.Name = "labelX12";
            this.labelX12.Size = new Size(18, 23);
            this.labelX12.TabIndex = 51;
            this.labelX12.Text = "-";
            // 
            // dateEditEnd
            // 
            this.dateEditEnd.EditValue = null;
            this.dateEditEnd.Location = new Point(426, 8);
            this.dateEditEnd.Name = "dateEditEnd";
            this.dateEditEnd.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            this.dateEditEnd.Properties.LookAndFeel.SkinName = "DevExpress Dark Style";
            this.dateEditEnd.Properties.VistaTimeProperties.Buttons.AddRange(new EditorButton[] {
                new EditorButton()});
            this.dateEditEnd.Size = new Size(89, 20);
            this.dateEditEnd.TabIndex = 54;
            // 
            // dateEditStart
            // 
            this.dateEditStart.EditValue = null;
            this.dateEditStart.Location = new Point(321, 8);
            this.dateEditStart.Name = "dateEditStart";
            this.dateEditStart.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            this.dateEditStart.Properties.LookAndFeel.SkinName = "DevExpress Dark Style";
            this.dateEditStart.Properties.VistaTimeProperties.Buttons.AddRange(new EditorButton[] {
                new EditorButton()});
            this.dateEditStart.Size = new Size(89, 20);
            this.dateEditStart.TabIndex = 53;
            // 
            // labelX11
            // 
            this.labelX11.Font = new Font("宋体", 10F);
            this.labelX11.ForeColor = Color.FromArgb(205, 205, 205);
            this.labelX11.Location = new Point(261, 7);
            this.labelX11.Name = "labelX11";
            this.labelX11.Size = new Size(64, 23);
            this.labelX11.TabIndex = 52;
            this.labelX11.Text = "起止日期";
            // 
            // btn_cancel
            // 
            this.btn_cancel.Appearance.BackColor = Color.FromArgb(73, 73, 73);
            this.btn_cancel.Appearance.BorderColor = Color.FromArgb(40, 40, 40);
            this.btn_cancel.Appearance.ForeColor = Color.FromArgb(205, 205, 205);
            this.btn_cancel.Appearance.Options.UseBackColor = true;
            this.btn_cancel.Appearance.Options.UseBorderColor = true;
            this.btn_cancel.Appearance.Options.UseForeColor = true;
            this.btn_cancel.ButtonStyle = BorderStyles.HotFlat;
            this.btn_cancel.Location = new Point(194, 5);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new Size(61, 23);
            this.btn_cancel.TabIndex = 43;
            this.btn_cancel.Text = "撤单";
            // 
            // labelX2
            // 
            this.labelX2.Font = new Font("宋体", 12F, FontStyle.Bold);
            this.labelX2.ForeColor = Color.FromArgb(240, 240, 240);
            this.labelX2.Location = new Point(11, 6);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new Size(118, 23);
            this.labelX2.TabIndex = 28;
            this.labelX2.Text = "提货申请记录";
            // 
            // labelX1
            // 
            this.labelX1.Font = new Font("宋体", 12F, FontStyle.Bold);
            this.labelX1.ForeColor = Color.FromArgb(240, 240, 240);
            this.labelX1.Location = new Point(11, 4);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new Size(57, 23);
            this.labelX1.TabIndex = 28;
            this.labelX1.Text = "撤单";
            // 
            // FrmRequitison
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1001, 282);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelBottom);
            this.Name = "FrmRequitison";
            this.Text = "FrmRequitison";
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            ((ISupportInitialize)(this.dateEditDelivery.Properties.VistaTimeProperties)).EndInit();
            ((ISupportInitialize)(this.dateEditDelivery.Properties)).EndInit();
            this.panel1.ResumeLayout(false);
            ((ISupportInitialize)(this.gridControl1)).EndInit();
            ((ISupportInitialize)(this.gridView1)).EndInit();
            ((ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            this.panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.dateEditEnd.Properties.VistaTimeProperties)).EndInit();
            ((ISupportInitialize)(this.dateEditEnd.Properties)).EndInit();
            ((ISupportInitialize)(this.dateEditStart.Properties.VistaTimeProperties)).EndInit();
            ((ISupportInitialize)(this.dateEditStart.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
