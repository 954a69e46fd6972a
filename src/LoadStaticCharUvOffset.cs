/*
 * Parses the bundled CharUvOffsetData asset into StaticData and completes at once, with no version
 * check or download.
 */
using UnityEngine;

public class LoadStaticCharUvOffset : Task
{
	public LoadStaticCharUvOffset ()
	{
	}

	public override void run(){

		
		TextAsset text = (TextAsset)Resources.Load( "staticData/CharUvOffsetData",typeof(TextAsset) );
		StaticData.parseCharUvOffsetDef (text.text);
		complete ();

	}

}
