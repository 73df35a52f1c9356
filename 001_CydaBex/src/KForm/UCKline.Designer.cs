namespace CydaBex.KForm
{
    partial class UCKline
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.chartGraph1 = new CydaBex.Kline.ChartGraph();
            this.panelK = new System.Windows.Forms.Panel();
            this.panelIndictor = new System.Windows.Forms.Panel();
            this.btn_timeline = new DevExpress.XtraEditors.SimpleButton();
            this.btn_min1 = new DevExpress.XtraEditors.SimpleButton();
            this.btn_min5 = new DevExpress.XtraEditors.SimpleButton();
            this.btn_min15 = new DevExpress.XtraEditors.SimpleButton();
            this.btn_min30 = new DevExpress.XtraEditors.SimpleButton();
            this.btn_min60 = new DevExpress.XtraEditors.SimpleButton();
            this.btn_day = new DevExpress.XtraEditors.SimpleButton();
            this.btn_week = new DevExpress.XtraEditors.SimpleButton();
            this.btn_macd = new DevExpress.XtraEditors.SimpleButton();
            this.btn_kdj = new DevExpress.XtraEditors.SimpleButton();
            this.btn_boll = new DevExpress.XtraEditors.SimpleButton();
            this.btn_ema = new DevExpress.XtraEditors.SimpleButton();
            this.btn_trix = new DevExpress.XtraEditors.SimpleButton();
            this.btn_stochrsi = new DevExpress.XtraEditors.SimpleButton();
            this.btn_rsi = new DevExpress.XtraEditors.SimpleButton();
            this.btn_emv = new DevExpress.XtraEditors.SimpleButton();
            this.btn_dmi = new DevExpress.XtraEditors.SimpleButton();
            this.btn_wr = new DevExpress.XtraEditors.SimpleButton();
            this.btn_obv = new DevExpress.XtraEditors.SimpleButton();
            this.btn_mtm = new DevExpress.XtraEditors.SimpleButton();
            this.btn_cci = new DevExpress.XtraEditors.SimpleButton();
            this.btn_vwap = new DevExpress.XtraEditors.SimpleButton();
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.panelK.SuspendLayout();
            this.panelIndictor.SuspendLayout();
            this.SuspendLayout();
            // 
            // chartGraph1
            // 
            this.chartGraph1.BackColor = System.Drawing.Color.Black;
            this.chartGraph1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartGraph1.Location = new System.Drawing.Point(0, 28);
            this.chartGraph1.Name = "chartGraph1";
            this.chartGraph1.Size = new System.Drawing.Size(900, 544);
            this.chartGraph1.TabIndex = 0;
            // 
            // panelK
            // 
            this.panelK.BackColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.panelK.Controls.Add(this.btn_week);
            this.panelK.Controls.Add(this.btn_day);
            this.panelK.Controls.Add(this.btn_min60);
            this.panelK.Controls.Add(this.btn_min30);
            this.panelK.Controls.Add(this.btn_min15);
            this.panelK.Controls.Add(this.btn_min5);
            this.panelK.Controls.Add(this.btn_min1);
            this.panelK.Controls.Add(this.btn_timeline);
            this.panelK.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelK.Location = new System.Drawing.Point(0, 0);
            this.panelK.Name = "panelK";
            this.panelK.Size = new System.Drawing.Size(900, 28);
            this.panelK.TabIndex = 1;
            // 
            // panelIndictor
            // 
            this.panelIndictor.BackColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.panelIndictor.Controls.Add(this.btn_vwap);
            this.panelIndictor.Controls.Add(this.btn_cci);
            this.panelIndictor.Controls.Add(this.btn_mtm);
            this.panelIndictor.Controls.Add(this.btn_obv);
            this.panelIndictor.Controls.Add(this.btn_wr);
            this.panelIndictor.Controls.Add(this.btn_dmi);
            this.panelIndictor.Controls.Add(this.btn_emv);
            this.panelIndictor.Controls.Add(this.btn_rsi);
            this.panelIndictor.Controls.Add(this.btn_stochrsi);
            this.panelIndictor.Controls.Add(this.btn_trix);
            this.panelIndictor.Controls.Add(this.btn_ema);
            this.panelIndictor.Controls.Add(this.btn_boll);
            this.panelIndictor.Controls.Add(this.btn_kdj);
            this.panelIndictor.Controls.Add(this.btn_macd);
            this.panelIndictor.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelIndictor.Location = new System.Drawing.Point(0, 572);
            this.panelIndictor.Name = "panelIndictor";
            this.panelIndictor.Size = new System.Drawing.Size(900, 28);
            this.panelIndictor.TabIndex = 2;
            // 
            // btn_timeline
            // 
            this.btn_timeline.AllowFocus = false;
            this.btn_timeline.Appearance.BackColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.btn_timeline.Appearance.BorderColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.btn_timeline.Appearance.ForeColor = System.Drawing.Color.FromArgb(183, 183, 183);
            this.btn_timeline.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.btn_timeline.Location = new System.Drawing.Point(4, 2);
            this.btn_timeline.Name = "btn_timeline";
            this.btn_timeline.Size = new System.Drawing.Size(52, 24);
            this.btn_timeline.TabIndex = 0;
            this.btn_timeline.Text = "分时";
            this.btn_timeline.Click += new System.EventHandler(this.btn_timeline_Click);
            // 
            // btn_min1
            // 
            this.btn_min1.AllowFocus = false;
            this.btn_min1.Appearance.BackColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.btn_min1.Appearance.BorderColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.btn_min1.Appearance.ForeColor = System.Drawing.Color.FromArgb(183, 183, 183);
            this.btn_min1.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.btn_min1.Location = new System.Drawing.Point(60, 2);
            this.btn_min1.Name = "btn_min1";
            this.btn_min1.Size = new System.Drawing.Size(52, 24);
            this.btn_min1.TabIndex = 1;
            this.btn_min1.Text = "1分";
            this.btn_min1.Click += new System.EventHandler(this.btn_min1_Click);
            // 
            // btn_min5
            // 
            this.btn_min5.AllowFocus = false;
            this.btn_min5.Appearance.BackColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.btn_min5.Appearance.BorderColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.btn_min5.Appearance.ForeColor = System.Drawing.Color.FromArgb(183, 183, 183);
            this.btn_min5.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.btn_min5.Location = new System.Drawing.Point(116, 2);
            this.btn_min5.Name = "btn_min5";
            this.btn_min5.Size = new System.Drawing.Size(52, 24);
            this.btn_min5.TabIndex = 2;
            this.btn_min5.Text = "5分";
            this.btn_min5.Click += new System.EventHandler(this.btn_min5_Click);
            // 
            // btn_min15
            // 
            this.btn_min15.AllowFocus = false;
            this.btn_min15.Appearance.BackColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.btn_min15.Appearance.BorderColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.btn_min15.Appearance.ForeColor = System.Drawing.Color.FromArgb(183, 183, 183);
            this.btn_min15.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.btn_min15.Location = new System.Drawing.Point(172, 2);
            this.btn_min15.Name = "btn_min15";
            this.btn_min15.Size = new System.Drawing.Size(52, 24);
            this.btn_min15.TabIndex = 3;
            this.btn_min15.Text = "15分";
            this.btn_min15.Click += new System.EventHandler(this.btn_min15_Click);
            // 
            // btn_min30
            // 
            this.btn_min30.AllowFocus = false;
            this.btn_min30.Appearance.BackColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.btn_min30.Appearance.BorderColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.btn_min30.Appearance.ForeColor = System.Drawing.Color.FromArgb(183, 183, 183);
            this.btn_min30.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.btn_min30.Location = new System.Drawing.Point(228, 2);
            this.btn_min30.Name = "btn_min30";
            this.btn_min30.Size = new System.Drawing.Size(52, 24);
            this.btn_min30.TabIndex = 4;
            this.btn_min30.Text = "30分";
            this.btn_min30.Click += new System.EventHandler(this.btn_min30_Click);
            // 
            // btn_min60
            // 
            this.btn_min60.AllowFocus = false;
            this.btn_min60.Appearance.BackColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.btn_min60.Appearance.BorderColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.btn_min60.Appearance.ForeColor = System.Drawing.Color.FromArgb(183, 183, 183);
            this.btn_min60.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.btn_min60.Location = new System.Drawing.Point(284, 2);
            this.btn_min60.Name = "btn_min60";
            this.btn_min60.Size = new System.Drawing.Size(52, 24);
            this.btn_min60.TabIndex = 5;
            this.btn_min60.Text = "60分";
            this.btn_min60.Click += new System.EventHandler(this.btn_min60_Click);
            // 
            // btn_day
            // 
            this.btn_day.AllowFocus = false;
            this.btn_day.Appearance.BackColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.btn_day.Appearance.BorderColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.btn_day.Appearance.ForeColor = System.Drawing.Color.FromArgb(183, 183, 183);
            this.btn_day.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.btn_day.Location = new System.Drawing.Point(340, 2);
            this.btn_day.Name = "btn_day";
            this.btn_day.Size = new System.Drawing.Size(52, 24);
            this.btn_day.TabIndex = 6;
            this.btn_day.Text = "日线";
            this.btn_day.Click += new System.EventHandler(this.btn_day_Click);
            // 
            // btn_week
            // 
            this.btn_week.AllowFocus = false;
            this.btn_week.Appearance.BackColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.btn_week.Appearance.BorderColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.btn_week.Appearance.ForeColor = System.Drawing.Color.FromArgb(183, 183, 183);
            this.btn_week.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.btn_week.Location = new System.Drawing.Point(396, 2);
            this.btn_week.Name = "btn_week";
            this.btn_week.Size = new System.Drawing.Size(52, 24);
            this.btn_week.TabIndex = 7;
            this.btn_week.Text = "周线";
            this.btn_week.Click += new System.EventHandler(this.btn_week_Click);
            // 
            // btn_macd
            // 
            this.btn_macd.AllowFocus = false;
            this.btn_macd.Appearance.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_macd.Appearance.BackColor2 = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_macd.Appearance.BorderColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_macd.Appearance.ForeColor = System.Drawing.Color.FromArgb(183, 183, 183);
            this.btn_macd.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.btn_macd.Location = new System.Drawing.Point(4, 2);
            this.btn_macd.Name = "btn_macd";
            this.btn_macd.Size = new System.Drawing.Size(52, 24);
            this.btn_macd.TabIndex = 0;
            this.btn_macd.Tag = "macd";
            this.btn_macd.Text = "MACD";
            this.btn_macd.Click += new System.EventHandler(this.btn_Indicator_Click);
            // 
            // btn_kdj
            // 
            this.btn_kdj.AllowFocus = false;
            this.btn_kdj.Appearance.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_kdj.Appearance.BackColor2 = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_kdj.Appearance.BorderColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_kdj.Appearance.ForeColor = System.Drawing.Color.FromArgb(183, 183, 183);
            this.btn_kdj.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.btn_kdj.Location = new System.Drawing.Point(60, 2);
            this.btn_kdj.Name = "btn_kdj";
            this.btn_kdj.Size = new System.Drawing.Size(52, 24);
            this.btn_kdj.TabIndex = 1;
            this.btn_kdj.Tag = "kdj";
            this.btn_kdj.Text = "KDJ";
            this.btn_kdj.Click += new System.EventHandler(this.btn_Indicator_Click);
            // 
            // btn_boll
            // 
            this.btn_boll.AllowFocus = false;
            this.btn_boll.Appearance.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_boll.Appearance.BackColor2 = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_boll.Appearance.BorderColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_boll.Appearance.ForeColor = System.Drawing.Color.FromArgb(183, 183, 183);
            this.btn_boll.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.btn_boll.Location = new System.Drawing.Point(116, 2);
            this.btn_boll.Name = "btn_boll";
            this.btn_boll.Size = new System.Drawing.Size(52, 24);
            this.btn_boll.TabIndex = 2;
            this.btn_boll.Tag = "boll";
            this.btn_boll.Text = "BOLL";
            this.btn_boll.Click += new System.EventHandler(this.btn_Indicator_Click);
            // 
            // btn_ema
            // 
            this.btn_ema.AllowFocus = false;
            this.btn_ema.Appearance.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_ema.Appearance.BackColor2 = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_ema.Appearance.BorderColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_ema.Appearance.ForeColor = System.Drawing.Color.FromArgb(183, 183, 183);
            this.btn_ema.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.btn_ema.Location = new System.Drawing.Point(172, 2);
            this.btn_ema.Name = "btn_ema";
            this.btn_ema.Size = new System.Drawing.Size(52, 24);
            this.btn_ema.TabIndex = 3;
            this.btn_ema.Tag = "ema";
            this.btn_ema.Text = "EMA";
            this.btn_ema.Click += new System.EventHandler(this.btn_Indicator_Click);
            // 
            // btn_trix
            // 
            this.btn_trix.AllowFocus = false;
            this.btn_trix.Appearance.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_trix.Appearance.BackColor2 = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_trix.Appearance.BorderColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_trix.Appearance.ForeColor = System.Drawing.Color.FromArgb(183, 183, 183);
            this.btn_trix.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.btn_trix.Location = new System.Drawing.Point(228, 2);
            this.btn_trix.Name = "btn_trix";
            this.btn_trix.Size = new System.Drawing.Size(52, 24);
            this.btn_trix.TabIndex = 4;
            this.btn_trix.Tag = "trix";
            this.btn_trix.Text = "TRIX";
            this.btn_trix.Click += new System.EventHandler(this.btn_Indicator_Click);
            // 
            // btn_stochrsi
            // 
            this.btn_stochrsi.AllowFocus = false;
            this.btn_stochrsi.Appearance.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_stochrsi.Appearance.BackColor2 = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_stochrsi.Appearance.BorderColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_stochrsi.Appearance.ForeColor = System.Drawing.Color.FromArgb(183, 183, 183);
            this.btn_stochrsi.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.btn_stochrsi.Location = new System.Drawing.Point(284, 2);
            this.btn_stochrsi.Name = "btn_stochrsi";
            this.btn_stochrsi.Size = new System.Drawing.Size(66, 24);
            this.btn_stochrsi.TabIndex = 5;
            this.btn_stochrsi.Tag = "stochrsi";
            this.btn_stochrsi.Text = "StochRSI";
            this.btn_stochrsi.Click += new System.EventHandler(this.btn_Indicator_Click);
            // 
            // btn_rsi
            // 
            this.btn_rsi.AllowFocus = false;
            this.btn_rsi.Appearance.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_rsi.Appearance.BackColor2 = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_rsi.Appearance.BorderColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_rsi.Appearance.ForeColor = System.Drawing.Color.FromArgb(183, 183, 183);
            this.btn_rsi.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.btn_rsi.Location = new System.Drawing.Point(354, 2);
            this.btn_rsi.Name = "btn_rsi";
            this.btn_rsi.Size = new System.Drawing.Size(52, 24);
            this.btn_rsi.TabIndex = 6;
            this.btn_rsi.Tag = "rsi";
            this.btn_rsi.Text = "RSI";
            this.btn_rsi.Click += new System.EventHandler(this.btn_Indicator_Click);
            // 
            // btn_emv
            // 
            this.btn_emv.AllowFocus = false;
            this.btn_emv.Appearance.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_emv.Appearance.BackColor2 = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_emv.Appearance.BorderColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_emv.Appearance.ForeColor = System.Drawing.Color.FromArgb(183, 183, 183);
            this.btn_emv.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.btn_emv.Location = new System.Drawing.Point(410, 2);
            this.btn_emv.Name = "btn_emv";
            this.btn_emv.Size = new System.Drawing.Size(52, 24);
            this.btn_emv.TabIndex = 7;
            this.btn_emv.Tag = "emv";
            this.btn_emv.Text = "EMV";
            this.btn_emv.Click += new System.EventHandler(this.btn_Indicator_Click);
            // 
            // btn_dmi
            // 
            this.btn_dmi.AllowFocus = false;
            this.btn_dmi.Appearance.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_dmi.Appearance.BackColor2 = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_dmi.Appearance.BorderColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_dmi.Appearance.ForeColor = System.Drawing.Color.FromArgb(183, 183, 183);
            this.btn_dmi.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.btn_dmi.Location = new System.Drawing.Point(466, 2);
            this.btn_dmi.Name = "btn_dmi";
            this.btn_dmi.Size = new System.Drawing.Size(52, 24);
            this.btn_dmi.TabIndex = 8;
            this.btn_dmi.Tag = "dmi";
            this.btn_dmi.Text = "DMI";
            this.btn_dmi.Click += new System.EventHandler(this.btn_Indicator_Click);
            // 
            // btn_wr
            // 
            this.btn_wr.AllowFocus = false;
            this.btn_wr.Appearance.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_wr.Appearance.BackColor2 = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_wr.Appearance.BorderColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_wr.Appearance.ForeColor = System.Drawing.Color.FromArgb(183, 183, 183);
            this.btn_wr.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.btn_wr.Location = new System.Drawing.Point(522, 2);
            this.btn_wr.Name = "btn_wr";
            this.btn_wr.Size = new System.Drawing.Size(52, 24);
            this.btn_wr.TabIndex = 9;
            this.btn_wr.Tag = "wr";
            this.btn_wr.Text = "WR";
            this.btn_wr.Click += new System.EventHandler(this.btn_Indicator_Click);
            // 
            // btn_obv
            // 
            this.btn_obv.AllowFocus = false;
            this.btn_obv.Appearance.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_obv.Appearance.BackColor2 = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_obv.Appearance.BorderColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_obv.Appearance.ForeColor = System.Drawing.Color.FromArgb(183, 183, 183);
            this.btn_obv.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.btn_obv.Location = new System.Drawing.Point(578, 2);
            this.btn_obv.Name = "btn_obv";
            this.btn_obv.Size = new System.Drawing.Size(52, 24);
            this.btn_obv.TabIndex = 10;
            this.btn_obv.Tag = "obv";
            this.btn_obv.Text = "OBV";
            this.btn_obv.Click += new System.EventHandler(this.btn_Indicator_Click);
            // 
            // btn_mtm
            // 
            this.btn_mtm.AllowFocus = false;
            this.btn_mtm.Appearance.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_mtm.Appearance.BackColor2 = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_mtm.Appearance.BorderColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_mtm.Appearance.ForeColor = System.Drawing.Color.FromArgb(183, 183, 183);
            this.btn_mtm.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.btn_mtm.Location = new System.Drawing.Point(634, 2);
            this.btn_mtm.Name = "btn_mtm";
            this.btn_mtm.Size = new System.Drawing.Size(52, 24);
            this.btn_mtm.TabIndex = 11;
            this.btn_mtm.Tag = "mtm";
            this.btn_mtm.Text = "MTM";
            this.btn_mtm.Click += new System.EventHandler(this.btn_Indicator_Click);
            // 
            // btn_cci
            // 
            this.btn_cci.AllowFocus = false;
            this.btn_cci.Appearance.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_cci.Appearance.BackColor2 = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_cci.Appearance.BorderColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_cci.Appearance.ForeColor = System.Drawing.Color.FromArgb(183, 183, 183);
            this.btn_cci.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.btn_cci.Location = new System.Drawing.Point(690, 2);
            this.btn_cci.Name = "btn_cci";
            this.btn_cci.Size = new System.Drawing.Size(52, 24);
            this.btn_cci.TabIndex = 12;
            this.btn_cci.Tag = "cci";
            this.btn_cci.Text = "CCI";
            this.btn_cci.Click += new System.EventHandler(this.btn_Indicator_Click);
            // 
            // btn_vwap
            // 
            this.btn_vwap.AllowFocus = false;
            this.btn_vwap.Appearance.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_vwap.Appearance.BackColor2 = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_vwap.Appearance.BorderColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_vwap.Appearance.ForeColor = System.Drawing.Color.FromArgb(183, 183, 183);
            this.btn_vwap.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.btn_vwap.Location = new System.Drawing.Point(746, 2);
            this.btn_vwap.Name = "btn_vwap";
            this.btn_vwap.Size = new System.Drawing.Size(52, 24);
            this.btn_vwap.TabIndex = 13;
            this.btn_vwap.Tag = "vwap";
            this.btn_vwap.Text = "VWAP";
            this.btn_vwap.Click += new System.EventHandler(this.btn_Indicator_Click);
            // 
            // timer2
            // 
            this.timer2.Interval = 1000;
            // 
            // UCKline
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.chartGraph1);
            this.Controls.Add(this.panelIndictor);
            this.Controls.Add(this.panelK);
            this.Name = "UCKline";
            this.Size = new System.Drawing.Size(900, 600);
            this.panelK.ResumeLayout(false);
            this.panelIndictor.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private CydaBex.Kline.ChartGraph chartGraph1;
        private System.Windows.Forms.Panel panelK;
        private System.Windows.Forms.Panel panelIndictor;
        private DevExpress.XtraEditors.SimpleButton btn_timeline;
        private DevExpress.XtraEditors.SimpleButton btn_min1;
        private DevExpress.XtraEditors.SimpleButton btn_min5;
        private DevExpress.XtraEditors.SimpleButton btn_min15;
        private DevExpress.XtraEditors.SimpleButton btn_min30;
        private DevExpress.XtraEditors.SimpleButton btn_min60;
        private DevExpress.XtraEditors.SimpleButton btn_day;
        private DevExpress.XtraEditors.SimpleButton btn_week;
        private DevExpress.XtraEditors.SimpleButton btn_macd;
        private DevExpress.XtraEditors.SimpleButton btn_kdj;
        private DevExpress.XtraEditors.SimpleButton btn_boll;
        private DevExpress.XtraEditors.SimpleButton btn_ema;
        private DevExpress.XtraEditors.SimpleButton btn_trix;
        private DevExpress.XtraEditors.SimpleButton btn_stochrsi;
        private DevExpress.XtraEditors.SimpleButton btn_rsi;
        private DevExpress.XtraEditors.SimpleButton btn_emv;
        private DevExpress.XtraEditors.SimpleButton btn_dmi;
        private DevExpress.XtraEditors.SimpleButton btn_wr;
        private DevExpress.XtraEditors.SimpleButton btn_obv;
        private DevExpress.XtraEditors.SimpleButton btn_mtm;
        private DevExpress.XtraEditors.SimpleButton btn_cci;
        private DevExpress.XtraEditors.SimpleButton btn_vwap;
        private System.Windows.Forms.Timer timer2;
    }
}
