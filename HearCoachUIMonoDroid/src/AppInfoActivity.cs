/*
 * Shows a portrait app-info screen titled with the app_info string, whose text view reads the app
 * name, a space and Constants.BuildNum.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;

namespace HearCoachUI_MonoDroid
{
    [Activity(Label = "AppInfoActivity", Theme = "@android:style/Theme.Holo.Light", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AppInfoActivity : HearCoachActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.AppInfo);
            SetTitle(Resource.String.app_info);
            FindViewById<TextView>(Resource.Id.appInfoTextView).Text = GetString(Resource.String.app_name) + " " + Constants.BuildNum;
        }
    }
}
