using UnityEngine;

/// <summary>
/// Keeps the player's score: points picked up from traffic are added and saved as "Score", which
/// the shop reads.
/// </summary>
public class AdditionalCarControls : MonoBehaviour
{
	public static int Score_User;

	void OnTriggerEnter(Collider other)
	{
		Points points = other.GetComponent<Points>();
		if (points != null)
		{
			Score_User += points.GetPoints();
			PlayerPrefs.SetInt("Score", Score_User);
		}
	}
}
