/*
 * Holds a player's optional name, and a plain list of players.
 */
using System.Collections.Generic;

namespace WOMapper
{
	public class Player
	{
		public string? Name { get; set; }

		public Player()
		{
		}
	}

	public class PlayerList : List<Player>
	{
		public PlayerList()
		{
		}
	}
}
