/*
 * Specializes GameEndFragment for the WordTarget game by returning the WordTarget drawable as its
 * ImageViewID; all other behavior comes from the base class.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

using Android.Views.Animations;
using Android.Content;
using Android.Net.Wifi;
using Android.Content.Res;
using Android.Graphics.Drawables;

using HearCoachLogic;
using HearCoachAudio;

namespace HearCoachUI_MonoDroid
{
    public class WordTargetEndFragment : GameEndFragment
    {
        public WordTargetEndFragment()
        {
        }

        protected override int ImageViewID
        {
            get { return Resource.Drawable.WordTarget; }
        }
    }
}
