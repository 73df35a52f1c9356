/*
 * Builds the deal area's controls in code. Each helper creates one control at a given position
 * with the shared dark colours, adds it to the parent's Controls and returns it, so a designer can
 * keep the reference in a field. Heights are fixed per kind, 21 for labels and boxes and 24 for
 * buttons, and only the width can be passed.
 */
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;

namespace CydaBex.DealForm
{
    /// <summary>The look of the deal area's labels and boxes, for its forms' designers.</summary>
    internal static class DealLayout
    {
        /// <summary>
        /// Foreground of every label, box and button built here; Back is the background the forms
        /// set on themselves.
        /// </summary>
        public static readonly Color Text = Color.FromArgb(205, 205, 205);
        public static readonly Color Back = Color.FromArgb(73, 73, 73);

        public static Label Label(Control parent, string text, int x, int y, int width = 70)
        {
            Label label = new Label { Text = text, Location = new Point(x, y), Size = new Size(width, 21), ForeColor = Text, TextAlign = ContentAlignment.MiddleLeft };
            parent.Controls.Add(label);
            return label;
        }

        public static TextBoxX TextBox(Control parent, string name, int x, int y, int width = 120, bool password = false)
        {
            TextBoxX box = new TextBoxX { Name = name, Location = new Point(x, y), Size = new Size(width, 21), BackColor = Color.FromArgb(58, 58, 58), ForeColor = Text };
            box.Border.Class = "TextBoxBorder";
            box.Border.BorderColor = Color.FromArgb(40, 40, 40);
            box.Border.BorderBottom = box.Border.BorderLeft = box.Border.BorderRight = box.Border.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Single;
            // With password set, the box masks typed characters with '*'; the deposit form's
            // fund-password box uses this.
            if (password)
            {
                box.PasswordChar = '*';
            }
            parent.Controls.Add(box);
            return box;
        }

        public static DevExpress.XtraEditors.SimpleButton Button(Control parent, string name, string text, int x, int y, int width = 80)
        {
            DevExpress.XtraEditors.SimpleButton button = new DevExpress.XtraEditors.SimpleButton { Name = name, Text = text, Location = new Point(x, y), Size = new Size(width, 24) };
            button.Appearance.BackColor = Color.FromArgb(73, 134, 183);
            button.Appearance.ForeColor = Text;
            button.Appearance.BorderColor = Color.FromArgb(40, 40, 40);
            button.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            parent.Controls.Add(button);
            return button;
        }

        public static DevExpress.XtraGrid.GridControl Grid(Control parent, string name)
        {
            // A Fill grid only gets the room its edge-docked siblings leave if it is docked after
            // them. WinForms docks from the end of Controls backward, so the forms add the grid
            // before any edge panel.
            DevExpress.XtraGrid.GridControl grid = new DevExpress.XtraGrid.GridControl { Name = name, Dock = DockStyle.Fill };
            parent.Controls.Add(grid);
            return grid;
        }
    }
}
