/*
 * Supplies the WordRacer start screen settings to GameStartFragmentBase: the game value, the
 * layout, the side banner, the name string, and the ids of fifteen buttons with their fifteen
 * labels. It holds no state; each property returns a constant or a new list.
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
using Android.Graphics;

namespace HearCoachUI_MonoDroid
{
    public class WordRacerStartFragment : GameStartFragmentBase
    {
        #region GameStartFragmentBase Overridden Methods

        protected override Game Game
        {
            get { return Game.WordRacer; }
        }

        protected override int ContentView_ID
        {
            get { return Resource.Layout.start_fragment_word_racer; }
        }

        /// <summary>
        /// Fifteen button ids in order from One to Fifteen; a new list is built on each read, so
        /// changing it does not affect later reads.
        /// </summary>
        protected override List<int> Buttons_IDs
        {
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
                    Resource.Id.ButtonTen,
                    Resource.Id.ButtonEleven,
                    Resource.Id.ButtonTwelve,
                    Resource.Id.ButtonThirteen,
                    Resource.Id.ButtonFourteen,
                    Resource.Id.ButtonFifteen
                };
            }
        }

        /// <summary>
        /// Labels are listed in the same order as the buttons, so the label at each position sits
        /// next to the button at the same position.
        /// </summary>
        protected override List<int> Label_IDs
        {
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
                    Resource.Id.ButtonTenLabel,
                    Resource.Id.ButtonElevenLabel,
                    Resource.Id.ButtonTwelveLabel,
                    Resource.Id.ButtonThirteenLabel,
                    Resource.Id.ButtonFourteenLabel,
                    Resource.Id.ButtonFifteenLabel
                    
                };
            }
        }

        protected override int ImageView_ID
        {
            // A drawable resource id, the side banner image, even though the property name
            // suggests a view id.
            get { return Resource.Drawable.side_banner_wordracer; }
        }

        protected override int GameNameText_ID
        {
            get { return Resource.String.GameName_WordRacer; }
        }

        #endregion
    }
}
