/*
 * Stand-in for Android.Content: contexts, intents, assets read from the Assets folder beside the
 * app, and resources (strings, drawables) looked up by the app's Resource ids.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.OS;

namespace Android.Content
{
	[Flags]
	public enum ActivityFlags { ClearTop = 0x4000000 }

	public class Context : Java.Lang.Object
	{
		public const string AudioService = "audio";
		public const string VibratorService = "vibrator";
		public const string WindowService = "window";

		public Res.AssetManager Assets { get { return Host.Assets; } }

		public Res.Resources Resources { get { return Host.Resources; } }

		public Context BaseContext { get { return this; } }

		public string GetString(int resId)
		{
			return Resources.GetString(resId);
		}

		public Java.Lang.Object GetSystemService(string name)
		{
			return Host.SystemService(name);
		}

		/// <summary>The app's files folder, under the Personal folder; it is made on the first call.</summary>
		public Java.IO.File GetExternalFilesDir(string type)
		{
			return new Java.IO.File(Directory.CreateDirectory(Path.Combine(Host.Personal, type)).FullName);
		}
	}

	public class Intent : Java.Lang.Object
	{
		public Intent(Context packageContext, Type type)
		{
			Type = type;
			Extras = new Bundle();
		}

		internal Type Type { get; private set; }
		internal ActivityFlags Flags { get; private set; }
		internal Bundle Extras { get; private set; }

		public Intent AddFlags(ActivityFlags flags)
		{
			Flags |= flags;
			return this;
		}

		public Intent PutExtra(string name, int value)
		{
			Extras.PutInt(name, value);
			return this;
		}

		public int GetIntExtra(string name, int defaultValue)
		{
			return Extras.GetInt(name, defaultValue);
		}
	}
}

namespace Android.Content.PM
{
	public enum ScreenOrientation { Unspecified = -1, Portrait = 1 }
}

namespace Android.Content.Res
{
	/// <summary>Opens the files of the Assets folder beside the app.</summary>
	public class AssetManager : Java.Lang.Object
	{
		internal AssetManager(string folder)
		{
			Folder = folder;
		}

		internal string Folder { get; private set; }

		public Stream Open(string fileName)
		{
			return File.OpenRead(Path.Combine(Folder, fileName));
		}

		public string[] List(string path)
		{
			string folder = Path.Combine(Folder, path);
			return Directory.Exists(folder) ? Directory.GetFileSystemEntries(folder).Select(Path.GetFileName).OrderBy(name => name).ToArray() : new string[0];
		}
	}

	/// <summary>The app's resources under Resources/, found by the names of their ids in the app's Resource class.</summary>
	public class Resources : Java.Lang.Object
	{
		public class NotFoundException : Exception
		{
			public NotFoundException(string message) : base(message)
			{
			}
		}

		internal Resources(string folder)
		{
			Folder = folder;
		}

		internal string Folder { get; private set; }

		public Android.Util.DisplayMetrics DisplayMetrics
		{
			get { return Host.DisplayMetrics(); }
		}

		public string GetString(int id)
		{
			return Host.String(id);
		}

		public Android.Graphics.Drawables.Drawable GetDrawable(int id)
		{
			Host.ResourceFile("drawable", id, "Drawable");
			return new Android.Graphics.Drawables.Drawable();
		}
	}
}
