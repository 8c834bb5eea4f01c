/*
 * Builds the app-wide navigation, scores and player managers once when the application object is
 * created, before any activity. It exposes them as properties with private setters, so activities
 * share the same instances. The IntPtr constructor lets the Android runtime create this class from
 * Java.
 */
using System;

using Android.App;
using Android.Content.Res;
using Android.Runtime;

using HearCoachLogic;

namespace HearCoachUI_MonoDroid
{
    [Application(Debuggable=false)]
    public class HearCoachApplication : Application
    {
        public HearCoachApplication(IntPtr javaReference, JniHandleOwnership transfer)
            : base (javaReference, transfer)
        {
        }

        public override void OnCreate() {
            base.OnCreate();

            this.NavigationManager = new AndroidNavigationManager();
            this.ScoresManager = new ScoresManager();
            this.PlayerManager = new MyZenrovioPlayerManager(new PlayerRepository());
        }

        public AndroidNavigationManager NavigationManager { get; private set; }
        public IScoresManager ScoresManager { get; private set; }
        public MyZenrovioPlayerManager PlayerManager { get; private set; }
    }
}
