// Stand-in for Telerik.WinControls.UI.RadGroupBox and the element tree its designer code reaches
// through GetChildAt: RadGroupBoxElement { [0] content { FillPrimitive, BorderPrimitive },
// [1] GroupBoxHeader { FillPrimitive } }. The group box paints itself from those elements: the
// content fill and border, and the header text in the header's font and colours.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;

namespace Telerik.WinControls
{
    /// <summary>
    /// Imitates a Telerik group box as a WinForms Panel that owns a small element tree: a root with
    /// one group-box element whose first child is the content (a fill, then a border) and whose
    /// second is the header (one fill). Designer code reaches these nodes by index through
    /// GetChildAt, and OnPaint reads them back each time it draws the frame and the header text.
    /// </summary>
    public enum RadAutoSizeMode { Auto, FitToAvailableSize, WrapAroundChildren }

    /// <summary>A node of the element tree; its settings are read when the owner paints.</summary>
    public class RadElement
    {
        private readonly List<RadElement> children = new List<RadElement>();

        public string AccessibleDescription { get; set; }
        public string AccessibleName { get; set; }
        public ContentAlignment Alignment { get; set; }
        public float AngleTransform { get; set; }
        public RadAutoSizeMode AutoSizeMode { get; set; }
        public bool FlipText { get; set; }
        public string KeyTip { get; set; }
        public Padding Margin { get; set; }
        public Padding Padding { get; set; }
        public double Opacity { get; set; } = 1.0;
        public string Text { get; set; }
        public Orientation TextOrientation { get; set; }
        public string ToolTipText { get; set; }
        public Color BackColor { get; set; } = Color.Empty;
        public Color ForeColor { get; set; } = Color.Empty;
        public Font Font { get; set; }

        public RadElement GetChildAt(int index)
        {
            return children[index];
        }

        protected internal T AddChild<T>(T child) where T : RadElement
        {
            children.Add(child);
            return child;
        }
    }

    public class RootRadElement : RadElement
    {
    }
}

namespace Telerik.WinControls.Primitives
{
    public class FillPrimitive : RadElement
    {
        public Color BackColor2 { get; set; } = Color.Empty;
        public SmoothingMode SmoothingMode { get; set; }
    }

    public class BorderPrimitive : RadElement
    {
        public Color InnerColor { get; set; } = Color.Empty;
    }
}

namespace Telerik.WinControls.UI
{
    public enum HeaderAlignment { Near, Center, Far }

    public enum RadGroupBoxStyle { Standard, Office }

    public class GroupBoxHeader : RadElement
    {
        public GroupBoxHeader()
        {
            Fill = AddChild(new FillPrimitive());
        }

        public RadGroupBoxStyle GroupBoxStyle { get; set; }
        internal FillPrimitive Fill { get; private set; }
    }

    public class GroupBoxContent : RadElement
    {
        public GroupBoxContent()
        {
            Fill = AddChild(new FillPrimitive());
            Border = AddChild(new BorderPrimitive());
        }

        internal FillPrimitive Fill { get; private set; }
        internal BorderPrimitive Border { get; private set; }
    }

    public class RadGroupBoxElement : RadElement
    {
        public RadGroupBoxElement()
        {
            Content = AddChild(new GroupBoxContent());
            Header = AddChild(new GroupBoxHeader());
        }

        public HeaderAlignment HeaderAlignment { get; set; }
        internal GroupBoxContent Content { get; private set; }
        internal GroupBoxHeader Header { get; private set; }
    }

    /// <summary>A container with a border and a header text, like a GroupBox.</summary>
    public class RadGroupBox : Panel, ISupportInitialize
    {
        private readonly RootRadElement root = new RootRadElement();
        private readonly RadGroupBoxElement element;
        private string headerText = "";

        public RadGroupBox()
        {
            element = root.AddChild(new RadGroupBoxElement());
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public RootRadElement RootElement { get { return root; } }
        /// <summary>
        /// Stored and never read, so no theme is applied; in Telerik, setting ThemeName gives the
        /// control that theme's look.
        /// </summary>
        public string ThemeName { get; set; }
        public ContentAlignment HeaderTextAlignment { get; set; } = ContentAlignment.MiddleLeft;

        public HeaderAlignment HeaderAlignment
        {
            get { return element.HeaderAlignment; }
            set { element.HeaderAlignment = value; Invalidate(); }
        }

        public string HeaderText
        {
            get { return headerText; }
            set { headerText = value ?? ""; Invalidate(); }
        }

        public RadElement GetChildAt(int index)
        {
            return root.GetChildAt(index);
        }

        public void BeginInit() { }

        public void EndInit()
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Font headerFont = element.Header.Font ?? Font;
            Size textSize = TextRenderer.MeasureText(headerText, headerFont);
            int top = headerText.Length > 0 ? textSize.Height / 2 : 0;
            Rectangle frame = new Rectangle(0, top, Width - 1, Height - top - 1);
            Color fill = element.Content.Fill.BackColor2;
            if (!fill.IsEmpty)
            {
                using (Brush brush = new SolidBrush(fill)) e.Graphics.FillRectangle(brush, frame);
            }
            Color border = element.Content.Border.ForeColor.IsEmpty ? SystemColors.ControlDark : element.Content.Border.ForeColor;
            using (Pen pen = new Pen(border)) e.Graphics.DrawRectangle(pen, frame);
            if (headerText.Length == 0) return;
            int x;
            switch (element.HeaderAlignment)
            {
                case HeaderAlignment.Center: x = (Width - textSize.Width) / 2; break;
                case HeaderAlignment.Far: x = Width - textSize.Width - 8; break;
                default: x = 8; break;
            }
            Rectangle headerRect = new Rectangle(x, 0, textSize.Width, textSize.Height);
            Color headerBack = element.Header.Fill.BackColor.IsEmpty ? BackColor : element.Header.Fill.BackColor;
            using (Brush brush = new SolidBrush(headerBack)) e.Graphics.FillRectangle(brush, headerRect);
            TextRenderer.DrawText(e.Graphics, headerText, headerFont, headerRect, ForeColor);
        }
    }
}
