/*
 * Shows one game's results as horizontally swiped pages, one page for each level that has a
 * recorded score summary for the current player. OnCreate reads the game from the "game" intent
 * extra and loads that game's summary. It also builds a GameState from the game's scoring XML
 * asset. For each level up to GameState.MaxLevel that has a summary, it adds a screen-wide page
 * with a level label, stacked circle images, a high score and time panel, and an
 * IncorrectCircleView driven by the score ratio. Page indicators are added after the pages, and
 * the scroll callbacks keep _currentPage, the lit indicator and the snapped scroll offset in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Views.Animations;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Text;
using HearCoachLogic;
using System.Globalization;
using System.Xml.Linq;

namespace HearCoachUI_MonoDroid
{
	[Activity(Label = "TrackProgressDetailsActivity", Theme = "@android:style/Theme.Holo.Light", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class TrackProgressDetailsActivity : HearCoachActivity, ViewTreeObserver.IOnGlobalLayoutListener, View.IOnTouchListener, LevelScrollView.IOnScrollStoppedListener
    {
        /// <summary>
        /// Paged horizontal scroller; this activity listens to its scroll changes, touches and
        /// scroll stops so it can snap to whole pages.
        /// </summary>
        private LevelScrollView _levelScrollView;
        private LinearLayout _detailLayout;
        /// <summary>
        /// Number of pages built in OnCreate, which is also the number of page indicators; it is
        /// counted while the pages are created, so AddPageIndicators must run after that loop.
        /// </summary>
        private int _levelsPlayed;
        /// <summary>
        /// Display width in pixels, used both as each page's width and as the scroll distance of
        /// one page.
        /// </summary>
        private int _width;
        private PageIndicator[] _indicators;
        /// <summary>
        /// Zero-based index of the page now shown, moved by LevelScrollChanged and used as the snap
        /// target.
        /// </summary>
        private int _currentPage;
        private int _previousPage;
        /// <summary>
        /// Score-ratio circle views of all pages, kept so that tapping the game icon can redraw
        /// them.
        /// </summary>
        List<IncorrectCircleView> _icViews;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Android.Views.Display display = WindowManager.DefaultDisplay;
            // Each level page is made exactly this wide, so page n starts at scroll offset n *
            // _width.
            _width = display.Width;

            SetContentView(Resource.Layout.TrackProgressDetails);
            SetTitle(Resource.String.track_progress_details);

            _levelScrollView = FindViewById<LevelScrollView>(Resource.Id.historyScrollView);
            _detailLayout = FindViewById<LinearLayout>(Resource.Id.linearLayoutInScroll);

            // The game arrives as an int extra; a missing extra gives 0, which is cast to Game
            // like any other value.
            Game = (Game)Intent.GetIntExtra("game", 0);

            _icViews = new List<IncorrectCircleView>();

            GameSummary = ScoresManager.GetScoreSummary(CurrentPlayer, Game);
            var gameNameTextView = FindViewById<TextView>(Resource.Id.text_game_name);

            ImageView gameImage = FindViewById<ImageView>(Resource.Id.gameicon);
            // Tapping the game icon forces every circle view to redraw.
            gameImage.Click += delegate {
                foreach (var icv in _icViews)
                {
                    icv.Invalidate();
                }
            };
            // Each case sets the title, builds the GameState from that game's scoring XML asset
            // and picks the icon; WordRacer also parses a level progress asset.
            switch (Game)
            {
                case Game.WordTarget:
                    gameNameTextView.Text = GetString(Resource.String.concentration_game_name);
                    GameState = new WordTargetGameState(XDocument.Parse(Assets.GetStringFromAsset("WordTargetGameScoring.xml")));
                    FindViewById<ImageView>(Resource.Id.gameicon).SetImageResource(Resource.Drawable.WordTarget);
                    break;
                case Game.Repeater:
                    gameNameTextView.Text = GetString(Resource.String.repeated_words_game_name);
                    GameState = new RepeaterGameState(XDocument.Parse(Assets.GetStringFromAsset("RepeaterGameScoring.xml")));
                    FindViewById<ImageView>(Resource.Id.gameicon).SetImageResource(Resource.Drawable.SpeechPerceptionTraining);
                    break;
                case Game.WordRacer:
                    gameNameTextView.Text = GetString(Resource.String.word_racer_game_name);
                    var wordracerConfig = XDocument.Parse(Assets.GetStringFromAsset("WordRacerConfig.xml"));
                    var progressXDoc = XDocument.Parse(Assets.GetStringFromAsset("wordracerlevelprogressinfo.xml"));
                    GameState = new WordRacerGameState(wordracerConfig, progressXDoc);
                    FindViewById<ImageView>(Resource.Id.gameicon).SetImageResource(Resource.Drawable.WordRacer);
                    break;
            }

            ScaleFont(gameNameTextView);

            LinearLayout indicatorLayout = FindViewById<LinearLayout>(Resource.Id.indicatorLayout);

            int maxScore = 0;
            for (int i = 1; i <= GameState.MaxLevel; i++)
            {
                maxScore = System.Math.Max(maxScore, GameState.MaxScoreForLevel(i));
            }
            // Levels run from 1 to MaxLevel, and only those with an entry in ScoreSummaryForLevel
            // get a page, so pages follow the played levels and not level numbers; with levels 1,
            // 2 and 4 played, level 4 is page 2.
            for (int l = 1; l <= GameState.MaxLevel; l++)
            {
                if (GameSummary.ScoreSummaryForLevel.ContainsKey(l))
                {
                    _levelsPlayed++;
                    int max = GameState.MaxScoreForLevel(l);
                    int score = GameSummary.ScoreSummaryForLevel[l].HighScore;
                    // Fraction of the level's maximum reached by the best score, e.g. 30 of 40
                    // gives 0.75; the division is done in float, so a max of 0 yields Infinity or
                    // NaN instead of throwing.
                    float oppositeRatio = (float)score / (float)max;
                    LinearLayout layout = new LinearLayout(this);
                    // Width equals the screen width, so each page fills exactly one snap step of
                    // the scroller.
                    layout.LayoutParameters = new LinearLayout.LayoutParams(_width, LinearLayout.LayoutParams.MatchParent);
                    layout.Orientation = Orientation.Vertical;
                    layout.SetGravity(GravityFlags.Center);
                    ImageView mainCircleImage = new ImageView(this);
                    mainCircleImage.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                    mainCircleImage.SetImageResource(Resource.Drawable.MainCircle);
                    mainCircleImage.SetScaleType(ImageView.ScaleType.FitCenter);
                    mainCircleImage.SetAdjustViewBounds(true);

                    ImageView endifRoutedCircleImage = new ImageView(this);
                    endifRoutedCircleImage.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                    endifRoutedCircleImage.SetImageResource(Resource.Drawable.EndifRoutedCircle);
                    endifRoutedCircleImage.SetScaleType(ImageView.ScaleType.FitCenter);
                    endifRoutedCircleImage.SetAdjustViewBounds(true);

                    FrameLayout frameLayout = new FrameLayout(this);
                    LinearLayout.LayoutParams frameLayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                    frameLayout.LayoutParameters = frameLayoutParams;
                    TextView levelText = new TextView(this);
                    levelText.Text = GetString(Resource.String.level) + " " + l.ToString();
                    levelText.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                    levelText.SetPadding(20, 0, 0, 0);

                    levelText.TextAlignment = TextAlignment.ViewStart;
                    ScaleFont(levelText);
                    IncorrectCircleView incircle = new IncorrectCircleView(this, oppositeRatio, new RectF());
                    incircle.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                    incircle.SetScaleType(ImageView.ScaleType.FitCenter);
                    incircle.SetAdjustViewBounds(true);
                    // FrameLayout stacks children in the order added, so the outer circle is at
                    // the bottom, then come the main circle and the score panel, and the
                    // IncorrectCircleView added last is drawn on top.
                    frameLayout.AddView(endifRoutedCircleImage);
                    frameLayout.AddView(mainCircleImage);
                    frameLayout.AddView(AddScoreView(l));
                    layout.AddView(levelText);
                    layout.AddView(frameLayout);
                    _detailLayout.AddView(layout);

                    _icViews.Add(incircle);
                    frameLayout.AddView(incircle);
                }
            }

            AddPageIndicators(indicatorLayout);

            _levelScrollView.ScrollChanged += LevelScrollChanged;
            _levelScrollView.SetOnTouchListener(this);
            _levelScrollView.SetOnScrollStoppedListener(this);

        }

        #region IOnTouchListener implementation

        /// <summary>
        /// On finger lift the scroll view's scroller task is started; returning false lets the
        /// scroll view still handle every touch itself.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            if (e.Action == MotionEventActions.Up)
            {
                _levelScrollView.StartScrollerTask();
            }

            return false;
        }

        #endregion

        #region IOnGlobalLayoutListener implementation

        /// <summary>
        /// Removes itself on the first callback, so the detail layout is invalidated once per
        /// registration in OnResume, after the views have been laid out.
        /// </summary>
        public void OnGlobalLayout()
        {
            Window.DecorView.RootView.ViewTreeObserver.RemoveGlobalOnLayoutListener(this);
            _detailLayout.Invalidate();
        }

        #endregion
        protected override void OnResume()
        {
            base.OnResume();
            // Registered on each resume; OnGlobalLayout unregisters it after its single pass.
            ViewTreeObserver vto = Window.DecorView.RootView.ViewTreeObserver;
            vto.AddOnGlobalLayoutListener(this);
        }

        #region Scroll listeners


        /// <summary>
        /// Changes page once the scroll passes half a page beyond the current page's start, then
        /// snaps to the new page. With _width 720 on page 0, scrolling right past x 360 moves to
        /// page 1 and snaps to 720; from page 1, scrolling left below 720 - 360 = 360 returns to
        /// page 0.
        /// </summary>
        void LevelScrollChanged(int l, int t, int oldl, int oldt)
        {

            if (l > oldl) //moved right
            {
                if (l > (_width * _currentPage + (_width / 2)) && _currentPage < _levelsPlayed)
                {
                    _previousPage = _currentPage;
                    _currentPage++;
                    _indicators[_previousPage].SetIndicationState(false);
                    _indicators[_currentPage].SetIndicationState(true);
                    _levelScrollView.Snap(_currentPage * _width);
                }
            }
            else //moved left
            {
                // An unchanged offset also lands in this branch, since any l not greater than oldl
                // comes here; the page only drops once l falls more than half a page below the
                // current page's start.
                if (l < (_width * _currentPage - (_width / 2)) && _currentPage > 0)
                {
                    _previousPage = _currentPage;
                    _currentPage--;
                    _indicators[_previousPage].SetIndicationState(false);
                    _indicators[_currentPage].SetIndicationState(true);
                    _levelScrollView.Snap(_currentPage * _width);
                }
            }
        }

        /// <summary>
        /// When scrolling stops between pages, the view is pulled back to the start of the current
        /// page.
        /// </summary>
        public void onScrollStopped()
        {
            _levelScrollView.Snap(_currentPage * _width);
        }

        #endregion

        /// <summary>
        /// Creates one PageIndicator per played page inside indicatorLayout and lights page 0.
        /// </summary>
        private void AddPageIndicators(LinearLayout indicatorLayout)
        {
            int indicatorWidth = FindViewById<LinearLayout>(Resource.Id.linearlayout).LayoutParameters.Width;
            _indicators = new PageIndicator[_levelsPlayed];
            _currentPage = 0;
            for (int m = 0; m < _levelsPlayed; m++)
            {
                DisplayMetrics displayMetrics = new DisplayMetrics();
                WindowManager.DefaultDisplay.GetMetrics(displayMetrics);
                int screenWidth = displayMetrics.WidthPixels;
                // Indicator size divides the screen width by the page count and adds 2, capped at
                // 40 px: 720 px over 5 pages gives 146, capped to 40, with radius (40 - 3) / 2 =
                // 18 after integer division; over 40 pages it gives 20 with radius 8.
                int circleSize = (screenWidth / _levelsPlayed) + 2;
                if (circleSize > 40)
                {
                    circleSize = 40;
                }
                PageIndicator indicator = new PageIndicator(this, (circleSize - 3) / 2);
                indicator.LayoutParameters = new LinearLayout.LayoutParams(circleSize, circleSize);
                _indicators[m] = indicator;
                indicatorLayout.AddView(indicator);
            }
            // With no played levels the array is empty, so the index throws and the empty catch
            // leaves no indicator lit.
            try
            {
                _indicators[_currentPage].SetIndicationState(true);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the centered vertical panel laid over a page's circles: a label and bold value
        /// for the level's high score, then a label and bold value for its total time. The level
        /// must have an entry in ScoreSummaryForLevel or the lookups throw KeyNotFoundException;
        /// OnCreate only calls this for such levels.
        /// </summary>
        private LinearLayout AddScoreView(int level)
        {
            int highScore = GameSummary.ScoreSummaryForLevel[level].HighScore;
            LinearLayout layout = new LinearLayout(this);
            layout.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
            layout.SetGravity(GravityFlags.Center);
            layout.Orientation = Orientation.Vertical;
            TextView highScoreTextView = new TextView(this);
            highScoreTextView.Text = GetString(Resource.String.high) + " ";
            highScoreTextView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            highScoreTextView.Gravity = GravityFlags.Center;

            layout.AddView(highScoreTextView);


            TextView highScoreValueTextView = new TextView(this);
            highScoreValueTextView.Text = highScore.ToString();
            highScoreValueTextView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            highScoreValueTextView.Gravity = GravityFlags.Center;
            highScoreValueTextView.SetTypeface(null, TypefaceStyle.Bold);
            layout.AddView(highScoreValueTextView);
            ScaleFont(highScoreValueTextView);

            TextView timeCompletedTextView = new TextView(this);
            // The leading newline puts a blank gap between the score group and the time group.
            timeCompletedTextView.Text = System.Environment.NewLine + GetString(Resource.String.time) + " ";
            timeCompletedTextView.SetTextAppearance(this, Android.Resource.Attribute.TextAppearanceMedium);
            timeCompletedTextView.TextAlignment = TextAlignment.Center;
            timeCompletedTextView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            layout.AddView(timeCompletedTextView);

            TextView timeCompletedValueTextView = new TextView(this);
            // TotalTime is read as seconds and printed in the short general TimeSpan form, so 125
            // seconds shows as 0:02:05.
            TimeSpan timeTaken = TimeSpan.FromSeconds((double)GameSummary.ScoreSummaryForLevel[level].TotalTime);
            timeCompletedValueTextView.Text = timeTaken.ToString(@"g", CultureInfo.CurrentCulture);
            timeCompletedValueTextView.TextAlignment = TextAlignment.Center;
            timeCompletedValueTextView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

            timeCompletedValueTextView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            timeCompletedValueTextView.SetTypeface(null, TypefaceStyle.Bold);

            layout.AddView(timeCompletedValueTextView);
            ScaleFont(timeCompletedValueTextView);

            return layout;
        }

        public override void OnLowMemory()
        {
            base.OnLowMemory();
            // After the base handling, a full garbage collection is forced to free managed memory.
            System.GC.Collect();
        }

        /// <summary>
        /// These three are set in OnCreate from the intent extra and the score manager, and read by
        /// the page builders afterwards.
        /// </summary>
        private Game Game { get; set; }
        private IGameScoreSummary GameSummary { get; set; }
        private GameState GameState { get; set; }
    }

}
