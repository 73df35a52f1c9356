/*
 * Gives the main form one static, shared entity-collection slot.
 */
using System.Windows.Forms;
using CydaBex.Entity;

namespace CydaBex
{
    public partial class FormMain : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Static, so all FormMain instances share it; null until assigned.
        /// </summary>
        public static EntityCollection FocusedCollection = null;
    }
}
