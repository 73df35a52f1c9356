// Stand-in for DevExpress.XtraEditors (XtraForm, SimpleButton, XtraMessageBox, DateEdit, their
// Controls / Repository helper types) and DevExpress.LookAndFeel.UserLookAndFeel. The controls are
// plain WinForms controls that take the colours and fonts of their DevExpress appearances.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.LookAndFeel
{
    public partial class UserLookAndFeel
    {
        /// <summary>
        /// The stub only stores the name and draws no skin, so setting it changes no control's
        /// look. In DevExpress, the controls that use this look-and-feel are repainted with the
        /// named skin.
        /// </summary>
        public string SkinName { get; set; }
    }
}

namespace DevExpress.XtraEditors
{
    public partial class XtraForm : Form
    {
        public XtraForm()
        {
            Appearance.Changed += (s, e) => ApplyAppearance();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        private void ApplyAppearance()
        {
            if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor;
            if (Appearance.Options.UseForeColor) ForeColor = Appearance.ForeColor;
            if (Appearance.Options.UseFont && Appearance.Font != null) Font = Appearance.Font;
        }
    }

    /// <summary>A Button drawn flat in the colours of its Appearance.</summary>
    public partial class SimpleButton : Button
    {
        private BorderStyles buttonStyle = BorderStyles.Default;

        public SimpleButton()
        {
            Appearance.Changed += (s, e) => ApplyAppearance();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public BorderStyles ButtonStyle
        {
            get { return buttonStyle; }
            set { buttonStyle = value; ApplyAppearance(); }
        }

        /// <summary>False: the button never takes the focus (no focus frame).</summary>
        public bool AllowFocus
        {
            get { return GetStyle(ControlStyles.Selectable); }
            set { SetStyle(ControlStyles.Selectable, value); }
        }

        private void ApplyAppearance()
        {
            if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor;
            if (Appearance.Options.UseForeColor) ForeColor = Appearance.ForeColor;
            if (Appearance.Options.UseFont && Appearance.Font != null) Font = Appearance.Font;
            // Only a style other than Default and Style3D has an effect here, and each such style
            // gives the same flat button with the appearance's border colour. DevExpress draws
            // Flat, HotFlat, UltraFlat and the others differently.
            if (buttonStyle != BorderStyles.Default && buttonStyle != BorderStyles.Style3D)
            {
                FlatStyle = FlatStyle.Flat;
                if (Appearance.Options.UseBorderColor) FlatAppearance.BorderColor = Appearance.BorderColor;
            }
        }
    }

    /// <summary>Shows a modal message box whose button texts come from the active Localizer.</summary>
    public static partial class XtraMessageBox
    {
        public static DialogResult Show(string text)
        {
            return Show(text, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        public static DialogResult Show(string text, string caption)
        {
            return Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            return Show(text, caption, buttons, MessageBoxIcon.None);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            using (XtraMessageBoxForm form = new XtraMessageBoxForm(text, caption, buttons, icon))
            {
                return form.ShowDialog();
            }
        }
    }

    public partial class XtraMessageBoxForm : Form
    {
        public XtraMessageBoxForm(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(12);

            TableLayoutPanel table = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, RowCount = 2 };
            Icon sysIcon = IconOf(icon);
            if (sysIcon != null)
            {
                table.Controls.Add(new PictureBox { Image = sysIcon.ToBitmap(), Size = new Size(32, 32), Margin = new Padding(0, 0, 12, 0) }, 0, 0);
            }
            Label label = new Label { Text = text, AutoSize = true, MaximumSize = new Size(420, 0), Margin = new Padding(0, 8, 0, 16) };
            table.Controls.Add(label, 1, 0);

            FlowLayoutPanel buttonPanel = new FlowLayoutPanel { AutoSize = true, WrapContents = false, FlowDirection = FlowDirection.LeftToRight, Anchor = AnchorStyles.Right };
            foreach (DialogResult result in ResultsOf(buttons))
            {
                Button button = new Button { Text = Localizer.Active.GetLocalizedString(TextIdOf(result)), DialogResult = result, Name = "btn" + result };
                buttonPanel.Controls.Add(button);
                if (AcceptButton == null) AcceptButton = button;
                if (result == DialogResult.Cancel || result == DialogResult.No || buttons == MessageBoxButtons.OK) CancelButton = button;
            }
            table.Controls.Add(buttonPanel, 1, 1);
            Controls.Add(table);
        }

        private static Icon IconOf(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Error: return SystemIcons.Error;
                case MessageBoxIcon.Question: return SystemIcons.Question;
                case MessageBoxIcon.Warning: return SystemIcons.Warning;
                case MessageBoxIcon.Information: return SystemIcons.Information;
                default: return null;
            }
        }

