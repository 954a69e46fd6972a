/*
 * Runs LoadCarpenterCommand for the current account's uid. It completes on success; on failure it
 * logs and calls error, and the returned table is not read.
 */
using System.Collections;
using UnityEngine;

public class StartUpLoadCarpenter : Task
{
	public StartUpLoadCarpenter ()
	{
	}

	public override void run(){

		new LoadCarpenterCommand (Account.instance.uid,
		                          delegate(Hashtable t) {
			
			
			complete();
		},
		                          delegate(string err_code,string err_msg,Hashtable data){

			Debug.LogError("StartUpLoadCarpenter error");

			error ();

		}).excute ();
	}

}
