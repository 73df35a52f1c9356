// Stand-in for DevComponents DotNetBar (LabelX, Controls.TextBoxX and the ElementStyle border
// settings they carry), which has no package here. LabelX is a Label, TextBoxX a TextBox.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public enum eStyleBorderType { None, Single, Double, Dash, Dot, DashDot, DashDotDot, Solid, Etched, Raised, Inset, Lowered }

    /// <summary>Border settings of a DotNetBar element.</summary>
    public partial class ElementStyle
    {
        public eStyleBorderType BorderBottom { get; set; }
        public eStyleBorderType BorderLeft { get; set; }
        public eStyleBorderType BorderRight { get; set; }
        public eStyleBorderType BorderTop { get; set; }
        public Color BorderColor { get; set; }
        public Color BorderColor2 { get; set; }
        public string Class { get; set; }

        internal bool HasBorder
        {
            get { return BorderBottom != eStyleBorderType.None || BorderLeft != eStyleBorderType.None || BorderRight != eStyleBorderType.None || BorderTop != eStyleBorderType.None; }
        }
    }

    public partial class LabelX : Label
    {
        public LabelX()
        {
            TextAlign = ContentAlignment.MiddleLeft;
        }

        /// <summary>Horizontal alignment of the text, vertically centred.</summary>
        public StringAlignment TextAlignment
        {
            get
            {
                switch (TextAlign)
                {
                    case ContentAlignment.MiddleCenter: return StringAlignment.Center;
                    case ContentAlignment.MiddleRight: return StringAlignment.Far;
                    default: return StringAlignment.Near;
                }
            }
            set
            {
                TextAlign = value == StringAlignment.Center ? ContentAlignment.MiddleCenter
                    : value == StringAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
            }
        }
    }
}

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>A TextBox; it takes FocusHighlightColor as its back colour while it has the focus.</summary>
    public partial class TextBoxX : TextBox
    {
        private Color normalBackColor;
        private bool focused;

        public TextBoxX()
        {
            BorderStyle = BorderStyle.None;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ElementStyle Border { get; } = new ElementStyle();

        public Color FocusHighlightColor { get; set; } = Color.Empty;

        protected override void OnCreateControl()
        {
            // Any side not set to None gives the whole box the plain single system border, and
            // only once, at creation. BorderColor, BorderColor2 and the per-side types are never
            // drawn, unlike DotNetBar, which paints the styled border.
            if (Border.HasBorder) BorderStyle = BorderStyle.FixedSingle;
            base.OnCreateControl();
        }

        protected override void OnEnter(EventArgs e)
        {
            if (!FocusHighlightColor.IsEmpty && !focused)
            {
                focused = true;
                normalBackColor = BackColor;
                BackColor = FocusHighlightColor;
            }
            base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            if (focused)
            {
                focused = false;
                BackColor = normalBackColor;
            }
            base.OnLeave(e);
        }
    }
}
