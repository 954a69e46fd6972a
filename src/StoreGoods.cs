/*
 * Plain data record for one store item, which the store cell reads for display and purchase.
 */
using System;
using UnityEngine;
public class StoreGoods
{
	public string typeid;
	public string uid;
	public int id;
	public string name;
	public int price;
	public int count;
	public string desc;
	public string iconSpriteName;
	public Type type;
	public enum Type
	{
		PROP,
		GIFTBAG
	}

	public bool useCash;
}
