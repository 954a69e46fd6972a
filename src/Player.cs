/*
 * Holds a player's name, id, points, level, ranking and avatar ids, plus a static shared instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player {
	public static Player instance;

	public string name;
	public string id;
	public int points;
	public int xpLv;
	public int ranking;
	public List<string> avatarList = new List<string>();
}
