/// <summary>
/// Describes a PVP reward: its point cost, required ranking, item and currency amounts, and its
/// redeem state.
/// </summary>
public class PvpBonus
{
	public string typeid;
	public int costPoints;
	public int practicePotion;
	public int requiredRanking;
	public string desc;
	public string name;
	public int e1;
	public int e2;
	public int e3;
	public int e4;
	public int forgePotion;
	public int cash;
	public RedeemState state;

	public enum RedeemState
	{
		UnRedeem,
		CanRedeem,
		AlreadyRedeem,
	}
}
