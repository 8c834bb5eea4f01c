/*
 * Stand-in for the Java.* and Android.Runtime members that the app calls: the Java object base
 * with JavaCast, a thread, and the empty namespaces that the app only names in a using.
 */
using System;

namespace Java.Lang
{
	public class Object : Android.Runtime.IJavaObject
	{
		/// <summary>Boxes a value as a Java object, as `return true;` from AsyncTask.DoInBackground does; nothing reads it back.</summary>
		public static implicit operator Object(bool value)
		{
			return new Object();
		}
	}

	public class InterruptedException : Exception
	{
	}

	public class Thread : Object
	{
		private System.Threading.Thread thread;

		public static void Sleep(long milliseconds)
		{
			System.Threading.Thread.Sleep((int)milliseconds);
		}

		public virtual void Run()
		{
		}

		public void Start()
		{
			thread = new System.Threading.Thread(Run) { IsBackground = true };
			thread.Start();
		}

		public void Join()
		{
			thread.Join();
		}
	}
}

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		public File(string path)
		{
			AbsolutePath = System.IO.Path.GetFullPath(path);
		}

		public string AbsolutePath { get; private set; }
	}
}

// Namespaces that the app only names in a using: an empty namespace leaves no trace in the
// assembly, so each holds one internal marker.
namespace Java.Util.Logging { internal class Namespace { } }
namespace Java.Nio.Channels { internal class Namespace { } }
namespace Android.Bluetooth { internal class Namespace { } }
namespace Android.Gestures { internal class Namespace { } }
namespace Android.Locations { internal class Namespace { } }
namespace Android.Net.Wifi { internal class Namespace { } }
namespace Android.Text { internal class Namespace { } }
namespace Android.Text.Style { internal class Namespace { } }

namespace Android.Runtime
{
	public interface IJavaObject
	{
	}

	public enum JniHandleOwnership { DoNotTransfer, TransferLocalRef }

	public static class Extensions
	{
		public static T JavaCast<T>(this IJavaObject instance) where T : class
		{
			return (T)(object)instance;
		}
	}

	public static class ResourceIdManager
	{
		/// <summary>The app's resource ids are fixed in its Resource class, so there is nothing to update.</summary>
		public static void UpdateIdValues()
		{
		}
	}
}

namespace Android.Util
{
	public interface IAttributeSet
	{
	}

	public enum ComplexUnitType { Px, Dip, Sp }

	public enum DisplayMetricsDensity { Low = 120, Medium = 160, High = 240, Xhigh = 320 }

	public class DisplayMetrics
	{
		public float Density;
		public DisplayMetricsDensity DensityDpi;
		public float ScaledDensity;
		public int WidthPixels;
	}

	public static class Log
	{
		public static int Debug(string tag, string msg)
		{
			Console.Error.WriteLine("D/" + tag + ": " + msg);
			return 0;
		}
	}
}

namespace Android.Media
{
	public enum Stream { Music = 3 }

	[Flags]
	public enum VolumeNotificationFlags { ShowUi = 1 }

	/// <summary>Keeps the volume of each stream, from 0 to 15, as the device does.</summary>
	public class AudioManager : Java.Lang.Object
	{
		private readonly System.Collections.Generic.Dictionary<Stream, int> volumes = new System.Collections.Generic.Dictionary<Stream, int>();

		public int GetStreamMaxVolume(Stream streamType)
		{
			return 15;
		}

		public int GetStreamVolume(Stream streamType)
		{
			lock (volumes)
				return volumes.TryGetValue(streamType, out int volume) ? volume : 11;
		}

		public void SetStreamVolume(Stream streamType, int index, VolumeNotificationFlags flags)
		{
			lock (volumes)
				volumes[streamType] = Math.Max(0, Math.Min(15, index));
		}
	}
}
