// Stand-in for Microsoft.Reporting.WinForms (ReportViewer with its LocalReport), which has no
// package here. The local report loads the report definition (.rdlc) named by ReportPath or
// ReportEmbeddedResource, takes values for the parameters that the definition declares (an
// undeclared name is refused as the real one refuses it) and lays out one page: each Textbox
// shows its value (=Parameters!Name.Value or literal text), each external Image the image file
// that its value names (a blank placeholder when external images are off or the file is missing).
// The viewer shows that page and prints it on the default printer from its Print button.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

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

    /// <summary>Thrown for a report that can't be loaded or a parameter the report does not declare.</summary>
    public class LocalProcessingException : Exception
    {
        public LocalProcessingException(string message, Exception inner) : base(message, inner) { }
    }

    public class LocalReport
    {
        private string reportPath;
        private string embeddedResource;
        private Assembly embeddedAssembly;
        private XElement definition;
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        internal event EventHandler Changed;

        public string ReportPath
        {
            get { return reportPath; }
            set { reportPath = value; embeddedResource = null; Unload(); }
        }

        public string ReportEmbeddedResource
        {
            get { return embeddedResource; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { embeddedResource = value; embeddedAssembly = Assembly.GetCallingAssembly(); reportPath = null; Unload(); }
        }

        public bool EnableExternalImages { get; set; }

        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            List<string> declared = Definition.Descendants().Where(e => e.Name.LocalName == "ReportParameter")
                .Select(e => (string)e.Attribute("Name")).ToList();
            foreach (ReportParameter p in parameters)
            {
                if (p == null) throw new ArgumentNullException("parameters");
                if (!declared.Contains(p.Name))
                {
                    throw new LocalProcessingException("An error occurred during local report processing.",
                        new ArgumentException("An attempt was made to set a report parameter '" + p.Name + "' that is not defined in this report."));
                }
                values[p.Name] = p.Values.Count > 0 ? p.Values[0] : null;
            }
        }

        public void Refresh()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The page's texts, one line each; the format name is kept as the extension.</summary>
        public byte[] Render(string format, string deviceInfo, out string mimeType, out string encoding,
            out string fileNameExtension, out string[] streams, out Warning[] warnings)
        {
            StringBuilder text = new StringBuilder();
            foreach (XElement item in Items("Textbox")) text.AppendLine(Evaluate(item));
            // The real LocalReport.Render produces a file in the requested format (PDF, Excel,
            // Word, image) with that format's MIME type. This one always returns UTF-8 plain text
            // of the textboxes, whatever format is asked for.
            mimeType = "text/plain";
            encoding = "utf-8";
            fileNameExtension = (format ?? "txt").ToLowerInvariant();
            streams = new string[0];
            warnings = new Warning[0];
            return Encoding.UTF8.GetBytes(text.ToString());
        }

        internal bool HasDefinition { get { return reportPath != null || embeddedResource != null; } }

        internal XElement Definition
        {
            get
            {
                if (definition != null) return definition;
                try
                {
                    if (reportPath != null)
                    {
                        definition = XElement.Load(reportPath);
                    }
                    else if (embeddedResource != null)
                    {
                        using (Stream s = embeddedAssembly.GetManifestResourceStream(embeddedResource))
                        {
                            if (s == null) throw new FileNotFoundException("No embedded resource " + embeddedResource);
                            definition = XElement.Load(s);
                        }
                    }
                    else throw new InvalidOperationException("The report definition has not been specified.");
                }
                catch (Exception ex)
                {
                    throw new LocalProcessingException("An error occurred during local report processing.", ex);
                }
                return definition;
            }
        }

        internal void Reset()
        {
            reportPath = null;
            embeddedResource = null;
            Unload();
        }

        private void Unload()
        {
            definition = null;
            values.Clear();
        }

        internal SizeF PageSizeCm
        {
            get { return new SizeF(Length(Definition, "PageWidth", 21), Length(Definition, "PageHeight", 29.7f)); }
        }

        /// <summary>Draws the page at the origin, scale in device units per centimetre.</summary>
        internal void DrawPage(Graphics g, PointF origin, float scale)
        {
            foreach (XElement item in Items("Textbox").Concat(Items("Image")))
            {
                RectangleF r = new RectangleF(origin.X + Length(item, "Left", 0) * scale, origin.Y + Length(item, "Top", 0) * scale,
                    Length(item, "Width", 2.5f) * scale, Length(item, "Height", 0.6f) * scale);
                if (item.Name.LocalName == "Image")
                {
                    DrawImage(g, r, Evaluate(item));
                    continue;
                }
                string size = Find(item, "FontSize"), align = Find(item, "TextAlign");
                FontStyle style = Find(item, "FontWeight") == "Bold" ? FontStyle.Bold : FontStyle.Regular;
                using (Font font = new Font(SystemFonts.DefaultFont.FontFamily, size == null ? 10 : float.Parse(size.Replace("pt", ""), CultureInfo.InvariantCulture), style, GraphicsUnit.Point))
                using (StringFormat format = new StringFormat())
                {
                    format.Alignment = align == "Center" ? StringAlignment.Center : align == "Right" ? StringAlignment.Far : StringAlignment.Near;
                    g.DrawString(Evaluate(item), font, Brushes.Black, r, format);
                }
            }
        }

        private void DrawImage(Graphics g, RectangleF r, string path)
        {
            if (path.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) path = new Uri(path).LocalPath;
            if (!EnableExternalImages || path.Length == 0 || !File.Exists(path)) return;
            using (Image image = Image.FromFile(path))
            {
                float f = Math.Min(r.Width / image.Width, r.Height / image.Height);
                SizeF s = new SizeF(image.Width * f, image.Height * f);
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(image, r.X + (r.Width - s.Width) / 2, r.Y + (r.Height - s.Height) / 2, s.Width, s.Height);
            }
        }

        private IEnumerable<XElement> Items(string kind)
        {
            XElement body = Definition.Descendants().FirstOrDefault(e => e.Name.LocalName == "Body");
            return body == null ? Enumerable.Empty<XElement>() : body.Descendants().Where(e => e.Name.LocalName == kind);
        }

        /// <summary>The item's Value: a parameter's value for =Parameters!Name.Value, else the text itself.</summary>
        private string Evaluate(XElement item)
        {
            string expr = Find(item, "Value") ?? "";
            const string prefix = "=Parameters!", suffix = ".Value";
            // Only this form and a quoted literal are read. The real report evaluates any
            // expression (fields, functions, operators), which this code shows as its raw text.
            if (expr.StartsWith(prefix) && expr.EndsWith(suffix))
            {
                string value;
                values.TryGetValue(expr.Substring(prefix.Length, expr.Length - prefix.Length - suffix.Length), out value);
                return value ?? "";
            }
            if (expr.StartsWith("=\"") && expr.EndsWith("\"")) return expr.Substring(2, expr.Length - 3);
            return expr;
        }

        private static string Find(XElement parent, string name)
        {
            XElement e = parent.Descendants().FirstOrDefault(d => d.Name.LocalName == name);
            return e == null ? null : e.Value.Trim();
        }

        /// <summary>A length in centimetres (units cm, mm, in, pt).</summary>
        private static float Length(XElement parent, string name, float fallback)
        {
            XElement e = (parent.Name.LocalName == "Report" ? parent.Descendants() : parent.Elements()).FirstOrDefault(d => d.Name.LocalName == name);
            if (e == null) return fallback;
            string v = e.Value.Trim();
            string unit = new string(v.SkipWhile(c => char.IsDigit(c) || c == '.').ToArray());
            float n = float.Parse(v.Substring(0, v.Length - unit.Length), CultureInfo.InvariantCulture);
            switch (unit)
            {
                case "mm": return n / 10;
                case "in": return n * 2.54f;
                case "pt": return n * 2.54f / 72;
                default: return n;
            }
        }
    }

    public class ReportViewer : UserControl
    {
        private readonly LocalReport localReport = new LocalReport();
        private readonly Panel pagePanel = new Panel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.Gray };
        private readonly Panel page = new Panel { BackColor = Color.White, Location = new Point(10, 10) };
        private string error;
        private const float PixelsPerCm = 96 / 2.54f;

        public ReportViewer()
        {
            ToolStrip toolStrip = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
            ToolStripButton print = new ToolStripButton("Print") { Name = "print" };
            print.Click += (s, e) => Print();
            toolStrip.Items.Add(print);
            page.Paint += Page_Paint;
            pagePanel.Controls.Add(page);
            Controls.Add(pagePanel);
            Controls.Add(toolStrip);
            localReport.Changed += (s, e) => RefreshReport();
        }

        public LocalReport LocalReport { get { return localReport; } }
        public DisplayMode DisplayMode { get; private set; }
        public ZoomMode ZoomMode { get; set; }
        /// <summary>
        /// These flags are only stored. The real viewer shows or hides its zoom, page navigation
        /// and refresh controls by them, while this toolbar holds just a Print button. ZoomMode
        /// likewise changes nothing here.
        /// </summary>
        public bool ShowZoomControl { get; set; } = true;
        public bool ShowPageNavigationControls { get; set; } = true;
        public bool ShowRefreshButton { get; set; } = true;

        public void SetDisplayMode(DisplayMode mode)
        {
            // In the real viewer, PrintLayout switches to a print preview. Here the mode is only
            // stored, and the same single page is laid out again either way.
            DisplayMode = mode;
            RefreshReport();
        }

        /// <summary>Lays the page out again; a report that can't be loaded shows its error instead.</summary>
        public void RefreshReport()
        {
            error = null;
            SizeF size = new SizeF(21, 10);
            try
            {
                if (localReport.HasDefinition) size = localReport.PageSizeCm;
            }
            catch (Exception ex)
            {
                error = ex.Message + (ex.InnerException == null ? "" : " " + ex.InnerException.Message);
            }
            page.Size = new Size((int)(size.Width * PixelsPerCm), (int)(size.Height * PixelsPerCm));
            page.Invalidate();
        }

        public void Reset()
        {
            localReport.Reset();
            RefreshReport();
        }

        private void Page_Paint(object sender, PaintEventArgs e)
        {
            if (error != null)
            {
                e.Graphics.DrawString(error, Font, Brushes.Red, new RectangleF(10, 10, page.Width - 20, page.Height - 20));
            }
            else if (localReport.HasDefinition)
            {
                localReport.DrawPage(e.Graphics, PointF.Empty, PixelsPerCm);
            }
        }

        /// <summary>Prints the page on the default printer.</summary>
        private void Print()
        {
            // The real viewer's Print button opens a print dialog first. This one prints straight
            // to the default printer, on a paper size taken from the report's page size.
            using (PrintDocument document = new PrintDocument())
            {
                document.PrintPage += (s, e) =>
                {
                    // the printer's page units are hundredths of an inch
                    localReport.DrawPage(e.Graphics, new PointF(e.PageBounds.X, e.PageBounds.Y), 100 / 2.54f);
                };
                try
                {
                    SizeF size = localReport.PageSizeCm;
                    document.DefaultPageSettings.PaperSize = new PaperSize("Report", (int)(size.Width * 100 / 2.54f), (int)(size.Height * 100 / 2.54f));
                    document.Print();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Print");
                }
            }
        }
    }
}
