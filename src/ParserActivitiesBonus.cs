/*
 * Builds an ActivitiesBonus holding an optional coin amount and at most one character parsed by
 * Parser.parseCharacter from the "char" table.
 */
using System.Collections;
public class ParserActivitiesBonus
{
    public ParserActivitiesBonus()
    {
        
    }

    // 解析 
    public static ActivitiesBonus parse(Hashtable result)
    {
        ActivitiesBonus ab = new ActivitiesBonus();
        if (result["coin"] != null)
        {
        	ab.coin = (int)(double)result["coin"];
        }
        Hashtable ch = result["char"] as Hashtable;
        if(ch!=null)
        {
        	ab.characters.Add(Parser.parseCharacter(ch));
        }
        
        return ab;
    }
}
