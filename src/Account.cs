/*
 * Holds one account's string fields, shared through the static instance.
 */
using UnityEngine;
using System;

public class Account{
	public static  Account instance;
	public String signkey;
	public String did;
	public String uid;
	public String name;
	public String pw;
	public String lastloginip;
}
