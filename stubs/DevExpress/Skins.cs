// Stand-in for DevExpress.Skins.SkinManager and DevExpress.UserSkins.BonusSkins. There are no
// skins in the stand-in: forms keep the colours their code gives them, so both calls only record
// that they were made.
namespace DevExpress.Skins
{
    public static partial class SkinManager
    {
        public static bool AllowFormSkins { get; private set; }

        public static void EnableFormSkins()
        {
            AllowFormSkins = true;
        }
    }
}

namespace DevExpress.UserSkins
{
    public static partial class BonusSkins
    {
        public static bool Registered { get; private set; }

        public static void Register()
        {
            Registered = true;
        }
    }
}
