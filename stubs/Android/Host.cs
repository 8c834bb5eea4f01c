/*
 * The host's part of the Android stand-in: what the device does around the app. One UI thread runs
 * a time-ordered queue; the host creates the [Application] class, starts the activity marked
 * MainLauncher, keeps the stack of activities, turns resource ids back into names through the app's
 * Resource class, and answers the console's and the tests' commands: screen, tap, seek, menu, back
 * and wait.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	public static class Host
	{
		#region The UI thread

		private static readonly object gate = new object();
		private static readonly PriorityQueue<Action, (long, long)> queue = new PriorityQueue<Action, (long, long)>();
		private static readonly Stopwatch clock = Stopwatch.StartNew();
		private static long sequence;
		private static bool busy;
		private static Thread uiThread;

		/// <summary>Runs posted actions in the order of their times, on the UI thread, as its looper does.</summary>
		private class UiContext : SynchronizationContext
		{
			public override void Post(SendOrPostCallback d, object state)
			{
				Host.Post(() => d(state), 0);
			}
		}

		internal static bool OnUiThread
		{
			get { return Thread.CurrentThread == uiThread; }
		}

		internal static void Post(Action action, long delayMillis)
		{
			lock (gate)
			{
				queue.Enqueue(action, (clock.ElapsedMilliseconds + Math.Max(0, delayMillis), sequence++));
				Monitor.PulseAll(gate);
			}
		}

		private static void Loop()
		{
			SynchronizationContext.SetSynchronizationContext(new UiContext());
			while (true)
			{
				Action next;
				lock (gate)
				{
					busy = false;
					while (true)
					{
						if (queue.TryPeek(out next, out (long Due, long) priority))
						{
							long wait = priority.Due - clock.ElapsedMilliseconds;
							if (wait <= 0)
								break;
							Monitor.Wait(gate, (int)Math.Min(wait, int.MaxValue));
						}
						else
						{
							Monitor.Wait(gate);
						}
					}
					queue.Dequeue();
					busy = true;
				}
				try
				{
					next();
				}
				catch (Exception e)
				{
					Errors.Add(e);
					Console.Error.WriteLine("E/AndroidRuntime: " + e);
				}
			}
		}

		private static void Invoke(Action action)
		{
			Invoke(() => { action(); return 0; });
		}

		/// <summary>Runs the action on the UI thread and waits for it; its exception is thrown here.</summary>
		private static T Invoke<T>(Func<T> action)
		{
			if (OnUiThread)
				return action();
			T result = default(T);
			Exception error = null;
			using (var done = new ManualResetEventSlim())
			{
				Post(() =>
				{
					try { result = action(); }
					catch (Exception e) { error = e; }
					finally { done.Set(); }
				}, 0);
				done.Wait();
			}
			if (error != null)
				ExceptionDispatchInfo.Capture(error).Throw();
			return result;
		}

		/// <summary>Waits until nothing is due on the UI thread, so the screen shows what the last command did.</summary>
		private static void Settle()
		{
			var watch = Stopwatch.StartNew();
			int idle = 0;
			while (idle < 3 && watch.ElapsedMilliseconds < 2000)
			{
				Thread.Sleep(15);
				lock (gate)
					idle = !busy && (!queue.TryPeek(out _, out (long Due, long) next) || next.Due > clock.ElapsedMilliseconds + 15) ? idle + 1 : 0;
			}
		}

		/// <summary>What the app threw on the UI thread; on a phone each would have stopped it.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		#endregion

		#region Resources

		private static Type resourceClass;

		/// <summary>The app's Personal folder ($HOME/Documents), made if missing, as the device always has it.</summary>
		internal static string Personal
		{
			get { return Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create); }
		}

		internal static Assembly App
		{
			get { return resourceClass.Assembly; }
		}

		internal static AssetManager Assets { get; private set; }
		internal static Resources Resources { get; private set; }
		internal static Application Application { get; private set; }

		/// <summary>The name of a resource id in the app's Resource class, e.g. ("Layout", id) gives "PlayerHome".</summary>
		internal static string ResourceName(string kind, int id)
		{
			Type type = resourceClass.GetNestedType(kind);
			FieldInfo field = type == null ? null : type.GetFields().FirstOrDefault(f => f.IsLiteral && (int)f.GetRawConstantValue() == id);
			if (field == null)
				throw new Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
			return field.Name;
		}

		internal static int ResourceId(string kind, string name)
		{
			FieldInfo field = resourceClass.GetNestedType(kind).GetField(name);
			if (field == null)
				throw new Resources.NotFoundException(kind + " " + name);
			return (int)field.GetRawConstantValue();
		}

		/// <summary>The file of a resource in Resources/FOLDER; the build lowercases names, so case does not count.</summary>
		internal static string ResourceFile(string folder, int id, string kind)
		{
			string name = ResourceName(kind, id);
			string path = Directory.Exists(Path.Combine(Resources.Folder, folder)) ? Directory.GetFiles(Path.Combine(Resources.Folder, folder)).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)) : null;
			if (path == null)
				throw new Resources.NotFoundException("Resource ID #0x" + id.ToString("x") + " (" + folder + "/" + name + ")");
			return path;
		}

		internal static readonly XNamespace AndroidXml = "http://schemas.android.com/apk/res/android";

		/// <summary>A string from values/Strings.xml, with Android's escapes undone.</summary>
		internal static string String(int id)
		{
			string name = ResourceName("String", id);
			XElement value = XElement.Load(Path.Combine(Resources.Folder, "values", "Strings.xml")).Elements("string").FirstOrDefault(s => (string)s.Attribute("name") == name);
			if (value == null)
				throw new Resources.NotFoundException("String resource ID #0x" + id.ToString("x") + " (" + name + ")");
			return value.Value.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n");
		}

		/// <summary>A text attribute: a literal, or @string/name.</summary>
		internal static string Text(string value)
		{
			return value != null && value.StartsWith("@string/") ? String(ResourceId("String", value.Substring(8))) : value;
		}

		/// <summary>The fixed display of the device: 720 x 1280 pixels at 320 dpi.</summary>
		internal static Android.Util.DisplayMetrics DisplayMetrics()
		{
			return new Android.Util.DisplayMetrics { WidthPixels = 720, Density = 2f, ScaledDensity = 2f, DensityDpi = Android.Util.DisplayMetricsDensity.Xhigh };
		}

		private static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>
		{
			{ Context.AudioService, new Android.Media.AudioManager() },
			{ Context.VibratorService, new Android.OS.Vibrator() },
			{ Context.WindowService, new WindowManager() },
		};

		internal static Java.Lang.Object SystemService(string name)
		{
			return services.TryGetValue(name, out Java.Lang.Object service) ? service : null;
		}

		#endregion

		#region Activities

		private static readonly List<Activity> activities = new List<Activity>();

		internal static Activity Top
		{
			get { return activities.LastOrDefault(); }
		}

		/// <summary>Creates the activity that the intent names, then OnCreate and OnResume; the one below is paused.</summary>
		internal static void StartActivity(Intent intent)
		{
			Post(() =>
			{
				if ((intent.Flags & ActivityFlags.ClearTop) != 0 && activities.Any(a => a.GetType() == intent.Type))
				{
					int target = activities.FindLastIndex(a => a.GetType() == intent.Type);
					foreach (Activity above in activities.Skip(target).Reverse().ToList())
						Destroy(above);
				}
				Activity below = Top;
				if (below != null && below.Resumed)
					below.PerformPause();
				var activity = (Activity)Activator.CreateInstance(intent.Type);
				activity.Intent = intent;
				activities.Add(activity);
				activity.PerformCreate();
				activity.PerformResume();
			}, 0);
		}

		/// <summary>Pauses and destroys the activity, then resumes the one below.</summary>
		internal static void Finish(Activity activity)
		{
			Post(() =>
			{
				if (!activities.Contains(activity))
					return;
				Destroy(activity);
				if (Top != null && !Top.Resumed)
					Top.PerformResume();
			}, 0);
		}

		private static void Destroy(Activity activity)
		{
			if (activity.Resumed)
				activity.PerformPause();
			activities.Remove(activity);
			activity.PerformDestroy();
		}

		/// <summary>
		/// Starts the app: the class marked [Application] through its (IntPtr, JniHandleOwnership)
		/// constructor and OnCreate, then the activity marked MainLauncher. A second start closes the
		/// activities of the first.
		/// </summary>
		public static void Start(Assembly app)
		{
			if (uiThread == null)
			{
				uiThread = new Thread(Loop) { IsBackground = true, Name = "main" };
				uiThread.Start();
			}
			string folder = Path.GetDirectoryName(app.Location);
			Directory.CreateDirectory(Personal);
			Invoke(() =>
			{
				foreach (Activity activity in activities.AsEnumerable().Reverse().ToList())
					Destroy(activity);
				lock (gate)
					queue.Clear();
				Errors.Clear();
				resourceClass = app.GetTypes().Single(t => t.Name == "Resource" && t.DeclaringType == null);
				Assets = new AssetManager(Path.Combine(folder, "Assets"));
				Resources = new Resources(Path.Combine(folder, "Resources"));
				Type applicationType = app.GetTypes().Single(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
				Application = (Application)Activator.CreateInstance(applicationType, IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
				Application.OnCreate();
				Type launcher = app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>() != null && t.GetCustomAttribute<ActivityAttribute>().MainLauncher);
				StartActivity(new Intent(Application, launcher));
			});
			Settle();
		}

		#endregion

		#region Commands

		private static Activity Current
		{
			get
			{
				if (Top == null)
					throw new InvalidOperationException("No activity is open: the app has closed.");
				return Top;
			}
		}

		private static View Shown(string id)
		{
			View view = ShownViews().FirstOrDefault(v => IdName(v) == id);
			if (view == null)
				throw new ArgumentException("Nothing shown is called \"" + id + "\"");
			return view;
		}

		/// <summary>Views shown on the top activity's screen, in the order of the tree.</summary>
		private static IEnumerable<View> ShownViews()
		{
			return Top == null ? Enumerable.Empty<View>() : Top.Window.DecorView.Descendants().Where(v => v.IsShown);
		}

		private static string IdName(View view)
		{
			if (view.Id == 0)
				return null;
			try { return ResourceName("Id", view.Id); }
			catch (Resources.NotFoundException) { return view.Id.ToString(); }
		}

		/// <summary>The screen: the activity, its title, each shown view with its id, class, text and state, the open dialog and the menu.</summary>
		public static string Screen()
		{
			return Invoke(() =>
			{
				var text = new StringBuilder();
				Activity top = Top;
				if (top == null)
					return "No activity is open: the app has closed.\n";
				text.AppendLine("== " + top.GetType().Name + (top.ActionBar.IsShowing ? "  title: " + top.Title : ""));
				foreach (View view in ShownViews())
				{
					string id = IdName(view);
					var textView = view as TextView;
					if (id == null && (textView == null || string.IsNullOrEmpty(textView.Text)) && view.GetType().Assembly != App)
						continue;
					var states = new List<string>();
					if (!view.Enabled) states.Add("disabled");
					if (view.Selected) states.Add("selected");
					if (view.Alpha < 1) states.Add("alpha " + view.Alpha.ToString(System.Globalization.CultureInfo.InvariantCulture));
					var image = view as ImageView;
					if (image != null && image.ImageState != null && image.ImageState.Contains(Android.Resource.Attribute.StateChecked)) states.Add("checked");
					var progress = view as ProgressBar;
					if (progress != null) states.Add("progress " + progress.Progress + "/" + progress.Max);
					var scroll = view as HorizontalScrollView;
					if (scroll != null) states.Add("scrolled to " + scroll.ScrollX);
					text.AppendLine("  " + (id ?? "-") + "  " + view.GetType().Name + (textView != null && !string.IsNullOrEmpty(textView.Text) ? "  \"" + textView.Text.Replace("\n", "\\n") + "\"" : "") + (states.Count > 0 ? "  [" + string.Join(", ", states) + "]" : ""));
				}
				AlertDialog dialog = top.Dialogs.LastOrDefault();
				if (dialog != null)
					text.AppendLine("dialog: \"" + dialog.Title + "\"  \"" + dialog.Message + "\"  buttons: " + string.Join(" ", dialog.Buttons.Select(b => "[" + b.Key + "]")));
				if (top.OptionsMenu != null)
					text.AppendLine("menu: " + string.Join(" ", top.OptionsMenu.Items.Select(i => "[" + ResourceName("Id", i.ItemId) + " \"" + i.Title + "\"]")));
				return text.ToString();
			});
		}

		/// <summary>Taps the open dialog's or menu's button, else a shown and enabled view by id name or text (a clickable one first).</summary>
		public static void Tap(string target)
		{
			Invoke(() =>
			{
				Activity top = Current;
				AlertDialog dialog = top.Dialogs.LastOrDefault();
				if (dialog != null)
				{
					if (!dialog.Buttons.Any(b => b.Key == target))
						throw new ArgumentException("The dialog has no button \"" + target + "\"");
					dialog.Click(target);
				}
				else if (top.OptionsMenu != null)
				{
					MenuItem item = top.OptionsMenu.Items.FirstOrDefault(i => ResourceName("Id", i.ItemId) == target || i.Title == target);
					if (item == null)
						throw new ArgumentException("The menu has no item \"" + target + "\"");
					top.OptionsMenu = null;
					top.OnOptionsItemSelected(item);
				}
				else
				{
					View view = ShownViews().FirstOrDefault(v => IdName(v) == target) ?? ShownViews().OrderBy(v => !v.Clickable).FirstOrDefault(v => v is TextView && ((TextView)v).Text == target) ?? Shown(target);
					if (view.Enabled)
						view.PerformClick();
				}
			});
			Settle();
		}

		/// <summary>Drags a seek bar to a value, or swipes a scroll view to a position and lets go.</summary>
		public static void Seek(string id, int value)
		{
			Invoke(() =>
			{
				View view = Shown(id);
				if (view is SeekBar)
					((SeekBar)view).Progress = value;
				else
					((HorizontalScrollView)view).Swipe(value);
			});
			Settle();
		}

		/// <summary>Opens the options menu, or picks its item with the given id.</summary>
		public static void Menu(string id = null)
		{
			Invoke(() =>
			{
				Activity top = Current;
				var menu = new Menu();
				if (top.OnCreateOptionsMenu(menu))
					top.OptionsMenu = menu;
			});
			if (id != null)
				Tap(id);
			else
				Settle();
		}

		/// <summary>The back key: closes a cancelable dialog, else calls the activity's OnBackPressed.</summary>
		public static void Back()
		{
			Invoke(() =>
			{
				Activity top = Current;
				AlertDialog dialog = top.Dialogs.LastOrDefault();
				if (top.OptionsMenu != null)
					top.OptionsMenu = null;
				else if (dialog != null)
				{
					if (dialog.Cancelable)
						dialog.Dismiss();
				}
				else
					top.OnBackPressed();
			});
			Settle();
		}

		public static void Wait(double seconds)
		{
			Thread.Sleep(TimeSpan.FromSeconds(seconds));
			Settle();
		}

		/// <summary>Runs one console command and gives the screen after it.</summary>
		public static string Command(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			string argument = words.Length > 1 ? words[1].Trim() : null;
			try
			{
				switch (words.Length == 0 ? "screen" : words[0])
				{
					case "screen": break;
					case "tap": Tap(argument); break;
					case "seek":
						string[] seek = argument.Split(' ');
						Seek(seek[0], int.Parse(seek[1]));
						break;
					case "menu": Menu(argument); break;
					case "back": Back(); break;
					case "wait": Wait(double.Parse(argument, System.Globalization.CultureInfo.InvariantCulture)); break;
					default: return "Commands: screen, tap ID-or-text, seek ID N, menu [ID], back, wait SECONDS, quit\n";
				}
			}
			catch (Exception e)
			{
				return e.GetType().Name + ": " + e.Message + "\n";
			}
			return Screen();
		}

		#endregion
	}
}
