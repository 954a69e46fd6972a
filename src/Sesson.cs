/*
 * Groups a list of missions under a SessonDef, with an open flag.
 */
using System.Collections.Generic;
using UnityEngine;
public class Sesson
{
	public int se;
	public SessonDef def;
	public bool isOpen;
	public List<Mission> missions = new List<Mission>();
}
