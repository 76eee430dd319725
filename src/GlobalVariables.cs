/// <summary>
/// Flags that the shop and the level share: the chosen mode and car, the car locks, the player's
/// death and fail screen, and the volume the menu starts with.
/// </summary>
public class GlobalVariables
{
	public static bool IsPlayerDead = false;
	public static bool IsFailOrCompleteShow = false;
	public static bool StandardMode = false;
	public static bool SurvivalMode1 = false;
	public static bool ChaseMode1 = false;
	public static bool car1 = false;
	public static bool car2 = false;
	public static bool car3 = false;
	// A car's lock is active until PurchaseCar clears it.
	public static bool Lock1Active = true;
	public static bool Lock2Active = true;
	public static int Sound = 1;
}
