/// <summary>
/// The DETECT variant's rules: HP for a scenario.
/// </summary>
public class GameHandlerDetect : GameHandler
{
	// coin and isCoinLack are the caller's: on false it offers the charge or the coin popup with them.
	public static bool useTicket(int needHPTicket, int hp, bool autoUseTicket, int coin, bool isCoinLack, Proc notUsed, Proc used, Proc cancel)
	{
		return spendHp(needHPTicket, hp, autoUseTicket, notUsed, used, cancel);
	}
}
