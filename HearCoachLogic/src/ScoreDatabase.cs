/*
 * Stores players and score summaries in one SQLite file in the personal folder, through a single
 * static connection opened on the class's first use. SaveItem and DeleteItem serialize writes on
 * one lock and choose insert or update by Id. Level summaries are found by player ZenrovioID, game
 * and level. Saving a level summary first looks up the existing row, so that row is updated rather
 * than duplicated. The player table works as a one-entry cache: storing a different player deletes
 * the earlier ones.
 */
using System;
using System.IO;
using System.Linq;
using HearCoachLogic.Core;
using SQLite;

namespace HearCoachLogic
{
    public class ScoreDatabase : SQLiteConnection
	{
		static object locker = new object();
		/// <summary>
		/// Declared after locker so that static initialization has the lock object ready. The
		/// constructor runs once and creates the three tables when they are absent.
		/// </summary>
		static readonly ScoreDatabase _db = new ScoreDatabase(DatabasePath);
		private ScoreDatabase(string path) : base(path, false)
		{
			CreateTable<Player>();
			CreateTable<GameLevelScoreSummary>();
            CreateTable<UnsavedScore>();
		}

        public static string DatabasePath
        {
            get
            {
                var sqliteFilename = "GameScores.db";
                string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                string libraryPath = Path.Combine (documentsPath, sqliteFilename);
                return libraryPath; 
            }
        }

        public static int SaveItem<T>(T item) where T : GameObjectBase
        {
            lock (locker)
            {
                // An Id of 0 means the row was never inserted. sqlite-net writes the new
                // auto-increment key back into item.Id on Insert, so both branches return the
                // stored key.
                if (item.Id != 0)
                {
                    _db.Update(item);
                    return item.Id;
                }
                else
                {
                    _db.Insert(item);
                    return item.Id;
                }
            }
        }

        public static int DeleteItem<T>(int id) where T : GameObjectBase, new()
        {
            lock (locker)
            {
                // Delete matches on the primary key only, so a fresh T carrying just the Id is
                // enough. The return value is the count of deleted rows, 0 when the Id is absent.
                return _db.Delete(new T() { Id = id });
            }
        }
        
        public static Player GetCachedPlayer()
        {
            var players = _db.Table<Player>().ToList();
            // Returns the first stored player, or null when the table is empty.
            return players.Count == 0 ? null : players[0];
        }

        public static void CachePlayer(Player player)
        {
            Player cachedPlayer = GetCachedPlayer();
            // Players count as the same only by ZenrovioID. When they match, nothing is written,
            // so changed names or hash on the new object are not stored.
            bool playerIsSame = cachedPlayer != null && player != null && cachedPlayer.ZenrovioID == player.ZenrovioID;
            if (!playerIsSame)
            {
                var players = _db.Table<Player>().ToList();
                // Clears every stored player before saving, so a call with null simply empties the
                // cache.
                foreach (Player p in players)
                {
                    DeleteItem<Player>(p.Id);
                }

                if (player != null)
                {
                    SaveItem<Player>(player);    
                }
            }
        }

        public static IGameScoreSummary GetGameScoreSummary(IPlayer player, Game game)
        {
            GameScoreSummary returnValue = new GameScoreSummary();
            int? playerID = GetPlayerID(player);

            // Game is compared as int so that the query can be translated to SQL. If several rows
            // share a level, the last one read overwrites the earlier ones in the dictionary.
            var query = _db.Table<GameLevelScoreSummary>().Where(s => ((s.PlayerID == playerID) && ((int)s.Game == (int)game)));

            foreach (var summary in query)
            {
                returnValue.ScoreSummaryForLevel[summary.Level] = summary;
            }

            return returnValue;
        }

        public static void SaveGameScoreSummary(IPlayer player, Game game, IGameScoreSummary summary)
        {
            foreach (var level in summary.ScoreSummaryForLevel.Keys)
            {
                IGameLevelScoreSummary levelSummary = summary.ScoreSummaryForLevel[level];
                SaveGameLevelScoreSummary(player, game, level, levelSummary);
            }
        }

        public static IGameLevelScoreSummary GetGameLevelScoreSummary(IPlayer player, Game game, int level)
        {
            int? playerID = GetPlayerID(player);
            // AsEnumerable loads every summary row and filters in memory. FirstOrDefault returns
            // null when no row matches.
            var query = _db.Table<GameLevelScoreSummary>().AsEnumerable().Where(s => (s.PlayerID == playerID) && (s.Game == game) && (s.Level == level));

            return query.FirstOrDefault();
        }

        public static void SaveGameLevelScoreSummary(IPlayer player, Game game, int level, IGameLevelScoreSummary summary)
        {
            // Reusing the stored row keeps its Id, so SaveItem updates that row. Only when no row
            // exists is a new one built, with the player, game and level keys.
            GameLevelScoreSummary gameLevelScoreSummary = (GameLevelScoreSummary)GetGameLevelScoreSummary(player, game, level);
            if (gameLevelScoreSummary == null)
            {
                gameLevelScoreSummary = new GameLevelScoreSummary();
                gameLevelScoreSummary.PlayerID = GetPlayerID(player);
                gameLevelScoreSummary.Game = game;
                gameLevelScoreSummary.Level = level;
            }

            gameLevelScoreSummary.HighScore = summary.HighScore;
            gameLevelScoreSummary.HighScoreBeforeBonus = summary.HighScoreBeforeBonus;
            gameLevelScoreSummary.FastestTime = summary.FastestTime;
            gameLevelScoreSummary.TotalTime = summary.TotalTime;

            ScoreDatabase.SaveItem<GameLevelScoreSummary>(gameLevelScoreSummary);
        }

        static int? GetPlayerID(IPlayer player)
        {
            // The key is the player's ZenrovioID, not the Player row Id. A null player maps to a
            // null PlayerID.
            return player == null ? (int?)null : player.ZenrovioID;
        }
    }
}
