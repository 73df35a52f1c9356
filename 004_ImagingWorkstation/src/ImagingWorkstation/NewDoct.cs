/*
 * Dialog that adds a doctor. The name is checked against an allowed character set and a length
 * budget, and names ending in Chinese characters count double. The two password entries must
 * match. The record is then written through Doctor.Write2Xml and a matching row is appended to the
 * parent DoctAdmin list.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace ImagingWorkstation
{
    public class NewDoct : Form
    {
        private Label lblName;
        private Label lblPwd1;
        private Label lblPwd2;
        private Button btnOK;
        private Button btnCancel;
        private TextBox txtPwd1;
        private TextBox txtPwd2;
        private TextBox txtName;
        private GroupBox groupBox1;
        private Panel panel1;

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewDoct));
            this.lblName = new System.Windows.Forms.Label();
            this.lblPwd1 = new System.Windows.Forms.Label();
            this.lblPwd2 = new System.Windows.Forms.Label();
            this.txtPwd1 = new System.Windows.Forms.TextBox();
            this.txtPwd2 = new System.Windows.Forms.TextBox();
            this.txtName = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // lblPwd1
            // 
            resources.ApplyResources(this.lblPwd1, "lblPwd1");
            this.lblPwd1.Name = "lblPwd1";
            // 
            // lblPwd2
            // 
            resources.ApplyResources(this.lblPwd2, "lblPwd2");
            this.lblPwd2.Name = "lblPwd2";
            // 
            // txtPwd1
            // 
            resources.ApplyResources(this.txtPwd1, "txtPwd1");
            this.txtPwd1.Name = "txtPwd1";
            // 
            // txtPwd2
            // 
            resources.ApplyResources(this.txtPwd2, "txtPwd2");
            this.txtPwd2.Name = "txtPwd2";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.txtPwd1);
            this.groupBox1.Controls.Add(this.txtName);
            this.groupBox1.Controls.Add(this.lblName);
            this.groupBox1.Controls.Add(this.txtPwd2);
            this.groupBox1.Controls.Add(this.lblPwd1);
            this.groupBox1.Controls.Add(this.lblPwd2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Name = "panel1";
            // 
            // NewDoct
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(221)))), ((int)(((byte)(238)))));
            this.Controls.Add(this.panel1);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewDoct";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NewDoct_KeyDown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion


        /// <summary>
        /// Set to null here and disposed only if non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// mParent is needed later by the OK and Cancel handlers to change the parent's list.
        /// </summary>
        public NewDoct(DoctAdmin dctAdmin)
        {
            InitializeComponent();
            mParent = dctAdmin;
        }

        private DoctAdmin mParent;

        private void btnOK_Click(object sender, EventArgs e)
        {
            // reg accepts ASCII letters, digits and CJK ideographs from U+4E00 to U+9FA5. Inside
            // reg2's brackets, \s{0} adds whitespace plus the literal characters '{', '0' and '}',
            // so the English branch also allows spaces and braces. Both patterns need at least one
            // character.
            Regex reg = new Regex(@"^[A-Za-z0-9\u4e00-\u9fa5]+$");//只校验中文,英文,数字
            Regex reg2 = new Regex(@"^[A-Za-z0-9\s{0}\u4e00-\u9fa5]+$");
            int len;
            if (Language.getInstance().getLanguageState())//英文
            {
                len = txtName.Text.Trim().Length;
                // The length doubles when the name is valid and ends in a CJK character, since the
                // second pattern is anchored only at the end. The limit is 10. For example, "张三"
                // counts 2×2=4 and passes, six CJK characters count 12 and fail, "张三AB" counts 4,
                // and 11 Latin letters fail.
                if (reg2.IsMatch(txtName.Text.Trim()) && Regex.IsMatch(txtName.Text.Trim(), @"[\u4e00-\u9fa5]+$"))
                {
                    len = len * 2;
                }
                else if (reg2.IsMatch(txtName.Text.Trim()))
                {
                    len = len;
                }
                else {
                    MessageBox.Show("invalid doctor name!");
                    txtName.Focus();
                    return;
                }
              
                if (len > 10)
                {
                    MessageBox.Show("doctor name is overlength!");
                    txtName.Focus();
                    return;
                }
            }
            else
            {//原始
                // Same rule as the English branch, but with reg, so spaces and braces are
                // rejected.
                len = txtName.Text.Trim().Length;
                if (reg.IsMatch(txtName.Text.Trim()) && Regex.IsMatch(txtName.Text.Trim(), @"[\u4e00-\u9fa5]+$"))
                {
                    len = len * 2;
                }
                else if(reg.IsMatch(txtName.Text.Trim()))
                {
                    len = len ;
                }else{
                    MessageBox.Show("无效的医生姓名！");
                    txtName.Focus();
                    return;
                }


                if (len > 10)
                {
                    MessageBox.Show("医生姓名过长！");
                    txtName.Focus();
                    return;
                }
            }

            Doctor doct = new Doctor();
            // Password matching is checked only after the name has passed validation.
            if (txtPwd1.Text.CompareTo(txtPwd2.Text) == 0)
            {
                doct.mPwd = txtPwd1.Text;
            }
            else
            {
                doct.mPwd = null;
                if (Language.getInstance().getLanguageState())//英文
                    MessageBox.Show("two passwords do not match!");
                else
                {//原始
                    MessageBox.Show("两次密码输入不一致！");
                }
                return;
            }
            // This check uses the untrimmed text. An empty or blank trimmed name has already
            // failed the regex checks above.
            if (txtName.Text.Length == 0)
            {
                if (Language.getInstance().getLanguageState())//英文
                {
                    MessageBox.Show("Please enter valid doctor name");
                }
                else
                {//原始
                    MessageBox.Show("请输入有效的医生姓名！");
                }
                return;
            }
            // The stored name is the untrimmed text, even though validation used the trimmed text.
            doct.mName = txtName.Text;
            doct.Write2Xml();

            // The row layout matches DoctAdmin's load handler: blank item text, then name, then
            // date. Here the date is mArchiveDate as Doctor holds it, not reformatted through
            // DateTime.
            ListViewItem listViewItem = new ListViewItem();
            listViewItem.SubItems.Add(doct.mName);
            listViewItem.SubItems.Add(doct.mArchiveDate);
            mParent.GetListbox().Items.Add(listViewItem);
            mParent.GetListbox().SelectedItems.Clear();
            Close();
            this.Dispose();

        }

        /// <summary>
        /// KeyPreview is true in InitializeComponent, so Enter pressed in any control runs the OK
        /// logic.
        /// </summary>
        private void NewDoct_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode.Equals(Keys.Enter))
            {
                btnOK_Click(null, null);
            }
        }
        /// <summary>
        /// Closes without writing and clears the parent's selection.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            mParent.GetListbox().SelectedItems.Clear();
            Close();
        }
    }
}
