// Smallest declaration of the two module members ConfirmBox uses (CurrentInstance,
// IsKeyboardNavigating), copied from AddinModule.cs, so ConfirmBox, Cleanup and AutoFix compile
// while AddinModule.cs is still out of the build. Delete this file when AddinModule.cs comes in.
namespace PerfectIt
{
    public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
    {
        internal bool IsKeyboardNavigating;

        public static AddinModule CurrentInstance
        {
            get { return AddinExpress.MSO.ADXAddinModule.CurrentInstance as AddinModule; }
        }
    }
}
