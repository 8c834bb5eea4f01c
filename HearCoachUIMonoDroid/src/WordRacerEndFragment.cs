/*
 * End screen for Word Racer, which only supplies the Word Racer home icon drawable as the image ID
 * its base end fragment asks for.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using HearCoachLogic;

namespace HearCoachUI_MonoDroid
{
    public class WordRacerEndFragment : GameEndFragment
    {
        public WordRacerEndFragment()
        {

        }

        protected override int ImageViewID
        {
            get { return Resource.Drawable.wordRacerHomeIconv3; }
        }
    }
}