        private static DialogResult[] ResultsOf(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                default: return new[] { DialogResult.OK };
            }
        }

        private static StringId TextIdOf(DialogResult result)
        {
            switch (result)
            {
                case DialogResult.Cancel: return StringId.XtraMessageBoxCancelButtonText;
                case DialogResult.Yes: return StringId.XtraMessageBoxYesButtonText;
                case DialogResult.No: return StringId.XtraMessageBoxNoButtonText;
                case DialogResult.Abort: return StringId.XtraMessageBoxAbortButtonText;
                case DialogResult.Retry: return StringId.XtraMessageBoxRetryButtonText;
                case DialogResult.Ignore: return StringId.XtraMessageBoxIgnoreButtonText;
                default: return StringId.XtraMessageBoxOkButtonText;
            }
        }
    }

    /// <summary>A date picker; an EditValue of null leaves it unchecked (no date).</summary>
    public partial class DateEdit : DateTimePicker
    {
        public DateEdit()
        {
            Format = DateTimePickerFormat.Short;
            ShowCheckBox = true;
        }

        /// <summary>
        /// This DateEdit never reads Properties, so its Buttons, LookAndFeel and
        /// VistaTimeProperties change nothing on screen. In DevExpress they set up the editor's
        /// buttons, skin and time part.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemDateEdit Properties { get; } = new RepositoryItemDateEdit();

        /// <summary>
        /// In this stub, null unchecks the picker's check box, which stays on screen next to the
        /// last date, shown greyed. The DevExpress DateEdit has no check box and shows empty text
        /// for null.
        /// </summary>
        public object EditValue
        {
            get { return Checked ? (object)Value : null; }
            set
            {
                Checked = value != null;
                if (value != null) Value = Convert.ToDateTime(value);
            }
        }

        public DateTime DateTime
        {
            get { return Value; }
            set { Value = value; Checked = true; }
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003, Default }

    public enum ButtonPredefines { Ellipsis, Glyph, Close, Right, Left, Up, Down, OK, Plus, Minus, Undo, Redo, Delete, Search, Clear, Separator, SpinUp, SpinDown, SpinRight, SpinLeft, DropDown, Combo }

    public partial class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }

        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; set; }
    }

    public partial class EditorButtonCollection : System.Collections.Generic.List<EditorButton>
    {
    }

    public enum StringId
    {
        XtraMessageBoxOkButtonText, XtraMessageBoxCancelButtonText, XtraMessageBoxYesButtonText,
        XtraMessageBoxNoButtonText, XtraMessageBoxAbortButtonText, XtraMessageBoxRetryButtonText,
        XtraMessageBoxIgnoreButtonText
    }

    /// <summary>Texts of the editors; a subclass made Active replaces them.</summary>
    public partial class Localizer
    {
        private static Localizer active = new Localizer();

        public static Localizer Active
        {
            get { return active; }
            set { active = value ?? new Localizer(); }
        }

        public virtual string GetLocalizedString(StringId id)
        {
            switch (id)
            {
                case StringId.XtraMessageBoxCancelButtonText: return "Cancel";
                case StringId.XtraMessageBoxYesButtonText: return "&Yes";
                case StringId.XtraMessageBoxNoButtonText: return "&No";
                case StringId.XtraMessageBoxAbortButtonText: return "&Abort";
                case StringId.XtraMessageBoxRetryButtonText: return "&Retry";
                case StringId.XtraMessageBoxIgnoreButtonText: return "&Ignore";
                default: return "OK";
            }
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Settings of an in-place editor; grid columns and editors hold one.</summary>
    public partial class RepositoryItem : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public bool AutoHeight { get; set; } = true;

        public void BeginInit() { }
        public void EndInit() { }
    }

    public partial class RepositoryItemCheckEdit : RepositoryItem
    {
    }

    public partial class RepositoryItemTimeEdit : RepositoryItem
    {
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
    }

    public partial class RepositoryItemDateEdit : RepositoryItem
    {
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();
        public RepositoryItemTimeEdit VistaTimeProperties { get; } = new RepositoryItemTimeEdit();
    }
}
