/*
 * Shows the doctor accounts stored in an XML file, whose path comes from Doctor.fileName, and lets
 * the user add, edit or delete them. The load handler builds a three-column list view: a narrow
 * blank column, then the name and the creation date. NewDoct and EditDoct get this form and reach
 * its list through GetListbox. Delete asks for the logged-in doctor's password through frmPwd.
 * RemoveEntry is public and does the actual removal of the selected row and its record.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.IO;

namespace ImagingWorkstation
{
    public class DoctAdmin : Form
    {
        private Button btnNew;
        private Button btnEdit;
        private Button btnDelete;
        private ListView listViewDoct;
        private Panel panel1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Set to -1 by the constructor and reassigned in the load handler only when rows were
        /// loaded.
        /// </summary>
        private int nCurIndex;
        /// <summary>
        /// Name of the logged-in doctor. RemoveEntry compares it against the selected row to block
        /// deleting that account, and btnDelete_Click uses it to look up the password asked for
        /// before a deletion.
        /// </summary>
        private string doctor;
        /// <summary>
        /// The Load handler is attached after InitializeComponent, so columns and rows are built
        /// when the form is first shown, not when it is constructed.
        /// </summary>
        public DoctAdmin(string sdoctor)
        {
            doctor = sdoctor;
            InitializeComponent();
            this.Load += new EventHandler(DoctAdmin_Load);
            nCurIndex = -1;
        }

        /// <summary>
        /// NewDoct appends rows through this reference, and both dialogs clear the selection
        /// through it.
        /// </summary>
        public ListView GetListbox()
        {
            return listViewDoct;
        }

        private void DoctAdmin_Load(object sender, EventArgs e)
        {
            Doctor doct = new Doctor();
            XmlDocument doc = new XmlDocument();
            // If the file is missing, a message in the current language is shown and the handler
            // returns before any columns are added, so the list stays empty and has no headers.
            if (File.Exists(doct.fileName))
            {
                doc.Load(doct.fileName);
            }
            else
            {
                if (Language.getInstance().getLanguageState())//英文
                    MessageBox.Show("The doctor list file does not exist！");
                else
                {//原始
                    MessageBox.Show("医生列表文件不存在！");
                }
                return;
            }
            // The root element must be DoctorList; each child element is one doctor, with Name and
            // Date attributes.
            XmlNode node = doc.SelectSingleNode("DoctorList");
            XmlNodeList nodeList = node.ChildNodes;


            System.Windows.Forms.ColumnHeader Doctor = new System.Windows.Forms.ColumnHeader();
            if (Language.getInstance().getLanguageState())//英文
                Doctor.Text = "Doctor";
            else { Doctor.Text = "医生"; }
            Doctor.Width = 60;
            Doctor.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;

            System.Windows.Forms.ColumnHeader Date = new System.Windows.Forms.ColumnHeader();
            if (Language.getInstance().getLanguageState())//英文
                Date.Text = "Create Date";
            else { Date.Text = "创建日期"; }
            Date.Width = 150;
            Date.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;

            // Column 0 is 2 pixels wide and holds the item's own Text, which is never set. The
            // name and date therefore land in subitems 1 and 2, which is why the rest of the code
            // reads the name from SubItems[1].
            listViewDoct.Columns.Add("", 2, HorizontalAlignment.Center);
            listViewDoct.Columns.Add(Doctor);
            listViewDoct.Columns.Add(Date);

            // BeginUpdate and EndUpdate suspend redrawing while every row is added.
            listViewDoct.BeginUpdate();
            foreach (XmlNode nodeUser in nodeList)
            {
                XmlElement xeInfo = (XmlElement)nodeUser;
                string sDoct = xeInfo.GetAttribute("Name");
                string sDate = xeInfo.GetAttribute("Date");
                // The Date attribute is parsed with the current culture and redisplayed through
                // DateTime.ToString, so the shown text follows the culture, not the file. A Date
                // that cannot be parsed throws out of the load handler.
                DateTime dateTime = Convert.ToDateTime(sDate);
                ListViewItem listViewItem = new ListViewItem();
                listViewItem.SubItems.Add(sDoct);
                listViewItem.SubItems.Add(dateTime.ToString());
                listViewDoct.Items.Add(listViewItem);
            }
            listViewDoct.EndUpdate();

            if (listViewDoct.Items.Count != 0)
            {
                nCurIndex = 0;
                nCurIndex = listViewDoct.SelectedIndices.IndexOf(0);
            }
        }

        /// <summary>
        /// NewDoct is modal and appends its new row to this list itself before it closes.
        /// </summary>
        private void btnNew_Click(object sender, EventArgs e)
        {
            NewDoct newDoct = new NewDoct(this);
            newDoct.ShowDialog();
        }

        /// <summary>
        /// Double-clicking the list routes here too. MultiSelect is off, so at most one row can be
        /// selected, and its name is passed to EditDoct.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            listViewDoct.Refresh();
            if (listViewDoct.SelectedItems.Count == 0)
            {
                if (Language.getInstance().getLanguageState())//英文
                {
                    MessageBox.Show("Please select a doctor!");
                }
                else
                {
                    MessageBox.Show("没有选中医生!");
                }
                return;
            }

            string stName = listViewDoct.SelectedItems[0].SubItems[1].Text;
            EditDoct editDoct = new EditDoct(this, stName);
            editDoct.Owner = this;
            editDoct.ShowDialog();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (listViewDoct.SelectedItems.Count == 0)
            {
                if (Language.getInstance().getLanguageState())//英文
                {
                    MessageBox.Show("Please select a doctor!");
                }
                else
                {
                    MessageBox.Show("没有选中医生!");
                }
                return;
            }

            // Deletion is refused when only one row remains, so this form can never empty the
            // list.
            if (listViewDoct.Items.Count == 1)
            {
                if (Language.getInstance().getLanguageState())//英文
                {
                    MessageBox.Show("could not delete the final doctor user!");
                }
                else
                {
                    MessageBox.Show("不允许删除最后一个医生用户！");
                }
                return;
            }

            // The password looked up belongs to the logged-in doctor, not the selected row. If the
            // lookup throws, pwd stays empty and the dialog is still shown.
            Doctor doct = new Doctor();
            string pwd = "";
            try
            {
                pwd = doct.GetPassword(doctor);
            }
            catch (Exception)
            { }
            // frmPwd receives the expected password and opens modally, owned by this form; this
            // handler removes nothing itself.
            frmPwd frmPwd = new frmPwd(pwd);
            frmPwd.Owner = this;
            frmPwd.ShowDialog();
        }

        /// <summary>
        /// Assumes a row is selected, since it indexes SelectedItems[0]. Removing the logged-in
        /// doctor is refused. Otherwise the record is deleted from the store first, then the row is
        /// removed from the list.
        /// </summary>
        public void RemoveEntry()
        {
            string stName = listViewDoct.SelectedItems[0].SubItems[1].Text;
            Doctor doct = new Doctor();
            if (stName == doctor)
            {
                if (Language.getInstance().getLanguageState())//英文
                {
                    MessageBox.Show("Not allowed to delete the user logged in!");
                }
                else
                {
                    MessageBox.Show("不允许删除登录用户!");
                }
                return;
            }
            doct.RemoveRecord(stName);
            listViewDoct.Items.Remove(listViewDoct.SelectedItems[0]);
        }

        /// <summary>
        /// The handler ignores its arguments, so nulls are passed.
        /// </summary>
        private void listViewDoct_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            btnEdit_Click(null, null);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer's component container when disposing, then lets the base Form
            // release the controls.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DoctAdmin));
            this.listViewDoct = new System.Windows.Forms.ListView();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnNew = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            resources.ApplyResources(this.listViewDoct, "listViewDoct");
            this.listViewDoct.FullRowSelect = true;
            this.listViewDoct.MultiSelect = false;
            this.listViewDoct.Name = "listViewDoct";
            this.listViewDoct.UseCompatibleStateImageBehavior = false;
            this.listViewDoct.View = System.Windows.Forms.View.Details;
            this.listViewDoct.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewDoct_MouseDoubleClick);
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = false;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.UseVisualStyleBackColor = false;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Name = "btnNew";
            this.btnNew.UseVisualStyleBackColor = false;
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.btnNew);
            this.panel1.Controls.Add(this.listViewDoct);
            this.panel1.Controls.Add(this.btnEdit);
            this.panel1.Controls.Add(this.btnDelete);
            this.panel1.Name = "panel1";
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(221)))), ((int)(((byte)(238)))));
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DoctAdmin";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
