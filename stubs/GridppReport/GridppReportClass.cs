// Stand-in for the Grid++Report engine's COM class GridppReportClass (the report engine is a
// Windows COM server). It loads a report template file, keeps the detail grid's recordset settings
// and shows a preview window with the template name and the recordset's query.
using System.IO;
using System.Windows.Forms;

namespace grproLib
{
    public class GridppReportClass : GridppReport
    {
        private readonly DetailGridClass detailGrid = new DetailGridClass();
        private string template;
        private string templatePath;

        public IGRDetailGrid DetailGrid { get { return detailGrid; } }

        public bool LoadFromFile(string PathFile)
        {
            if (!File.Exists(PathFile)) return false;
            template = File.ReadAllText(PathFile);
            templatePath = PathFile;
            return true;
        }

        public void PrintPreview(bool ShowModal)
        {
            Form preview = new Form { Text = Path.GetFileName(templatePath ?? ""), Width = 600, Height = 400 };
            TextBox body = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Both };
            body.Text = (detailGrid.Recordset.QuerySQL ?? "") + "\r\n\r\n" + (template ?? "");
            preview.Controls.Add(body);
            if (ShowModal) preview.ShowDialog();
            else preview.Show();
        }

        private class RecordsetClass : IGRRecordset
        {
            public string ConnectionString { get; set; }
            public string QuerySQL { get; set; }
        }

        private class DetailGridClass : IGRDetailGrid
        {
            private readonly RecordsetClass recordset = new RecordsetClass();
            public IGRRecordset Recordset { get { return recordset; } }
        }
    }
}
