/*
 * Launcher activity that starts player setup, with a callback that opens the player home, and then
 * finishes.
 */
using Android.App;
using Android.OS;

namespace HearCoachUI_MonoDroid
{
    [Activity(MainLauncher = true)]
    public class SplashActivity : HearCoachActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            PlayerManager.SetUpPlayer(() => NavigationManager.NavigateToPlayerHome(this, CurrentPlayer));
            Finish();
        }
    }
}
