/*
 * Opens the named asset and returns its full contents as one string, disposing the reader
 * afterwards.
 */
using System;

using Android.Content.Res;

namespace HearCoachUI_MonoDroid
{
	public static class AssetManagerExtensions
	{
		public static String GetStringFromAsset (this AssetManager assetManager, string assetName)
		{
			using(var sr = new System.IO.StreamReader (assetManager.Open(assetName))) {
				return sr.ReadToEnd();
			}
		}
	}
}
