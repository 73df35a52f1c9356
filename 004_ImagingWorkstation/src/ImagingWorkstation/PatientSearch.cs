/*
 * Collects patient search conditions in a modal dialog. Search copies the trimmed ID and name
 * texts and the period index into public fields and closes with OK. Cancel closes without touching
 * them, so a caller should read the fields only after an OK result; otherwise it sees "", "" and
 * 0.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ImagingWorkstation
{
    /// <summary>
    /// Search conditions of the patient list: part of the ID, part of the name, and the archive
    /// period (combIndex 0 all, 1 last day, 2 week, 3 month, 4 three months, 5 six months, 6 year).
    /// </summary>
    public class PatientSearch : Form
    {
        public string txtID = "";
        public string txtName = "";
        public int combIndex = 0;

        private TextBox tbID;
        private TextBox tbName;
        private ComboBox cbPeriod;

        public PatientSearch()
        {
            bool english = Language.getInstance().getLanguageState();
            Text = english ? "Search" : "查询";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(330, 170);
            BackColor = Color.FromArgb(207, 221, 238);
            Controls.Add(new Label { Text = "ID:", Location = new Point(16, 20), AutoSize = true });
            Controls.Add(new Label { Text = english ? "Name:" : "姓名：", Location = new Point(16, 56), AutoSize = true });
            Controls.Add(new Label { Text = english ? "Created:" : "建档时间：", Location = new Point(16, 92), AutoSize = true });
            tbID = new TextBox { Name = "tbID", Location = new Point(110, 16), Size = new Size(200, 23) };
            tbName = new TextBox { Name = "tbName", Location = new Point(110, 52), Size = new Size(200, 23) };
            cbPeriod = new ComboBox { Name = "cbPeriod", Location = new Point(110, 88), Size = new Size(200, 23), DropDownStyle = ComboBoxStyle.DropDownList };
            // Both lists have the same seven entries in the same order, so an index means the same
            // period in either language.
            cbPeriod.Items.AddRange(english
                ? new object[] { "All", "Last day", "Last week", "Last month", "Last 3 months", "Last 6 months", "Last year" }
                : new object[] { "全部", "最近一天", "最近一周", "最近一个月", "最近三个月", "最近六个月", "最近一年" });
            // Index 0 is preselected, so an unchanged dialog returns combIndex 0; with
            // DropDownList the index is always one of 0 to 6.
            cbPeriod.SelectedIndex = 0;
            Button btnOK = new Button { Name = "btnOK", Text = english ? "Search" : "查询", Location = new Point(110, 128), Size = new Size(90, 28) };
            Button btnCancel = new Button { Name = "btnCancel", Text = english ? "Cancel" : "取消", Location = new Point(220, 128), Size = new Size(90, 28) };
            btnOK.Click += btnOK_Click;
            btnCancel.Click += (s, e) => Close();
            // Enter triggers Search and Escape triggers Cancel.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { tbID, tbName, cbPeriod, btnOK, btnCancel });
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Trim means "  12 " is returned as "12", and a box of only spaces gives "".
            txtID = tbID.Text.Trim();
            txtName = tbName.Text.Trim();
            combIndex = cbPeriod.SelectedIndex;
            // DialogResult is set before Close so ShowDialog returns OK.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
