/*
 * Stored record of a single played score, including its date, game, level and whether it was
 * unaided. SaveIsPending flags the entry. Unlike the summary rows, its PlayerID is a non-nullable
 * int.
 */
using System;
using HearCoachLogic.Core;
using SQLite;

namespace HearCoachLogic
{
    public class UnsavedScore : GameObjectBase, IScore
    {
        public UnsavedScore()
        {

        }

        [Indexed]
        public int PlayerID { get; set; }
        public int Score { get; set; }
        public int ScoreBeforeBonus { get; set; }
        public int ElapsedTime { get; set; }
        public bool IsUnaided { get; set; }
        public DateTime DatePlayed { get; set; }
        public Game Game { get; set; }
        public int Level { get; set; }
        public bool SaveIsPending { get; set; }
    }
}
