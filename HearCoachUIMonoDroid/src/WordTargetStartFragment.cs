/*
 * Configures the WordTarget start screen for GameStartFragmentBase with the game value, the
 * layout, the side banner, the name string, and ten button and ten label ids. Its layout also
 * contains the eleventh to fifteenth buttons and labels; once the base has built the view,
 * OnCreateView hides those five pairs, so only the ten listed pairs remain on screen.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using Java.Lang;
using System.Collections.Generic;
using HearCoachLogic;

namespace HearCoachUI_MonoDroid
{
    public class WordTargetStartFragment : GameStartFragmentBase
    {
        #region GameStartFragmentBase Overridden Methods

        protected override int ImageView_ID
        {
            get { return Resource.Drawable.side_banner_wordtarget; }
        }

        protected override int GameNameText_ID
        {
            get { return Resource.String.GameName_WordTarget; }
        }

        protected override Game Game
        {
            get { return Game.WordTarget; }
        }

        protected override int ContentView_ID
        {
            get { return Resource.Layout.start_fragment_word_target; }
        }

        protected override List<int> Buttons_IDs
        {
            // Ten button ids from One to Ten, in a new list on each read; the extra buttons in the
            // layout are left out here and hidden in OnCreateView.
            get
            {
                return new List<int>()
                {
                    Resource.Id.ButtonOne,
                    Resource.Id.ButtonTwo,
                    Resource.Id.ButtonThree,
                    Resource.Id.ButtonFour,
                    Resource.Id.ButtonFive,
                    Resource.Id.ButtonSix,
                    Resource.Id.ButtonSeven,
                    Resource.Id.ButtonEight,
                    Resource.Id.ButtonNine,
                    Resource.Id.ButtonTen
                };
            }
        }

        protected override List<int> Label_IDs
        {
            // Same order as the button ids, so each label's position matches its button's
            // position.
            get
            {
                return new List<int>()
                {
                    Resource.Id.ButtonOneLabel,
                    Resource.Id.ButtonTwoLabel,
                    Resource.Id.ButtonThreeLabel,
                    Resource.Id.ButtonFourLabel,
                    Resource.Id.ButtonFiveLabel,
                    Resource.Id.ButtonSixLabel,
                    Resource.Id.ButtonSevenLabel,
                    Resource.Id.ButtonEightLabel,
                    Resource.Id.ButtonNineLabel,
                    Resource.Id.ButtonTenLabel
                };
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base builds and sets up the view first; the extra controls are then looked up in
            // that root. If the layout lacked any of these ids, FindViewById would return null and
            // the assignments below would throw.
            View rootView = base.OnCreateView(inflater, container, savedInstanceState);
            // The local names One to Five refer to the controls with ids Eleven to Fifteen.
            var buttonOne = rootView.FindViewById<ImageButton>(Resource.Id.ButtonEleven);
            var buttonTwo = rootView.FindViewById<ImageButton>(Resource.Id.ButtonTwelve);
            var buttonThree = rootView.FindViewById<ImageButton>(Resource.Id.ButtonThirteen);
            var buttonFour = rootView.FindViewById<ImageButton>(Resource.Id.ButtonFourteen);
            var buttonFive = rootView.FindViewById<ImageButton>(Resource.Id.ButtonFifteen);

            var labelOne = rootView.FindViewById<TextView>(Resource.Id.ButtonElevenLabel);
            var labelTwo = rootView.FindViewById<TextView>(Resource.Id.ButtonTwelveLabel);
            var labelThree = rootView.FindViewById<TextView>(Resource.Id.ButtonThirteenLabel);
            var labelFour = rootView.FindViewById<TextView>(Resource.Id.ButtonFourteenLabel);
            var labelFive = rootView.FindViewById<TextView>(Resource.Id.ButtonFifteenLabel);

            // Gone rather than Invisible, so the hidden buttons take no layout space and cannot be
            // tapped.
            buttonOne.Visibility = ViewStates.Gone;
            buttonTwo.Visibility = ViewStates.Gone;
            buttonThree.Visibility = ViewStates.Gone;
            buttonFour.Visibility = ViewStates.Gone;
            buttonFive.Visibility = ViewStates.Gone;

            // The labels are hidden the same way, so no caption is left without its button.
            labelOne.Visibility = ViewStates.Gone;
            labelTwo.Visibility = ViewStates.Gone;
            labelThree.Visibility = ViewStates.Gone;
            labelFour.Visibility = ViewStates.Gone;
            labelFive.Visibility = ViewStates.Gone;

            return rootView;
        }
        
        #endregion
    }
}
