// Stand-in for the Grid++Report engine's COM class GridppReportClass (the report engine is a
// Windows COM server). It loads a report template file in the engine's text form (Object Report
// ... End, nested Object/Items/Item blocks each closed by End), refusing a missing or malformed
// one, keeps the detail grid's recordset settings and shows a preview window with the template's
// name (its Title, else the file name) and the query it was given.
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace grproLib
{
    public class GridppReportClass : GridppReport
    {
        private readonly DetailGridClass detailGrid = new DetailGridClass();
        private string templateName;

        public IGRDetailGrid DetailGrid { get { return detailGrid; } }

        public bool LoadFromFile(string PathFile)
        {
            if (!File.Exists(PathFile)) return false;
            string[] lines = File.ReadAllLines(PathFile);
            if (lines.Length == 0 || lines[0].Trim() != "Object Report") return false;
            string title = null;
            int depth = 0;
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                if (line.StartsWith("Object ") || line.StartsWith("Items ") || line == "Item") depth++;
                else if (line == "End" && --depth < 0) return false;
                else if (depth == 1 && line.StartsWith("Title=")) title = line.Substring(6).Trim('\'');
            }
            if (depth != 0) return false;
            templateName = title ?? Path.GetFileNameWithoutExtension(PathFile);
            return true;
        }

        public void PrintPreview(bool ShowModal)
        {
            Form preview = new Form { Text = "Print preview - " + templateName, ClientSize = new Size(520, 200), StartPosition = FormStartPosition.CenterScreen, BackColor = Color.White };
            Label body = new Label { Name = "body", Dock = DockStyle.Fill, Padding = new Padding(12) };
            body.Text = "Template: " + templateName + "\n\nQuery: " + detailGrid.Recordset.QuerySQL;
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
