/*
 * Holds a daily event keyed by typeid. Its resource name is "DailyEvent" plus typeid, so typeid
 * "3" gives "DailyEvent3", and getResUrl appends that name to a fixed base address.
 */
using UnityEngine;

public class DailyEvent 
{
	public string eventName;
	public string typeid;
	public string desc;
	public bool isDynamic;
	
	public DailyEvent( string typeid )
	{
		this.typeid = typeid;
	}
	
	public string getResName()
	{
		return "DailyEvent" + typeid;
	}
	
	public string getResUrl()
	{
		return "http://192.168.1.118/DailyEvent" + typeid;
	}
}
