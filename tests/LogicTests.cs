/*
 * Unit tests for the game logic, built on an in-memory scoring document. They cover how right
 * answers, wrong attempts and timeouts move score, noise level and round, and how levels unlock
 * and the time bonus is granted. Other tests check how the three game boards pick answers and
 * decoys from JSON data, how ScoresManager aggregates per player and game, how a player is created
 * and cached, and how MessageCenter routes messages. Each test calls Scoring() anew, which matters
 * because TileCount edits the document it is given.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using HearCoachLogic;
using Messaging;
using Xunit;

namespace HearCoach.Tests
{
	public class LogicTests
	{
		/// <summary>Three levels of three rounds and three attempts (10, 5, 2 points at level 1); levels 2 and 3 unlock at 20 and 40 points.</summary>
		static XDocument Scoring()
		{
			// Each maxPoints equals three first-attempt scores plus the time bonus: 3×10+7 = 37 at
			// level 1 and 3×20+9 = 69 at levels 2 and 3.
			return XDocument.Parse(@"<scoring>
<level><pointDistribution><attemptPoint>10</attemptPoint><attemptPoint>5</attemptPoint><attemptPoint>2</attemptPoint>
<numRounds>3</numRounds><timeBonusPoints>7</timeBonusPoints><maxPoints>37</maxPoints><timeForRound>10</timeForRound><pointsToUnlockThisLevel>0</pointsToUnlockThisLevel></pointDistribution>
<noiseSetting><startingdBLevel>-8</startingdBLevel><dBStepSize>2</dBStepSize></noiseSetting></level>
<level><pointDistribution><attemptPoint>20</attemptPoint><attemptPoint>10</attemptPoint><attemptPoint>4</attemptPoint>
<numRounds>3</numRounds><timeBonusPoints>9</timeBonusPoints><maxPoints>69</maxPoints><timeForRound>8</timeForRound><pointsToUnlockThisLevel>20</pointsToUnlockThisLevel></pointDistribution>
<noiseSetting><startingdBLevel>-4</startingdBLevel><dBStepSize>3</dBStepSize></noiseSetting></level>
<level><pointDistribution><attemptPoint>20</attemptPoint><attemptPoint>10</attemptPoint><attemptPoint>4</attemptPoint>
<numRounds>3</numRounds><timeBonusPoints>9</timeBonusPoints><maxPoints>69</maxPoints><timeForRound>8</timeForRound><pointsToUnlockThisLevel>40</pointsToUnlockThisLevel></pointDistribution>
<noiseSetting><startingdBLevel>0</startingdBLevel><dBStepSize>3</dBStepSize></noiseSetting></level>
</scoring>");
		}

		static GameScoreSummary Summary(int level, int highScore, int highScoreBeforeBonus, int fastestTime)
		{
			var summary = new GameScoreSummary();
			// Only the given level gets an entry; fields not set here keep what the constructors
			// give them.
			summary.ScoreSummaryForLevel[level] = new GameLevelScoreSummary { Level = level, HighScore = highScore, HighScoreBeforeBonus = highScoreBeforeBonus, FastestTime = fastestTime };
			return summary;
		}

		[Fact]
		public void RightAnswerScoresTheAttemptAndRaisesTheNoise()
		{
			var state = new WordTargetGameState(Scoring());
			state.CurrentLevel = 2;
			// Setting level 2 picks up its startingdBLevel of -4.
			Assert.Equal(-4, state.CurrentNoiseLevel);

			state.CorrectAnswerGiven();
			Assert.Equal(20, state.CurrentScore);
			// The 20 points are level 2's first attemptPoint, and the noise rises by its
			// dBStepSize: -4 + 3 = -1.
			Assert.Equal(-1, state.CurrentNoiseLevel);
			Assert.Equal(1, state.CurrentNumberCorrect);
			Assert.Equal(2, state.CurrentRound);

			state.CurrentAttempt = 2;
			state.CorrectAnswerGiven();
			// A right answer on attempt 2 adds the second attemptPoint, so 20 + 10 = 30.
			Assert.Equal(30, state.CurrentScore);
			Assert.Equal(1, state.CurrentNumberCorrect); // only first attempts count as correct
			Assert.Equal(1, state.CurrentAttempt);
		}

		[Fact]
		public void WrongAttemptsAndTimeOutsLowerTheNoiseAndMoveOn()
		{
			var state = new WordTargetGameState(Scoring());
			state.CurrentAttempt = 2;
			state.CurrentAttempt = 3;
			// Two wrong attempts take level 1's noise from -8 to -12, twice its step of 2.
			Assert.Equal(-12, state.CurrentNoiseLevel);
			Assert.Equal(1, state.CurrentRound);

			state.CurrentAttempt = 4; // past the last attempt: the next round
			Assert.Equal(1, state.CurrentAttempt);
			Assert.Equal(2, state.CurrentRound);

			state.HandleRoundTimeout();
			// The noise now stands 4 below the -12 reached before, after the attempt past the last
			// and the timeout.
			Assert.Equal(-16, state.CurrentNoiseLevel);
			Assert.Equal(3, state.CurrentRound);
			Assert.False(state.IsGameOver);

			state.HandleRoundTimeout(); // the last round
			Assert.True(state.IsGameOver);
			// Timing out in round 3 of 3 ends the game without moving the round on to 4.
			Assert.Equal(3, state.CurrentRound);
		}

		[Fact]
		public void LevelsUnlockByHighScoreAndTheHighestUnlockedIsSuggested()
		{
			var state = new WordTargetGameState(Scoring());
			// MaxLevel counts the three level elements.
			Assert.Equal(3, state.MaxLevel);
			Assert.False(state.IsLevelLocked(1, new GameScoreSummary()));
			Assert.True(state.IsLevelLocked(2, new GameScoreSummary()));
			// A level-1 high score of 19 is one short of level 2's pointsToUnlockThisLevel of 20,
			// so level 1 stays the suggestion.
			Assert.Equal(1, state.SuggestLevelToPlay(Summary(1, 19, 19, 30)));
			Assert.False(state.IsLevelLocked(2, Summary(1, 20, 20, 30)));
			// Level 3 needs 40, so with 20 points level 2 is the highest unlocked level.
			Assert.Equal(2, state.SuggestLevelToPlay(Summary(1, 20, 20, 30)));
		}

		[Fact]
		public void TimeBonusNeedsTheBestScoreInTheFastestTime()
		{
			var state = new WordTargetGameState(Scoring());
			state.CurrentScore = 25;
			state.CurrentTime = 40;
			state.CalculateScore(new GameScoreSummary()); // first game of the level
			// With no earlier game the bonus is granted: 25 + level 1's timeBonusPoints of 7 = 32.
			Assert.Equal(32, state.CurrentScore);
			Assert.True(state.IsTimeBonusApplied);

			state.CurrentScore = 25;
			// The flag is cleared because the previous CalculateScore set it.
			state.IsTimeBonusApplied = false;
			// The earlier best before bonus is also 25, but a time of 40 does not beat the fastest
			// time of 40, so the score stays 25.
			state.CalculateScore(Summary(1, 30, 25, 40)); // not faster
			Assert.Equal(25, state.CurrentScore);
			// The earlier best before bonus, 26, is higher than this game's 25.
			Assert.False(state.ShouldGetTimeBonus(Summary(1, 33, 26, 50))); // not as good
			// Here 25 equals the best before bonus and 40 beats the fastest time of 41.
			Assert.True(state.ShouldGetTimeBonus(Summary(1, 33, 25, 41)));
		}

		[Fact]
		public void WordTargetBoardHoldsTheAnswerAmongItsSimilarWords()
		{
			var words = new WordTargetWordsProvider(@"[
{""word"":""bat"",""similarwords"":[""cat"",""hat"",""mat"",""pat"",""rat"",""sat""]},
{""word"":""cat"",""similarwords"":[""bat"",""hat"",""mat"",""pat"",""rat"",""sat""]}]");
			// CompleteList holds the main words in file order.
			Assert.Equal(new[] { "bat", "cat" }, words.CompleteList);
			var board = new WordTargetGameBoard(words.CompleteList, words, 6);

			board.NextRound();
			string answer = board.AnswerWordList.Single();
			// Six distinct words means the answer plus five of its six similar words.
			Assert.Equal(6, board.GameBoardWordList.Distinct().Count());
			Assert.Contains(answer, board.GameBoardWordList);
			Assert.All(board.GameBoardWordList.Where(w => w != answer), w => Assert.Contains(w, words.GetDecoysFor(answer)));
			board.NextRound();
			// With only two words, the second round must take the other one.
			Assert.NotEqual(answer, board.AnswerWordList.Single()); // an answer is not asked twice
		}

		[Fact]
		public void RepeaterBoardAsksNumbersOrWordsByLevel()
		{
			var state = new RepeaterGameState(Scoring());
			var words = new RepeaterWordsProvider(@"[{""word"":""ball""},{""word"":""cup""},{""word"":""dog""},{""word"":""egg""},{""word"":""fish""},
{""word"":""hat""},{""word"":""key""},{""word"":""lamp""},{""word"":""moon""},{""word"":""ball""}]");
			// The data has ten entries with "ball" twice, and the count of nine shows the
			// duplicate is dropped.
			Assert.Equal(9, words.CompleteList().Count);
			// The same state object is passed as both the first and the third argument.
			var board = new RepeaterGameBoard(state, words, state);

			board.NextRound(); // level 1: three numbers
			Assert.True(state.IsNumberMode());
			Assert.Equal(3, board.AnswerWordList.Distinct().Count());
			// In number mode the board shows exactly the board's Numbers.
			Assert.Equal(board.Numbers, board.GameBoardWordList);

			state.CurrentLevel = 3; // three words among nine
			Assert.False(state.IsNumberMode());
			board.NextRound();
			Assert.Equal(3, board.AnswerWordList.Distinct().Count());
			Assert.All(board.AnswerWordList, w => Assert.Contains(w, words.CompleteList()));
			// Level 3 puts all nine distinct words on the board.
			Assert.Equal(9, board.GameBoardWordList.Length);
			Assert.All(board.AnswerWordList, w => Assert.Contains(w, board.GameBoardWordList));
			// The count is asserted for level 10, though this scoring document has only three
			// levels.
			Assert.Equal(7, state.NumberOfWordsForLevel(10));
		}

		[Fact]
		public void WordRacerBoardHoldsBothAnswerTiles()
		{
			string json = @"{""Data"":{""L"":[
{""sentence"":""The boy's dog"",""tile1"":""ba"",""tile2"":""ll"",""soundid"":""l1""},
{""sentence"":""A red"",""tile1"":""ca"",""tile2"":""r"",""soundid"":""l2""}],""H"":[
{""sentence"":""Go up the"",""tile1"":""hi"",""tile2"":""ll"",""soundid"":""h1""},
{""sentence"":""Eat the"",""tile1"":""pe"",""tile2"":""ar"",""soundid"":""h2""}]}}";
			var state = new WordRacerGameState(Scoring(), null);
			var provider = new WordRacerDataProvider(json, 1, 1);
			var board = new WordRacerGameBoard(new TileCount(Scoring(), 4), provider);

			board.NextRound();
			Assert.Contains(board.Challenge, new[] { "The boy's dog", "A red", "Go up the", "Eat the" });
			Assert.Equal(4, board.GameBoardWordList.Distinct().Count());
			Assert.All(board.AnswerWordList, tile => Assert.Contains(tile, board.GameBoardWordList));
			// The answer tiles joined in order spell the provider's answer, for example "ba" +
			// "ll" = "ball".
			Assert.Equal(string.Join("", board.AnswerWordList), provider.GetAnswer());
			string first = board.Challenge;
			board.NextRound();
			Assert.NotEqual(first, board.Challenge); // the two sentences each come once
			// A state with no score history reports zero progress for level 1.
			Assert.Equal(0, state.GameLevelProgress(1, 1));
		}

		/// <summary>A game state whose scoring gives every level a number of tiles.</summary>
		class TileCount : WordRacerGameState
		{
			/// <summary>
			/// The base constructor receives the document after the tiles are added.
			/// </summary>
			public TileCount(XDocument scoring, int tiles) : base(WithTiles(scoring, tiles), null) { }

			static XDocument WithTiles(XDocument scoring, int tiles)
			{
				// Adds a numOfTiles element to every pointDistribution of the given document in
				// place and returns that same instance, so it should get a fresh document such as
				// Scoring() returns.
				foreach (var points in scoring.Descendants("pointDistribution"))
					points.Add(new XElement("numOfTiles", tiles));
				return scoring;
			}
		}

		[Fact]
		public void ScoresKeepTheBestAndSumTheTimePerPlayerAndGame()
		{
			var scores = new ScoresManager();
			// IDs 501 and 502 keep these scores apart from player 1, whom the player-manager and
			// UI tests create.
			var player = new Player { ZenrovioID = 501 };
			var other = new Player { ZenrovioID = 502 };
			scores.AddScore(player, Game.Repeater, 2, 30, 25, 60);
			scores.AddScore(player, Game.Repeater, 2, 20, 20, 45);
			scores.AddScore(player, Game.Repeater, 1, 50, 50, 70);
			scores.AddScore(other, Game.Repeater, 2, 90, 90, 10);
			scores.AddScore(player, Game.WordRacer, 2, 80, 80, 10);

			IGameScoreSummary summary = scores.GetScoreSummary(player, Game.Repeater);
			IGameLevelScoreSummary level = summary.ScoreSummaryForLevel[2];
			// From the two level-2 Repeater games: high score max(30, 20) = 30, pre-bonus max(25,
			// 20) = 25, fastest min(60, 45) = 45, total 60 + 45 = 105.
			Assert.Equal(30, level.HighScore);
			Assert.Equal(25, level.HighScoreBeforeBonus);
			Assert.Equal(45, level.FastestTime);
			Assert.Equal(105, level.TotalTime);
			// The summary spans levels, with high score max(30, 50) = 50 and time 105 + 70 = 175;
			// the other player's game and the WordRacer game are left out.
			Assert.Equal(50, summary.HighScore);
			Assert.Equal(175, summary.TotalTime);
			Assert.Equal(new[] { 1, 2 }, summary.ScoreSummaryForLevel.Keys.OrderBy(k => k));
		}

		[Fact]
		public void SetUpPlayerCreatesAndCachesThenReusesThePlayer()
		{
			// Clearing the static cache first keeps a player from an earlier test from being
			// reused.
			ScoreDatabase.CachePlayer(null);
			Assert.Null(ScoreDatabase.GetCachedPlayer());
			int navigations = 0;

			var manager = new MyZenrovioPlayerManager(new PlayerRepository());
			manager.SetUpPlayer(() => navigations++);
			Assert.Equal(1, navigations);
			// The first setup creates a player with ZenrovioID 1, calls the navigation callback
			// once and caches the player with a nonzero Id.
			Assert.Equal(1, manager.CurrentPlayer.ZenrovioID);
			Player cached = ScoreDatabase.GetCachedPlayer();
			Assert.NotEqual(0, cached.Id);

			var again = new MyZenrovioPlayerManager(new PlayerRepository());
			again.SetUpPlayer(() => navigations++);
			Assert.Equal(2, navigations);
			// A fresh manager reuses the cached player, with the same Id, and still navigates.
			Assert.Equal(cached.Id, ((Player)again.CurrentPlayer).Id);
		}

		[Fact]
		public void MessageCenterDeliversUntilUnsubscribed()
		{
			var received = new List<object>();
			MessageCenter<Message>.MessageHandler handler = (message, sender, args) => received.Add(args);
			// Instance is shared across the process, so the handler is removed again below to keep
			// it out of other tests.
			MessageCenter<Message>.Instance.SubscribeToMessage(Message.PLAYER_SKIPPED, handler);
			MessageCenter<Message>.Instance.SendMessage(Message.PLAYER_SKIPPED, this, "one");
			MessageCenter<Message>.Instance.SendMessage(Message.PLAYER_LOGGED_OUT, this, "other");
			MessageCenter<Message>.Instance.UnsubscribeFromMessage(Message.PLAYER_SKIPPED, handler);
			MessageCenter<Message>.Instance.SendMessage(Message.PLAYER_SKIPPED, this, "two");
			// Only "one" arrives, because the other message kind has no subscriber here and "two"
			// is sent after unsubscribing.
			Assert.Equal(new object[] { "one" }, received);
		}
	}
}
