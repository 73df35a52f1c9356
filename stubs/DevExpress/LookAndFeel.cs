// Stand-in for DevExpress.LookAndFeel.DefaultLookAndFeel: the component a form drops in to name the
// skin of all its DevExpress controls. Here the skin name is kept; the controls draw in WinForms
// style whatever it names.
using System.ComponentModel;

namespace DevExpress.LookAndFeel
{
    public partial class DefaultLookAndFeel : Component
    {
        public DefaultLookAndFeel() { }

        public DefaultLookAndFeel(IContainer container)
        {
            container?.Add(this);
        }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }
}
