/*
 * Runs LoadLeagueCommand for the account's uid, completing on success and logging then calling
 * error on failure.
 */
using System.Collections;
using UnityEngine;

public class StartUpLoadLeague : Task
{
	public StartUpLoadLeague ()
	{
	}

	public override void run(){

		new LoadLeagueCommand (Account.instance.uid,
		                       delegate(Hashtable t) {

			complete();
		},
		delegate(string err_code,string err_msg,Hashtable data){
			

			Debug.LogError("LoadLeagueCommand error"  );

			 
			error ();


			}).excute ();
	}

}
