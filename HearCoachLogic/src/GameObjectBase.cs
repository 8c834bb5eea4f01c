/*
 * Base for every stored row; an Id of 0 marks a row not yet inserted.
 */
using SQLite;

namespace HearCoachLogic
{
	public class GameObjectBase
	{
		public GameObjectBase()
		{
		}
		
		[AutoIncrement, PrimaryKey]
		public int Id { get; set; }
	}
}

namespace HearCoachLogic.Core { }
