/*
 * Parses the bundled EnemyCharData asset through EnemyCharDef.init and completes immediately, with
 * no version check.
 */
using UnityEngine;

public class LoadStaticEnemyChar : Task
{
	public LoadStaticEnemyChar ()
	{
	}


	public override void run(){

		
		TextAsset text = (TextAsset)Resources.Load ("staticData/EnemyCharData", typeof(TextAsset));

		EnemyCharDef.init (text.text);

		complete ();
	}

}
