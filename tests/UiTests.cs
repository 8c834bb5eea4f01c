/*
 * End-to-end tests that run the Android app inside Host, tap through its screens and read back a
 * text dump of the current screen. Phone wraps Host with polling helpers: WaitFor retries every 50
 * ms until a text appears and then checks that Host reports no errors. WaitHeard reads the "FMOD:
 * plays" lines written to TestSetup.Log to learn which clips were played, so a test can answer as
 * a listener would. All tests share the HOME and database that TestSetup creates for the run, so
 * scores from one test can show in another, which is why some checks use lower bounds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using HearCoachLogic;
using Messaging;
using Xunit;

namespace HearCoach.Tests
{
	/// <summary>A user at the phone: taps through the host and reads its screen; hears what the audio stand-in logs.</summary>
	static class Phone
	{
		public static void Start()
		{
			// Starts the app from its assembly and waits for the player home screen.
			Host.Start(typeof(HearCoachUI_MonoDroid.HearCoachApplication).Assembly);
			WaitFor("PlayerHomeActivity");
		}

		public static string Tap(string target)
		{
			// Returns the screen right after the tap, without waiting for it to change.
			Host.Tap(target);
			return Host.Screen();
		}

		public static string WaitFor(string text, double seconds = 5)
		{
			var watch = Stopwatch.StartNew();
			string screen;
			// Polls until the dump contains the text; when time runs out the assertion fails and
			// shows the last dump.
			while (!(screen = Host.Screen()).Contains(text))
			{
				Assert.True(watch.Elapsed.TotalSeconds < seconds, "The screen never showed " + text + ":\n" + screen);
				Thread.Sleep(50);
			}
			// Errors are checked only once the text is found, so a screen that never appears fails
			// on the timeout instead.
			Assert.Empty(Host.Errors);
			return screen;
		}

		/// <summary>Waits until the button with the text can be tapped.</summary>
		public static string WaitForEnabled(string text, double seconds = 5)
		{
			// An enabled button's quoted text is followed directly by a line break, while a
			// disabled or faded one carries flags such as [disabled, alpha 0], so only the enabled
			// form matches.
			return WaitFor("Button  \"" + text + "\"" + Environment.NewLine, seconds);
		}

		public static void ForgetHeard()
		{
			// Takes the lock the synchronized writer uses, so no write lands while the buffer is
			// cleared.
			lock (TestSetup.SyncLog)
				TestSetup.Log.GetStringBuilder().Clear();
		}

		/// <summary>The clips of the next sound played since ForgetHeard whose name starts so, without their extensions.</summary>
		public static string[] WaitHeard(string prefix, double seconds = 5)
		{
			var watch = Stopwatch.StartNew();
			while (true)
			{
				string log;
				lock (TestSetup.SyncLog)
					log = TestSetup.Log.ToString();
				// The prefix enters the pattern unescaped, and an empty prefix matches any played
				// sound. For "FMOD: plays adultmale_one.wav adultmale_two.wav" with prefix
				// "adultmale_" the result is ["adultmale_one", "adultmale_two"]. Only the first
				// matching line counts, which is why callers clear the log first.
				Match heard = Regex.Match(log, "FMOD: plays (" + prefix + "[^\n]*)");
				if (heard.Success)
					return heard.Groups[1].Value.Trim().Split(' ').Select(Path.GetFileNameWithoutExtension).ToArray();
				Assert.True(watch.Elapsed.TotalSeconds < seconds, "Nothing was heard: " + log);
				Thread.Sleep(50);
			}
		}

		public static string Text(string screen, string id)
		{
			// Matches the id, the widget type and the quoted text, so tvPoints  TextView  "30/35"
			// gives "30/35"; with no match the result is an empty string.
			return Regex.Match(screen, "  " + id + "  \\w+  \"([^\"]*)\"").Groups[1].Value;
		}

		/// <summary>Opens a game's start screen, picks the level and starts it, listening from then on.</summary>
		public static void Play(string gameButton, string levelButton)
		{
			Start();
			Tap(gameButton);
			WaitFor("gameStartButton");
			Tap(levelButton);
			Tap("gameStartButton");
			// The log is cleared before OK starts the game, so the first word played is the first
			// one WaitHeard finds.
			ForgetHeard();
			Tap("OK");
			WaitFor("btnPlay");
		}

		public static IPlayer Player
		{
			get { return ScoreDatabase.GetCachedPlayer(); }
		}
	}

	public class UiTests
	{
		[Fact]
		public void StartOpensPlayerHomeWithACachedPlayerAndCopiesTheSounds()
		{
			Phone.Start();
			Player first = ScoreDatabase.GetCachedPlayer();
			Assert.Equal(1, first.ZenrovioID);
			string wavs = Path.Combine(TestSetup.Home, "Documents", "hearcoach");
			// The sound files are copied into Documents/hearcoach under the test HOME while the
			// app runs, so the check waits up to 5 s.
			Assert.True(SpinWait.SpinUntil(() => File.Exists(Path.Combine(wavs, "rainbow.wav")), 5000));

			Phone.Start();
			// A second start keeps the same cached player rather than creating another.
			Assert.Equal(first.Id, ScoreDatabase.GetCachedPlayer().Id);
			string screen = Host.Screen();
			foreach (string label in new[] { "\"Word Target\"", "\"Word Racer\"", "\"Repeater\"", "\"Track Progress\"" })
				Assert.Contains(label, screen);
		}

		[Fact]
		public void AppInfoOpensFromTheMenu()
		{
			Phone.Start();
			Host.Menu("optionsMenuInfo");
			string screen = Phone.WaitFor("AppInfoActivity  title: App Info");
			// The screen shows the app name followed by Constants.BuildNum.
			Assert.Contains("\"HearCoach " + Constants.BuildNum + "\"", screen);
		}

		[Fact]
		public void WordTargetGameEndsWithItsScoreWhichTrackProgressShows()
		{
			Phone.Play("wordTargetButton", "ButtonOne");
			for (int round = 1; round <= 3; round++)
			{
				Phone.WaitFor("tvProgress  TextView  \"" + round + " / 3\"");
				// The clip name without its prefix is the word to tap.
				string word = Phone.WaitHeard("adultmale_").Single().Substring("adultmale_".Length);
				Phone.WaitForEnabled(word);
				// The log is cleared before the tap so the next round's WaitHeard sees the new
				// word, not this one.
				Phone.ForgetHeard();
				Phone.Tap(word);
			}
			string end = Phone.WaitFor("tvPoints", 10);
			Assert.Contains("\"Level completed: 1\"", end);
			Assert.Matches("tvPoints  TextView  \"3[05]/35\"", end); // the time bonus only for a best game
			Assert.Contains("tvNumberCorrect  TextView  \"3/3\"", end);
			int points = int.Parse(Phone.Text(end, "tvPoints").Split('/')[0]);
			// The New Level dialog appears only when the game unlocks a level, so it is dismissed
			// only then.
			if (end.Contains("dialog: \"New Level\""))
				Phone.Tap("OK");

			Phone.Tap("btnTrackProgress");
			string progress = Phone.WaitFor("TrackProgressMasterActivity");
			// The run shares one database, so the high score may come from an earlier game and is
			// only bounded below.
			Assert.True(int.Parse(Phone.Text(progress, "word_target_highscore")) >= points);

			Host.Back(); // the end screen again, as it was, and no second popup
			string again = Phone.WaitFor("tvPoints");
			Assert.Contains("\"Level completed: 1\"", again);
			Assert.Contains("tvPoints  TextView  \"" + points + "/35\"", again);
			Assert.DoesNotContain("dialog:", again);
		}

		[Fact]
		public void WrongAnswersCountAttemptsAndTheFinalAttemptShowsTheWord()
		{
			Phone.Play("wordTargetButton", "ButtonOne");
			string word = Phone.WaitHeard("adultmale_").Single().Substring("adultmale_".Length);
			string screen = Phone.WaitForEnabled(word);
			// Picks the first of the three word buttons that is not the heard word.
			string wrong = new[] { "word_one", "word_two", "word_three" }.Select(id => Phone.Text(screen, id)).First(w => w != word);

			screen = Phone.Tap(wrong);
			Assert.Contains("attempt  TextView  \"2/3\"", screen);
			Assert.Contains("tvAttemptResult  TextView  \"X\"", screen);
			Phone.WaitForEnabled(wrong);
			Assert.Contains("attempt  TextView  \"3/3\"", Phone.Tap(wrong));
			Phone.WaitFor("Button  \"" + word + "\"  [alpha 0.5]", 3); // the final attempt's hint
			Phone.WaitForEnabled(wrong);
			Phone.Tap(wrong);
			Phone.WaitFor("tvProgress  TextView  \"2 / 3\"");
			// No points were scored for a round lost to three wrong attempts.
			Assert.Contains("tvScore  TextView  \"0\"", Host.Screen());
		}

		[Fact]
		public void RoundTimerRunningOutGoesOnToTheNextRound()
		{
			Phone.Play("wordTargetButton", "ButtonOne");
			// Nothing is tapped, so the round timer runs out; 15 s also covers the word playing
			// first.
			Phone.WaitFor("\"Time's up!\"", 15);
			Phone.WaitFor("tvProgress  TextView  \"2 / 3\"");
		}

		[Fact]
		public void PauseStopsTheRoundAndResumeGoesOn()
		{
			Phone.Play("wordTargetButton", "ButtonOne");
			string word = Phone.WaitHeard("adultmale_").Single().Substring("adultmale_".Length);
			Phone.WaitFor("progress 9"); // the round timer runs once the word has played

			string paused = Phone.Tap("btnPlay");
			Assert.Contains("tvPaused  TextView  \"Paused\"", paused);
			// Pausing hides the word buttons and disables quit.
			Assert.Contains("Button  \"" + word + "\"  [disabled, alpha 0]", paused);
			Assert.Contains("btnQuit  ImageButton  [disabled, alpha 0.5]", paused);
			string timer = Regex.Match(paused, "progress \\d+/1000").Value;
			Thread.Sleep(700);
			// The timer value read at pause is still shown 700 ms later, so the timer stands still
			// while paused.
			Assert.Contains(timer, Host.Screen());

			string resumed = Phone.Tap("btnPlay");
			Assert.DoesNotContain("Paused", resumed);
			Phone.WaitForEnabled(word);
			Phone.Tap(word);
			Phone.WaitFor("tvProgress  TextView  \"2 / 3\"");
		}

		[Fact]
		public void QuitAsksFirstThenGoesBackToTheStartScreen()
		{
			Phone.Play("wordTargetButton", "ButtonOne");
			string asked = Phone.Tap("btnQuit");
			Assert.Contains("dialog: \"Quit\"  \"Are you sure you want to quit this game?\"  buttons: [Yes] [No]", asked);
			// Answering No keeps the game screen.
			Assert.Contains("btnPlay", Phone.Tap("No"));
			Phone.Tap("btnPlay");
			Phone.Tap("btnQuit");
			Phone.Tap("Yes");
			// Yes leaves the game for its start screen.
			Phone.WaitFor("gameStartButton");
		}

		[Fact]
		public void StartScreenLocksLevelsAndChecksTheVolume()
		{
			Phone.Start();
			string start = Phone.Tap("wordTargetButton");
			start = Phone.WaitFor("gameStartButton");
			Assert.Contains("ButtonOne  ImageButton  [", start);
			Assert.Contains("ButtonTen  ImageButton" + Environment.NewLine, start); // locked: not checked

			Assert.Contains("dialog: \"Level Locked\"  \"To unlock level 10, score 180 points in one game, for example at level 9.\"", Phone.Tap("ButtonTen"));
			Phone.Tap("OK");

			Phone.ForgetHeard();
			Assert.Contains("gameStartSetVolumeButton  Button  \"Stop Sound\"", Phone.Tap("gameStartSetVolumeButton"));
			// The empty prefix accepts any sound, and the volume check plays the single clip
			// rainbow.
			Assert.Equal("rainbow", Phone.WaitHeard("").Single());
			Assert.Contains("gameStartSetVolumeButton  Button  \"Set Volume\"", Phone.Tap("gameStartSetVolumeButton"));

			Host.Seek("gameStartVolumeSeekBar", 4);
			// The seek bar is read after a short pause rather than through WaitFor.
			Thread.Sleep(300);
			Assert.Contains("gameStartVolumeSeekBar  SeekBar  [progress 4/15]", Host.Screen());
		}

		/// <summary>The two tiles of the sentence's last word, from the game's data.</summary>
		static string[] Tiles(string sentence)
		{
			// Reads the data file from the test output's Assets folder and searches both the L and
			// H lists; Single fails unless exactly one challenge has that sentence.
			JsonNode data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets", "wordracerChallengeData.json")))["Data"];
			JsonNode challenge = data["L"].AsArray().Concat(data["H"].AsArray()).Single(c => (string)c["sentence"] == sentence);
			return new[] { (string)challenge["tile1"], (string)challenge["tile2"] };
		}

		[Fact]
		public void WordRacerGameRacesToTheFinish()
		{
			Phone.Play("wordRacerButton", "ButtonOne");
			Assert.Contains("Banner", Phone.Tap("btnPlay")); // paused while the game's banner flies in: it waits
			// A second tap resumes the game.
			Phone.Tap("btnPlay");
			for (int round = 1; round <= 3; round++)
			{
				string screen = Phone.WaitFor("tvProgress  TextView  \"" + round + " / 3\"");
				string[] tiles = Tiles(Phone.Text(screen, "wordracer_sentence_textview"));
				screen = Phone.WaitForEnabled(tiles[1]);
				if (round == 1)
				{
					// Takes two tiles from the board that are not part of the answer.
					string[] wrong = Regex.Matches(screen, "WordButton\\w+  Button  \"(\\w+)\"").Select(m => m.Groups[1].Value).Where(t => !tiles.Contains(t)).Take(2).ToArray();
					Assert.Contains("answer_box  Button  \"" + wrong[0] + "\"", Phone.Tap(wrong[0]));
					Phone.Tap("answer_box"); // the box's reset
					Phone.WaitForEnabled(wrong[0]);
					// Two wrong tiles fill the box and count as a wrong attempt.
					Phone.Tap(wrong[0]);
					Phone.Tap(wrong[1]);
					Phone.WaitFor("TextView  \"X\"", 3); // the banner of a first wrong attempt
					Phone.WaitForEnabled(tiles[1]);

					Assert.Contains("tvPaused  TextView  \"Paused\"", Phone.Tap("btnPlay"));
					// Pausing and resuming mid-round must leave the tiles playable again.
					Assert.DoesNotContain("Paused", Phone.Tap("btnPlay"));
					Phone.WaitForEnabled(tiles[1]);
				}
				Phone.Tap(tiles[0]);
				// Tapping the two tiles in order builds the word in the answer box, so "ba" then
				// "ll" shows "ball".
				Assert.Contains("answer_box  Button  \"" + tiles[0] + tiles[1] + "\"", Phone.Tap(tiles[1]));
				Phone.WaitFor("board_result_text  TextView  \"Correct! +");
			}
			string end = Phone.WaitFor("tvPoints", 10);
			Assert.Contains("tvGameName  TextView  \"WordRacer\"", end);
			// Round 1 began with a wrong attempt, so only the other two rounds count as correct.
			Assert.Matches("tvNumberCorrect  TextView  \"2/3\"", end);
		}

		[Fact]
		public void TrackProgressDetailsPageThroughThePlayedLevels()
		{
			Phone.Start();
			var scores = new ScoresManager();
			// Games at levels 1 and 2 give the details page two levels to page through.
			scores.AddScore(Phone.Player, Game.WordRacer, 1, 20, 20, 50);
			scores.AddScore(Phone.Player, Game.WordRacer, 2, 45, 45, 70);
			Phone.Tap("trackProgressButton");
			Phone.WaitFor("TrackProgressMasterActivity");
			var selected = new List<Message>();
			MessageCenter<Message>.MessageHandler handler = (message, sender, args) => selected.Add(message);
			// The subscription covers only the tap on the Word Racer row, so exactly one detail
			// message is expected from it.
			MessageCenter<Message>.Instance.SubscribeToMessage(Message.TRACK_PROGRESS_WORDRACER_DETAIL_SELECTED, handler);
			string details = Phone.Tap("layoutWordRacer");
			MessageCenter<Message>.Instance.UnsubscribeFromMessage(Message.TRACK_PROGRESS_WORDRACER_DETAIL_SELECTED, handler);
			Assert.Single(selected);
			details = Phone.WaitFor("TrackProgressDetailsActivity");
			Assert.Contains("text_game_name  TextView  \"Word Racer\"", details);
			Assert.Contains("\"Level 2\"", details);
			Assert.Contains("IncorrectCircleView", details);
			Assert.True(Regex.Matches(details, "PageIndicator").Count >= 2);

			Host.Seek("historyScrollView", 400);
			Assert.Contains("historyScrollView  LevelScrollView  [scrolled to 720]", Phone.WaitFor("scrolled to 720"));
			Host.Seek("historyScrollView", 300);
			Phone.WaitFor("scrolled to 0]");
		}

		[Fact]
		public void RepeaterNumberGameEndsAndTrackProgressShowsIt()
		{
			Phone.Play("repeaterButton", "ButtonOne");
			for (int round = 1; round <= 3; round++)
			{
				Phone.WaitFor("tvProgress  TextView  \"" + round + " / 3\"");
				// Level 1 asks three numbers, each heard as a clip named after it.
				string[] numbers = Phone.WaitHeard("adultmale_").Select(n => n.Substring("adultmale_".Length)).ToArray();
				Assert.Equal(3, numbers.Length);
				// The number buttons are ready once 9 can be tapped.
				Phone.WaitForEnabled("9");
				Phone.ForgetHeard();
				// The numbers are tapped in the order they were heard.
				foreach (string number in numbers)
					Phone.Tap(number);
			}
			string end = Phone.WaitFor("tvPoints", 10);
			Assert.Contains("tvPoints  TextView  \"", end);
			Assert.Matches("tvPoints  TextView  \"(45|50)/50\"", end);
			// Any dialog here is dismissed before going to Track Progress.
			if (end.Contains("dialog:"))
				Phone.Tap("OK");
			Phone.Tap("btnTrackProgress");
			// The Repeater high score is at least 45, the lower of the two totals this game can
			// end with.
			Assert.True(int.Parse(Phone.Text(Phone.WaitFor("TrackProgressMasterActivity"), "cment_highscore")) >= 45);
		}

		[Fact]
		public void RepeaterWordLevelAsksItsWordsAmongOthers()
		{
			Phone.Start();
			// A recorded level-2 game lets the test pick level 3.
			new ScoresManager().AddScore(Phone.Player, Game.Repeater, 2, 60, 60, 40);
			Phone.Play("repeaterButton", "ButtonThree");
			string[] words = Phone.WaitHeard("adultmale_").Select(w => w.Substring("adultmale_".Length)).ToArray();
			Assert.Equal(3, words.Length);
			string screen = Phone.WaitFor("wordButton9  Button  \"");
			string[] board = Enumerable.Range(1, 9).Select(i => Phone.Text(screen, "wordButton" + i)).ToArray();
			Assert.All(words, w => Assert.Contains(w, board));
			// The absence of "1" shows this level asks words, not numbers.
			Assert.DoesNotContain("1", board);

			string wrong = board.First(w => w != words[0]);
			Phone.WaitForEnabled(wrong);
			Phone.ForgetHeard();
			Assert.Contains("tvAttemptResult  TextView  \"X\"", Phone.Tap(wrong));
			// After a wrong tap, the same three words are played again in the same order.
			Assert.Equal(words, Phone.WaitHeard("adultmale_").Select(w => w.Substring("adultmale_".Length)));
		}
	}
}
