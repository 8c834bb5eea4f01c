/*
 * Stand-in for Android.Views: the view tree that the host keeps (nothing is drawn or measured),
 * layout inflation from Resources/layout, global-layout callbacks, property animators whose ends
 * come on the UI thread, menus, the window and the fixed display.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views.Animations;
using Android.Widget;

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

	[Flags]
	public enum GravityFlags { NoGravity = 0, CenterHorizontal = 1, Center = 17 }

	public enum LayerType { None, Software, Hardware }

	public enum TextAlignment { Inherit, Center = 4, ViewStart = 5 }

	public enum MotionEventActions { Down, Up }

	public class MotionEvent : Java.Lang.Object
	{
		internal MotionEvent(MotionEventActions action)
		{
			Action = action;
		}

		public MotionEventActions Action { get; private set; }
	}

	public interface IViewParent
	{
	}

	public class View : Java.Lang.Object
	{
		private ViewTreeObserver observer;
		private ViewPropertyAnimator animator;
		private IOnTouchListener touchListener;

		public View(Context context)
		{
			Context = context;
			Enabled = true;
			Alpha = 1;
			ScaleX = 1;
			ScaleY = 1;
			// Every view starts with a Drawable background here, unlike Android, where a view
			// given no background returns null for it.
			Background = new Drawable();
		}

		public View(Context context, IAttributeSet attrs) : this(context)
		{
		}

		public interface IOnTouchListener
		{
			bool OnTouch(View v, MotionEvent e);
		}

		public Context Context { get; private set; }
		public int Id { get; set; }
		public ViewStates Visibility { get; set; }
		public bool Enabled { get; set; }
		public bool Selected { get; set; }
		public bool Focusable { get; set; }
		public float Alpha { get; set; }
		public float ScaleX { get; set; }
		public float ScaleY { get; set; }
		public float PivotX { get; set; }
		public float PivotY { get; set; }
		public float TranslationX { get; set; }
		public float TranslationY { get; set; }
		public TextAlignment TextAlignment { get; set; }
		public Drawable Background { get; private set; }
		public ViewGroup.LayoutParams LayoutParameters { get; set; }
		public IViewParent Parent { get; internal set; }

		/// <summary>Nothing is measured, so every view has no size until the app gives it a place.</summary>
		public int Width { get { return 0; } }
		public int Height { get { return 0; } }
		public int MeasuredHeight { get { return 0; } }
		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get { return Left + Width; } }
		public int Bottom { get { return Top + Height; } }

		public Android.Content.Res.Resources Resources
		{
			get { return Context.Resources; }
		}

		public event EventHandler Click;

		internal bool Clickable
		{
			get { return Click != null; }
		}

		internal void PerformClick()
		{
			if (Click != null)
				Click(this, EventArgs.Empty);
		}

		public View RootView
		{
			get { return Parent == null ? this : ((View)Parent).RootView; }
		}

		/// <summary>Shown when it and all its parents are visible in an activity's window.</summary>
		internal bool IsShown
		{
			get { return Visibility == ViewStates.Visible && (Parent == null ? this is WindowRoot : ((View)Parent).IsShown); }
		}

		internal virtual IEnumerable<View> Descendants()
		{
			yield return this;
		}

		/// <summary>All views of one window share the observer of its root.</summary>
		public ViewTreeObserver ViewTreeObserver
		{
			get
			{
				View root = RootView;
				return root.observer ?? (root.observer = new ViewTreeObserver(root));
			}
		}

		internal ViewTreeObserver OwnObserver
		{
			get { return observer; }
		}

		public T FindViewById<T>(int id) where T : View
		{
			return (T)Descendants().FirstOrDefault(v => v.Id == id);
		}

		/// <summary>
		/// SetX and SetY change nothing here, unlike Android, where they set TranslationX or
		/// TranslationY to the given position minus Left or Top.
		/// </summary>
		public void SetX(float x) { }
		public void SetY(float y) { }

		public void SetBackgroundResource(int resid)
		{
			Background = Resources.GetDrawable(resid);
		}

		public void SetBackgroundDrawable(Drawable d)
		{
			Background = d;
		}

		/// <summary>
		/// Padding is dropped here, unlike Android, which keeps it for measuring and drawing.
		/// </summary>
		public void SetPadding(int left, int top, int right, int bottom) { }
		public void SetLayerType(LayerType layerType, Paint paint) { }
		public void Invalidate() { }

		public void GetDrawingRect(Rect outRect)
		{
			outRect.Left = 0;
			outRect.Top = 0;
			outRect.Right = Width;
			outRect.Bottom = Height;
		}

		public bool PostDelayed(Action action, long delayMillis)
		{
			Host.Post(action, delayMillis);
			return true;
		}

		public void SetOnTouchListener(IOnTouchListener l)
		{
			touchListener = l;
		}

		internal void Touch(MotionEventActions action)
		{
			if (touchListener != null)
				touchListener.OnTouch(this, new MotionEvent(action));
		}

		public virtual ViewPropertyAnimator Animate()
		{
			return animator ?? (animator = new ViewPropertyAnimator(this));
		}

		public void StartAnimation(Animations.Animation animation)
		{
			animation.Start();
		}

		protected virtual void OnDraw(Canvas canvas) { }
		protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
		protected virtual void OnScrollChanged(int l, int t, int oldl, int oldt) { }
	}

	public class ViewGroup : View, IViewParent
	{
		private readonly List<View> children = new List<View>();

		public ViewGroup(Context context) : base(context)
		{
		}

		public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int WrapContent = -2;

			public LayoutParams(int width, int height)
			{
				Width = width;
				Height = height;
			}

			public int Width { get; set; }
			public int Height { get; set; }
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams(int width, int height) : base(width, height)
			{
			}

			public int TopMargin { get; set; }
			public int BottomMargin { get; set; }

			/// <summary>
			/// Only the top and bottom margins are kept, unlike Android, which stores all four.
			/// </summary>
			public void SetMargins(int left, int top, int right, int bottom)
			{
				TopMargin = top;
				BottomMargin = bottom;
			}
		}

		internal virtual LayoutParams NewLayoutParams(int width, int height)
		{
			return new LayoutParams(width, height);
		}

		internal override IEnumerable<View> Descendants()
		{
			yield return this;
			foreach (View child in children.ToList())
				foreach (View view in child.Descendants())
					yield return view;
		}

		public void AddView(View child)
		{
			AddView(child, children.Count);
		}

		/// <summary>Adds the child at the index, which must not pass the end, as on the device.</summary>
		public void AddView(View child, int index)
		{
			// Throws .NET's InvalidOperationException, unlike Android, whose ViewGroup throws
			// Java's IllegalStateException for a child that already has a parent.
			if (child.Parent != null)
				throw new InvalidOperationException("The specified child already has a parent.");
			// Throws .NET's IndexOutOfRangeException, unlike Android, whose ViewGroup throws
			// Java's IndexOutOfBoundsException for an index past the end.
			if (index < 0 || index > children.Count)
				throw new IndexOutOfRangeException("index=" + index + " count=" + children.Count);
			children.Insert(index, child);
			child.Parent = this;
			if (child.LayoutParameters == null)
				child.LayoutParameters = NewLayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
			if (child.OwnObserver != null)
				ViewTreeObserver.Merge(child.OwnObserver);
			ViewTreeObserver.RequestLayout();
		}

		public void RemoveView(View view)
		{
			if (children.Remove(view))
				view.Parent = null;
		}

		internal void RemoveAllViews()
		{
			children.ToList().ForEach(RemoveView);
		}
	}

	/// <summary>The root of an activity's window, holding the content frame.</summary>
	internal class WindowRoot : FrameLayout
	{
		public WindowRoot(Context context) : base(context)
		{
		}
	}

	public class Window : Java.Lang.Object
	{
		internal Window(Activity activity)
		{
			var root = new WindowRoot(activity);
			Content = new FrameLayout(activity);
			root.AddView(Content);
			DecorView = root;
		}

		public View DecorView { get; private set; }

		internal FrameLayout Content { get; private set; }
	}

	public class Display : Java.Lang.Object
	{
		public int Width
		{
			get { return Host.DisplayMetrics().WidthPixels; }
		}

		public void GetMetrics(DisplayMetrics outMetrics)
		{
			DisplayMetrics metrics = Host.DisplayMetrics();
			outMetrics.Density = metrics.Density;
			outMetrics.DensityDpi = metrics.DensityDpi;
			outMetrics.ScaledDensity = metrics.ScaledDensity;
			outMetrics.WidthPixels = metrics.WidthPixels;
		}
	}

	public interface IWindowManager : Android.Runtime.IJavaObject
	{
		Display DefaultDisplay { get; }
	}

	internal class WindowManager : Java.Lang.Object, IWindowManager
	{
		public Display DefaultDisplay
		{
			get { return new Display(); }
		}
	}

	public class ViewTreeObserver : Java.Lang.Object
	{
		private readonly View root;
		private readonly List<IOnGlobalLayoutListener> listeners = new List<IOnGlobalLayoutListener>();
		private bool layoutPosted;

		internal ViewTreeObserver(View root)
		{
			this.root = root;
		}

		public interface IOnGlobalLayoutListener
		{
			void OnGlobalLayout();
		}

		public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener victim)
		{
			listeners.Add(victim);
			RequestLayout();
		}

		public void RemoveGlobalOnLayoutListener(IOnGlobalLayoutListener victim)
		{
			listeners.Remove(victim);
		}

		internal void Merge(ViewTreeObserver other)
		{
			listeners.AddRange(other.listeners);
			other.listeners.Clear();
		}

		/// <summary>Once a tree in a window changes, a layout pass runs and the global-layout listeners are told.</summary>
		internal void RequestLayout()
		{
			// Only adding a listener, or adding a view under a window root, starts a pass here,
			// unlike Android, where every layout pass in the window calls the listeners.
			if (layoutPosted || !(root is WindowRoot) || listeners.Count == 0)
				return;
			layoutPosted = true;
			Host.Post(() =>
			{
				layoutPosted = false;
				foreach (IOnGlobalLayoutListener listener in listeners.ToList())
					if (listeners.Contains(listener))
						listener.OnGlobalLayout();
			}, 0);
		}
	}

	/// <summary>
	/// Animates the view's properties: the changes asked for in one turn of the UI thread start
	/// together; after the start delay and the duration the values are set and the listener is told.
	/// </summary>
	public class ViewPropertyAnimator : Java.Lang.Object
	{
		private class Run
		{
			public List<Action> Changes;
			public Animator.IAnimatorListener Listener;
			public bool Cancelled;
		}

		private readonly View view;
		private readonly List<Run> running = new List<Run>();
		private List<Action> pending = new List<Action>();
		private long duration = 300;
		private long startDelay;
		private Animator.IAnimatorListener listener;

		internal ViewPropertyAnimator(View view)
		{
			this.view = view;
		}

		private ViewPropertyAnimator Change(Action change)
		{
			if (pending.Count == 0)
				Host.Post(Start, 0);
			pending.Add(change);
			return this;
		}

		private void Start()
		{
			var run = new Run { Changes = pending, Listener = listener };
			pending = new List<Action>();
			if (run.Changes.Count == 0)
				return;
			running.Add(run);
			Host.Post(() =>
			{
				if (!run.Cancelled && run.Listener != null)
					run.Listener.OnAnimationStart(null);
			}, startDelay);
			Host.Post(() =>
			{
				if (run.Cancelled)
					return;
				running.Remove(run);
				run.Changes.ForEach(change => change());
				if (run.Listener != null)
					run.Listener.OnAnimationEnd(null);
			}, startDelay + duration);
		}

		public ViewPropertyAnimator Alpha(float value) { return Change(() => view.Alpha = value); }
		public ViewPropertyAnimator ScaleX(float value) { return Change(() => view.ScaleX = value); }
		public ViewPropertyAnimator ScaleY(float value) { return Change(() => view.ScaleY = value); }
		public ViewPropertyAnimator ScaleXBy(float value) { return Change(() => view.ScaleX += value); }
		public ViewPropertyAnimator ScaleYBy(float value) { return Change(() => view.ScaleY += value); }
		public ViewPropertyAnimator TranslationX(float value) { return Change(() => view.TranslationX = value); }
		public ViewPropertyAnimator TranslationXBy(float value) { return Change(() => view.TranslationX += value); }
		public ViewPropertyAnimator TranslationYBy(float value) { return Change(() => view.TranslationY += value); }

		public ViewPropertyAnimator SetDuration(long duration)
		{
			this.duration = duration;
			return this;
		}

		public ViewPropertyAnimator SetStartDelay(long startDelay)
		{
			this.startDelay = startDelay;
			return this;
		}

		/// <summary>
		/// The interpolator is ignored, since the values jump to their ends when the time is up;
		/// Android uses it to shape the motion along the way.
		/// </summary>
		public ViewPropertyAnimator SetInterpolator(ITimeInterpolator interpolator)
		{
			return this;
		}

		public ViewPropertyAnimator SetListener(Animator.IAnimatorListener listener)
		{
			this.listener = listener;
			return this;
		}

		/// <summary>Running animations stop where they are: their listeners hear cancel, then end.</summary>
		public void Cancel()
		{
			pending.Clear();
			foreach (Run run in running.ToList())
			{
				// A cancelled run's changes never run, so the view keeps the values it had before
				// the animation, unlike Android, where it keeps the values it had reached.
				run.Cancelled = true;
				running.Remove(run);
				if (run.Listener != null)
				{
					run.Listener.OnAnimationCancel(null);
					run.Listener.OnAnimationEnd(null);
				}
			}
		}
	}

	public interface IMenu
	{
	}

	public interface IMenuItem
	{
		int ItemId { get; }
	}

	internal class MenuItem : Java.Lang.Object, IMenuItem
	{
		public int ItemId { get; set; }
		public string Title { get; set; }
	}

	internal class Menu : Java.Lang.Object, IMenu
	{
		public readonly List<MenuItem> Items = new List<MenuItem>();
	}

	public class MenuInflater : Java.Lang.Object
	{
		/// <summary>Adds the items of Resources/menu/NAME.xml.</summary>
		public void Inflate(int menuRes, IMenu menu)
		{
			foreach (XElement item in XElement.Load(Host.ResourceFile("menu", menuRes, "Menu")).Elements("item"))
				((Menu)menu).Items.Add(new MenuItem
				{
					ItemId = Host.ResourceId("Id", ((string)item.Attribute(Host.AndroidXml + "id")).Split('/')[1]),
					Title = Host.Text((string)item.Attribute(Host.AndroidXml + "title")),
				});
		}
	}

	public class LayoutInflater : Java.Lang.Object
	{
		private readonly Context context;

		internal LayoutInflater(Context context)
		{
			this.context = context;
		}

		/// <summary>
		/// Builds the views of Resources/layout/NAME.xml: a tag is a widget's class name or an app
		/// class's full name; the id, text, visibility, orientation and layout size are read.
		/// </summary>
		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			View view = Create(XElement.Load(Host.ResourceFile("layout", resource, "Layout")), root);
			if (root != null && attachToRoot)
				root.AddView(view);
			// Returns the inflated view even when it was attached to root, unlike Android, which
			// then returns root.
			return view;
		}

		private View Create(XElement element, ViewGroup parent)
		{
			string name = element.Name.LocalName;
			Type type = name.Contains('.') ? Host.App.GetType(name) : typeof(View).Assembly.GetType("Android.Widget." + name) ?? typeof(View).Assembly.GetType("Android.Views." + name);
			if (type == null)
				throw new InvalidOperationException("Binary XML: Error inflating class " + name);
			View view = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) }) != null
				? (View)Activator.CreateInstance(type, context, null)
				: (View)Activator.CreateInstance(type, context);

			Func<string, string> attribute = key => (string)element.Attribute(Host.AndroidXml + key);
			if (attribute("id") != null)
				view.Id = Host.ResourceId("Id", attribute("id").Split('/')[1]);
			if (attribute("text") != null)
				((TextView)view).Text = Host.Text(attribute("text"));
			if (attribute("visibility") != null)
				view.Visibility = (ViewStates)Enum.Parse(typeof(ViewStates), attribute("visibility"), true);
			if (attribute("orientation") != null)
				((LinearLayout)view).Orientation = (Orientation)Enum.Parse(typeof(Orientation), attribute("orientation"), true);
			int width = Size(attribute("layout_width")), height = Size(attribute("layout_height"));
			view.LayoutParameters = parent == null ? new ViewGroup.LayoutParams(width, height) : parent.NewLayoutParams(width, height);

			foreach (XElement child in element.Elements())
				((ViewGroup)view).AddView(Create(child, (ViewGroup)view));
			return view;
		}

		private static int Size(string value)
		{
			if (value == null || value == "wrap_content")
				return ViewGroup.LayoutParams.WrapContent;
			if (value == "match_parent" || value == "fill_parent")
				return ViewGroup.LayoutParams.MatchParent;
			float number = float.Parse(value.TrimEnd('d', 'p', 'x', 's'), CultureInfo.InvariantCulture);
			return (int)(value.EndsWith("px") ? number : number * Host.DisplayMetrics().Density);
		}
	}

	public interface ISurfaceHolder
	{
		void AddCallback(ISurfaceHolderCallback callback);
		Canvas LockCanvas();
		void UnlockCanvasAndPost(Canvas canvas);
	}

	public interface ISurfaceHolderCallback
	{
		void SurfaceChanged(ISurfaceHolder holder, Format format, int width, int height);
		void SurfaceCreated(ISurfaceHolder holder);
		void SurfaceDestroyed(ISurfaceHolder holder);
	}

	/// <summary>A surface that is never created on this device, so its callbacks never run.</summary>
	public class SurfaceView : View
	{
		private class SurfaceHolder : ISurfaceHolder
		{
			public void AddCallback(ISurfaceHolderCallback callback) { }
			public Canvas LockCanvas() { return null; }
			public void UnlockCanvasAndPost(Canvas canvas) { }
		}

		public SurfaceView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Holder = new SurfaceHolder();
		}

		public ISurfaceHolder Holder { get; private set; }
	}
}
