/*
 * Runs LoadGuideBookCommand for the account's uid, completing on success and calling error on any
 * failure.
 */
using System.Collections;
using UnityEngine;

public class StartUpLoadGuideBookItems : Task
{
	public StartUpLoadGuideBookItems ()
	{
	}

	public override void run(){

		new LoadGuideBookCommand (Account.instance.uid,
		                          delegate(Hashtable t) {
			
			
			complete();
		},
		                          delegate(string err_code,string err_msg,Hashtable data){


			error ();


		}).excute ();
	}

}
