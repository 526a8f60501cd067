using UnityEngine;

public class Money : MonoBehaviour {

	public static int TotalMoney;
	// What the level pays on a win.
	public int EarnedMoney;
}
