/*
 * Stand-in for Android.App: the application, activities with their life cycle, fragments and
 * their transactions with a back stack, the action bar and alert dialogs. The host runs the life
 * cycle on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android
{
	public static class Resource
	{
		public static class Attribute
		{
			public const int StateChecked = 16842912;
			public const int TextAppearanceMedium = 16842817;
		}
	}
}

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public class ApplicationAttribute : System.Attribute
	{
		public bool Debuggable { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ActivityAttribute : System.Attribute
	{
		public bool HardwareAccelerated { get; set; }
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
		public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
		public string Theme { get; set; }
	}

	public class Application : Context
	{
		public Application(IntPtr javaReference, JniHandleOwnership transfer)
		{
		}

		public virtual void OnCreate()
		{
		}
	}

	public class Activity : Context
	{
		public Activity()
		{
			Window = new Window(this);
			ActionBar = new ActionBar(this);
			FragmentManager = new FragmentManager(this);
		}

		internal bool Resumed;
		internal bool Destroyed;
		internal readonly List<AlertDialog> Dialogs = new List<AlertDialog>();
		internal Menu OptionsMenu;

		public Application Application { get { return Host.Application; } }
		public Intent Intent { get; internal set; }
		public ActionBar ActionBar { get; private set; }
		public FragmentManager FragmentManager { get; private set; }
		public Window Window { get; private set; }
		public string Title { get; set; }

		public MenuInflater MenuInflater
		{
			get { return new MenuInflater(); }
		}

		public IWindowManager WindowManager
		{
			get { return (IWindowManager)GetSystemService(WindowService); }
		}

		internal LayoutInflater LayoutInflater
		{
			get { return new LayoutInflater(this); }
		}

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnResume() { }
		protected virtual void OnPause() { }
		public virtual void OnLowMemory() { }

		/// <summary>Pops the fragment back stack, or finishes the activity when it is empty.</summary>
		public virtual void OnBackPressed()
		{
			if (!FragmentManager.PopBackStack())
				Finish();
		}

		public virtual bool OnCreateOptionsMenu(IMenu menu)
		{
			return true;
		}

		public virtual bool OnOptionsItemSelected(IMenuItem item)
		{
			return false;
		}

		public void SetContentView(int layoutResID)
		{
			Window.Content.RemoveAllViews();
			LayoutInflater.Inflate(layoutResID, Window.Content, true);
		}

		public void SetTitle(int titleId)
		{
			Title = GetString(titleId);
		}

		public T FindViewById<T>(int id) where T : View
		{
			return Window.DecorView.FindViewById<T>(id);
		}

		public void StartActivity(Intent intent)
		{
			Host.StartActivity(intent);
		}

		public void Finish()
		{
			Host.Finish(this);
		}

		public void RunOnUiThread(Action action)
		{
			if (Host.OnUiThread)
				action();
			else
				Host.Post(action, 0);
		}

		internal void PerformCreate()
		{
			ActivityAttribute attribute = GetType().GetCustomAttribute<ActivityAttribute>();
			Title = attribute == null ? null : Host.Text(attribute.Label);
			// A null bundle is passed on every create here, whereas Android passes the saved state
			// when an activity is recreated.
			OnCreate(null);
		}

		internal void PerformResume()
		{
			Resumed = true;
			OnResume();
			FragmentManager.Resume();
		}

		internal void PerformPause()
		{
			FragmentManager.Pause();
			OnPause();
			Resumed = false;
		}

		internal void PerformDestroy()
		{
			Destroyed = true;
			FragmentManager.Destroy();
			Dialogs.Clear();
		}
	}

	public class ActionBar : Java.Lang.Object
	{
		private readonly Activity activity;

		internal ActionBar(Activity activity)
		{
			this.activity = activity;
			IsShowing = true;
		}

		public bool IsShowing { get; private set; }

		public string Title
		{
			get { return activity.Title; }
			set { activity.Title = value; }
		}

		public void Hide()
		{
			IsShowing = false;
		}

		public void Show()
		{
			IsShowing = true;
		}
	}

	public class Fragment : Java.Lang.Object
	{
		internal bool Created;
		internal bool Resumed;
		internal View View;

		public Activity Activity { get; internal set; }
		public Bundle Arguments { get; set; }

		public Android.Content.Res.Resources Resources
		{
			get { return Activity.Resources; }
		}

		public string GetString(int resId)
		{
			return Activity.GetString(resId);
		}

		public virtual void OnAttach(Activity activity) { }
		public virtual void OnCreate(Bundle savedInstanceState) { }
		public virtual void OnResume() { }
		public virtual void OnPause() { }
		public virtual void OnDestroy() { }

		public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return null;
		}
	}

	public class FragmentTransaction : Java.Lang.Object
	{
		private readonly FragmentManager manager;
		internal readonly List<KeyValuePair<int, Fragment>> Added = new List<KeyValuePair<int, Fragment>>();
		internal readonly List<KeyValuePair<int, Fragment>> Removed = new List<KeyValuePair<int, Fragment>>();
		internal bool OnBackStack;

		internal FragmentTransaction(FragmentManager manager)
		{
			this.manager = manager;
		}

		/// <summary>
		/// The tag argument is dropped in this stub, whereas Android keeps it so FindFragmentByTag
		/// can find the fragment later.
		/// </summary>
		public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
		{
			Added.Add(new KeyValuePair<int, Fragment>(containerViewId, fragment));
			return this;
		}

		/// <summary>
		/// The name is ignored here; Android stores it with the back stack entry so PopBackStack
		/// can target it by name.
		/// </summary>
		public FragmentTransaction AddToBackStack(string name)
		{
			OnBackStack = true;
			return this;
		}

		/// <summary>The transaction runs on the UI thread after Commit returns.</summary>
		public int Commit()
		{
			Host.Post(() => manager.Run(this), 0);
			// This stub always returns 0, while Android returns the back stack entry's id when
			// AddToBackStack was called and a negative number otherwise.
			return 0;
		}
	}

	public class FragmentManager : Java.Lang.Object
	{
		private readonly Activity activity;
		private readonly List<KeyValuePair<int, Fragment>> added = new List<KeyValuePair<int, Fragment>>();
		private readonly List<FragmentTransaction> backStack = new List<FragmentTransaction>();

		internal FragmentManager(Activity activity)
		{
			this.activity = activity;
		}

		public FragmentTransaction BeginTransaction()
		{
			return new FragmentTransaction(this);
		}

		/// <summary>Each replaced fragment is paused and loses its view; it is destroyed unless the back stack keeps it.</summary>
		internal void Run(FragmentTransaction transaction)
		{
			if (activity.Destroyed)
				return;
			foreach (KeyValuePair<int, Fragment> entry in transaction.Added)
			{
				foreach (KeyValuePair<int, Fragment> old in added.Where(a => a.Key == entry.Key).ToList())
				{
					transaction.Removed.Add(old);
					Remove(old, !transaction.OnBackStack);
				}
				Add(entry);
			}
			if (transaction.OnBackStack)
				backStack.Add(transaction);
		}

		private void Add(KeyValuePair<int, Fragment> entry)
		{
			Fragment fragment = entry.Value;
			ViewGroup container = activity.FindViewById<ViewGroup>(entry.Key);
			if (!fragment.Created)
			{
				fragment.Activity = activity;
				fragment.OnAttach(activity);
				fragment.OnCreate(null);
				fragment.Created = true;
			}
			added.Add(entry);
			fragment.View = fragment.OnCreateView(activity.LayoutInflater, container, null);
			if (fragment.View != null)
				container.AddView(fragment.View);
			if (activity.Resumed)
			{
				fragment.Resumed = true;
				fragment.OnResume();
			}
		}

		private void Remove(KeyValuePair<int, Fragment> entry, bool destroy)
		{
			Fragment fragment = entry.Value;
			if (fragment.Resumed)
			{
				fragment.Resumed = false;
				fragment.OnPause();
			}
			added.Remove(entry);
			if (fragment.View != null && fragment.View.Parent is ViewGroup)
				((ViewGroup)fragment.View.Parent).RemoveView(fragment.View);
			fragment.View = null;
			if (destroy)
				DestroyFragment(fragment);
		}

		private void DestroyFragment(Fragment fragment)
		{
			if (!fragment.Created)
				return;
			fragment.Created = false;
			fragment.OnDestroy();
			fragment.Activity = null;
		}

		/// <summary>Undoes the last transaction on the back stack; false when there is none.</summary>
		internal bool PopBackStack()
		{
			if (backStack.Count == 0)
				return false;
			FragmentTransaction last = backStack[backStack.Count - 1];
			backStack.Remove(last);
			Host.Post(() =>
			{
				foreach (KeyValuePair<int, Fragment> entry in last.Added.Where(added.Contains).ToList())
					Remove(entry, !Kept(entry.Value));
				foreach (KeyValuePair<int, Fragment> entry in last.Removed)
					Add(entry);
			}, 0);
			return true;
		}

		private bool Kept(Fragment fragment)
		{
			return added.Any(a => a.Value == fragment) || backStack.Any(t => t.Removed.Any(r => r.Value == fragment) || t.Added.Any(a => a.Value == fragment));
		}

		internal void Resume()
		{
			foreach (Fragment fragment in added.Select(a => a.Value).Where(f => !f.Resumed).ToList())
			{
				fragment.Resumed = true;
				fragment.OnResume();
			}
		}

		internal void Pause()
		{
			foreach (Fragment fragment in added.Select(a => a.Value).Where(f => f.Resumed).ToList())
			{
				fragment.Resumed = false;
				fragment.OnPause();
			}
		}

		internal void Destroy()
		{
			var all = added.Select(a => a.Value).Concat(backStack.SelectMany(t => t.Removed.Concat(t.Added).Select(r => r.Value))).Distinct().ToList();
			added.Clear();
			backStack.Clear();
			all.ForEach(DestroyFragment);
		}
	}

	public class AlertDialog : Java.Lang.Object
	{
		private readonly Activity activity;

		private AlertDialog(Activity activity)
		{
			this.activity = activity;
			Buttons = new List<KeyValuePair<string, EventHandler<DialogClickEventArgs>>>();
		}

		internal string Title { get; private set; }
		internal string Message { get; private set; }
		internal bool Cancelable { get; private set; }
		internal List<KeyValuePair<string, EventHandler<DialogClickEventArgs>>> Buttons { get; private set; }

		/// <summary>A button's handler runs, then the dialog closes.</summary>
		internal void Click(string button)
		{
			EventHandler<DialogClickEventArgs> handler = Buttons.First(b => b.Key == button).Value;
			if (handler != null)
				handler(this, new DialogClickEventArgs());
			Dismiss();
		}

		internal void Dismiss()
		{
			activity.Dialogs.Remove(this);
		}

		public class Builder : Java.Lang.Object
		{
			private readonly AlertDialog dialog;

			public Builder(Context context)
			{
				// The context is cast to Activity, so any other context throws here, while
				// Android's AlertDialog.Builder accepts any Context.
				dialog = new AlertDialog((Activity)context) { Cancelable = true };
			}

			public Builder SetTitle(string title)
			{
				dialog.Title = title;
				return this;
			}

			public Builder SetMessage(string message)
			{
				dialog.Message = message;
				return this;
			}

			public Builder SetCancelable(bool cancelable)
			{
				dialog.Cancelable = cancelable;
				return this;
			}

			/// <summary>
			/// Positive and negative buttons share one list in this stub, so a repeated call adds a
			/// second button, whereas Android replaces the earlier one of that kind.
			/// </summary>
			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				dialog.Buttons.Add(new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler));
				return this;
			}

			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				dialog.Buttons.Add(new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler));
				return this;
			}

			public AlertDialog Show()
			{
				dialog.activity.Dialogs.Add(dialog);
				return dialog;
			}
		}
	}
}

namespace Android.Content
{
	/// <summary>
	/// These arguments carry no Which value in this stub, unlike Xamarin.Android's, which say which
	/// button was clicked.
	/// </summary>
	public class DialogClickEventArgs : EventArgs
	{
	}
}
