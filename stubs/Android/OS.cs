/*
 * Stand-in for Android.OS: bundles, handlers posting to the UI thread, AsyncTask with its work
 * off the UI thread, and a vibrator that does nothing.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;

namespace Android.OS
{
	public class Bundle : Java.Lang.Object
	{
		private readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public void PutInt(string key, int value)
		{
			ints[key] = value;
		}

		public int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public int GetInt(string key, int defaultValue)
		{
			return ints.TryGetValue(key, out int value) ? value : defaultValue;
		}
	}

	public class Handler : Java.Lang.Object
	{
		public bool PostDelayed(System.Action action, long delayMillis)
		{
			Host.Post(action, delayMillis);
			return true;
		}
	}

	public abstract class AsyncTask : Java.Lang.Object
	{
		protected virtual void OnPreExecute() { }

		protected abstract Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params);

		/// <summary>Nothing here listens for progress.</summary>
		protected void PublishProgress(params Java.Lang.Object[] values) { }

		/// <summary>OnPreExecute runs on the calling thread, DoInBackground on a worker.</summary>
		public AsyncTask Execute(params Java.Lang.Object[] @params)
		{
			OnPreExecute();
			Task.Run(() => DoInBackground(@params));
			return this;
		}
	}

	public class Vibrator : Java.Lang.Object
	{
		public void Vibrate(long milliseconds) { }
	}
}
