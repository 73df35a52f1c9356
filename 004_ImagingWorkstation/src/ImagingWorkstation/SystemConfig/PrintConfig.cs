/*
 * Edits report settings stored through the parent ImageListView. The constructor loads four values
 * by path under the PrintTemplate prefix into the controls. OK writes all four back in the same
 * order and then closes with OK; Cancel writes nothing. A stored template of 3 maps to the second
 * list entry, and every other value maps to the first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ImagingWorkstation.SystemConfig
{
    /// <summary>
    /// Edits the report settings in Config.xml (ParamConfig/PrintTemplate): the template
    /// (cameratype: 1 one or two images, 3 A4), hospital, doctor and the note printed on it.
    /// </summary>
    public class PrintConfig : Form
    {
        /// <summary>
        /// The trailing slash lets a key name be appended directly, e.g. "cameratype" gives
        /// ParamConfig/PrintTemplate/cameratype.
        /// </summary>
        private const string Template = "ParamConfig/PrintTemplate/";
        /// <summary>
        /// Needed for its ReadConfigXml and WriteConfigXml; the constructor uses it right away, so
        /// it must not be null.
        /// </summary>
        private readonly ImageListView mParent;
        private ComboBox cbTemplate;
        private TextBox txtHospital;
        private TextBox txtDoctor;
        private TextBox txtNote;

        public PrintConfig(ImageListView parent)
        {
            mParent = parent;
            bool english = Language.getInstance().getLanguageState();
            Text = english ? "Print settings" : "打印设置";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(380, 250);
            BackColor = Color.FromArgb(207, 221, 238);
            string[] labels = english
                ? new[] { "Template:", "Hospital:", "Doctor:", "Note:" }
                : new[] { "报告模板：", "医院：", "医生：", "备注：" };
            for (int i = 0; i < labels.Length; i++)
            {
                // Rows are 36 pixels apart: i = 3 puts the Note label at y = 128, four pixels
                // below its box at y = 124.
                Controls.Add(new Label { Text = labels[i], Location = new Point(16, 20 + 36 * i), AutoSize = true });
            }
            cbTemplate = new ComboBox { Name = "cbTemplate", Location = new Point(110, 16), Size = new Size(250, 23), DropDownStyle = ComboBoxStyle.DropDownList };
            cbTemplate.Items.AddRange(english ? new object[] { "1 - one or two images", "3 - A4" } : new object[] { "1 - 一图或两图", "3 - A4" });
            txtHospital = new TextBox { Name = "txtHospital", Location = new Point(110, 52), Size = new Size(250, 23) };
            txtDoctor = new TextBox { Name = "txtDoctor", Location = new Point(110, 88), Size = new Size(250, 23) };
            txtNote = new TextBox { Name = "txtNote", Location = new Point(110, 124), Size = new Size(250, 60), Multiline = true };
            Button btnOK = new Button { Name = "btnOK", Text = english ? "OK" : "确定", Location = new Point(170, 206), Size = new Size(90, 28) };
            Button btnCancel = new Button { Name = "btnCancel", Text = english ? "Cancel" : "取消", Location = new Point(270, 206), Size = new Size(90, 28) };
            btnOK.Click += btnOK_Click;
            btnCancel.Click += (s, e) => Close();
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { cbTemplate, txtHospital, txtDoctor, txtNote, btnOK, btnCancel });

            // Only "3" selects A4; "1", an empty value or any other text selects index 0, so
            // saving then writes "1".
            cbTemplate.SelectedIndex = mParent.ReadConfigXml(Template + "cameratype") == "3" ? 1 : 0;
            txtHospital.Text = mParent.ReadConfigXml(Template + "hospital");
            txtDoctor.Text = mParent.ReadConfigXml(Template + "doctor");
            txtNote.Text = mParent.ReadConfigXml(Template + "note");
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Inverse of the constructor's mapping: index 1 writes "3", and index 0 writes "1".
            mParent.WriteConfigXml(Template + "cameratype", cbTemplate.SelectedIndex == 1 ? "3" : "1");
            // Texts are trimmed before saving, so leading or trailing spaces and line breaks of
            // the note are dropped.
            mParent.WriteConfigXml(Template + "hospital", txtHospital.Text.Trim());
            mParent.WriteConfigXml(Template + "doctor", txtDoctor.Text.Trim());
            mParent.WriteConfigXml(Template + "note", txtNote.Text.Trim());
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
