/*
 * Holds the selected game type, table and room, plus a bonus coin amount and its message, as
 * static values any code can read.
 */
using UnityEngine;

public class ApplicationModel : MonoBehaviour
{
	// Current game
	public static int 	gameTypeSelected;
	public static string tableIDSelected = string.Empty;
	public static string roomIDSelected = string.Empty;
	public static long bonusCoin = 0;
	public static string messageBonusCoin = string.Empty;
}
