// Stand-in for the DevExpress.XtraEditors members that the imaging workstation's forms set: the
// mask settings of text and date editors, RepositoryItemTextEdit, and the DateEdit settings
// (appearance font, edit mask as the display format, EditValueChanged, MenuManager).
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, DateTime, DateTimeAdvancingCaret, Numeric, RegEx, Regular, Simple, Custom }

    public enum AutoCompleteType { Default, None, Strong, Optimistic }

    public partial class MaskProperties
    {
        public AutoCompleteType AutoComplete { get; set; }
        public bool BeepOnError { get; set; }
        public string EditMask { get; set; }
        public bool IgnoreMaskBlank { get; set; } = true;
        public MaskType MaskType { get; set; }
        public char PlaceHolder { get; set; } = '_';
        public bool SaveLiteral { get; set; } = true;
        public bool ShowPlaceHolders { get; set; } = true;
        public bool UseMaskAsDisplayFormat { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItem
    {
        public string AccessibleDescription { get; set; }
        public string AccessibleName { get; set; }
        public string NullValuePrompt { get; set; }
        public bool NullValuePromptShowForEmptyValue { get; set; }
        public DefaultBoolean AllowNullInput { get; set; } = DefaultBoolean.Default;
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public MaskProperties Mask { get; } = new MaskProperties();
    }

    public partial class RepositoryItemTextEdit : RepositoryItem
    {
    }
}

namespace DevExpress.XtraEditors
{
    public partial class DateEdit
    {
        /// <summary>Raised whenever the value shown changes (picked, typed or set in code).</summary>
        public event EventHandler EditValueChanged;

        /// <summary>The bar manager whose menus the editor uses; the picker has its own.</summary>
        public object MenuManager { get; set; }

        protected override void OnValueChanged(EventArgs eventargs)
        {
            base.OnValueChanged(eventargs);
            EditValueChanged?.Invoke(this, eventargs);
        }

        /// <summary>Takes the font of Properties.Appearance and a date mask as its display format.</summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            AppearanceObject appearance = Properties.Appearance;
            if (appearance.Options.UseFont && appearance.Font != null) Font = appearance.Font;
            MaskProperties mask = Properties.Mask;
            if (!string.IsNullOrEmpty(mask.EditMask) && mask.UseMaskAsDisplayFormat
                && (mask.MaskType == MaskType.DateTime || mask.MaskType == MaskType.DateTimeAdvancingCaret))
            {
                Format = DateTimePickerFormat.Custom;
                CustomFormat = mask.EditMask;
            }
        }
    }
}
