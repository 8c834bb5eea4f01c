/*
 * Applies the digital7 typeface from the app assets to each TextView whose ID is given. The font
 * is loaded once per call and shared by all the views.
 */
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Graphics;

namespace HearCoachUI_MonoDroid {
	public static class ActivityExtensions
	{
		public static void SetToTextViewsToDigitalFont (this Activity activity, ICollection<int> resourceIds)
		{
			Typeface digitalFont = Typeface.CreateFromAsset (activity.Assets, "fonts/digital7.ttf");
			foreach (var id in resourceIds) {
				var tv = activity.FindViewById<TextView> (id);
				tv.SetTypeface (digitalFont, TypefaceStyle.Normal);
			}
		}
	}
}
