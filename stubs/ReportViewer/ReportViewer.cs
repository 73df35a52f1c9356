// Stand-in for Microsoft.Reporting.WinForms (ReportViewer with its LocalReport), which has no
// package here. The local report keeps the report file it is given and the parameters set on it;
// the viewer shows the report as a page listing those parameters, images drawn from the
// parameters that name an existing image file when external images are enabled.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    public enum DisplayMode { Normal, PrintLayout }

    public enum ZoomMode { FullPage, PageWidth, Percent }

    public class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Values = new List<string> { value };
        }

        public string Name { get; set; }
        public List<string> Values { get; private set; }
    }

    public class Warning
    {
        public string Message { get; set; }
    }

    public class LocalReport
    {
        private readonly Dictionary<string, string> parameters = new Dictionary<string, string>();
        private readonly List<string> order = new List<string>();

        internal event EventHandler Changed;

        public string ReportPath { get; set; }
        public string ReportEmbeddedResource { get; set; }
        public bool EnableExternalImages { get; set; }

        public IList<KeyValuePair<string, string>> Parameters
        {
            get
            {
                List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
                foreach (string name in order) list.Add(new KeyValuePair<string, string>(name, parameters[name]));
                return list;
            }
        }

        public void SetParameters(IEnumerable<ReportParameter> values)
        {
            foreach (ReportParameter p in values)
            {
                if (p == null) throw new ArgumentNullException("values");
                if (!parameters.ContainsKey(p.Name)) order.Add(p.Name);
                parameters[p.Name] = p.Values.Count > 0 ? p.Values[0] : null;
            }
        }

        public void Refresh()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Renders the parameters as text; the format name is kept as the extension.</summary>
        public byte[] Render(string format, string deviceInfo, out string mimeType, out string encoding,
            out string fileNameExtension, out string[] streams, out Warning[] warnings)
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, string> p in Parameters) text.AppendLine(p.Key + ": " + p.Value);
            mimeType = "text/plain";
            encoding = "utf-8";
            fileNameExtension = (format ?? "txt").ToLowerInvariant();
            streams = new string[0];
            warnings = new Warning[0];
            return Encoding.UTF8.GetBytes(text.ToString());
        }

        internal void Clear()
        {
            parameters.Clear();
            order.Clear();
            ReportPath = null;
        }
    }

    public class ReportViewer : UserControl
    {
        private readonly LocalReport localReport = new LocalReport();

        public ReportViewer()
        {
            BackColor = Color.White;
            AutoScroll = true;
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            localReport.Changed += (s, e) => Invalidate();
        }

        public LocalReport LocalReport { get { return localReport; } }
        public DisplayMode DisplayMode { get; private set; }
        public ZoomMode ZoomMode { get; set; }
        public bool ShowZoomControl { get; set; } = true;
        public bool ShowPageNavigationControls { get; set; } = true;
        public bool ShowRefreshButton { get; set; } = true;

        public void SetDisplayMode(DisplayMode mode)
        {
            DisplayMode = mode;
            Invalidate();
        }

        public void RefreshReport()
        {
            Invalidate();
        }

        public void Reset()
        {
            localReport.Clear();
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            float y = 10;
            foreach (KeyValuePair<string, string> p in localReport.Parameters)
            {
                string value = p.Value ?? "";
                if (localReport.EnableExternalImages && value.Length > 0 && File.Exists(value) && IsImageFile(value))
                {
                    using (Image image = Image.FromFile(value))
                    {
                        int w = Math.Min(image.Width, Width - 20);
                        int h = image.Height * w / Math.Max(1, image.Width);
                        e.Graphics.DrawImage(image, 10, y, w, h);
                        y += h + 6;
                    }
                    continue;
                }
                e.Graphics.DrawString(value, Font, Brushes.Black, 10, y);
                y += Font.GetHeight(e.Graphics) + 4;
            }
        }

        private static bool IsImageFile(string path)
        {
            string ext = Path.GetExtension(path).ToLowerInvariant();
            return ext == ".jpg" || ext == ".jpeg" || ext == ".bmp" || ext == ".png";
        }
    }
}
