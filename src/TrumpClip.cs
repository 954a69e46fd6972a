/*
 * Holds a clip count for one trump type, with a ToString listing typeid, name and count.
 */
using LitJson;

public class  TrumpClip 
{
	public string typeid	;
	public string name;
	public int clips = 0;
	
		public override string ToString ()
		{
			return string.Format("[TrumpClip]{0}-{1}-{2}",typeid, name, clips);
		}
 	
	}
