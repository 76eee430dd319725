/*
 * Tracks the player's hit points: each collision with a traffic-tagged collider, or with an object
 * whose root is tagged Hurdle, costs 1 HP and 0.1 of the Life bar fill, and reaching zero ends the
 * run once.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour 
{
	public int HP = 10;     
	/// <summary>
	/// Keeps Die from running a second time.
	/// </summary>
	bool dead = false;
	public Image Life;
	// Use this for initialization
	void Start () 
	{

	
	}
	
	public void ReduceHealth (int damage) 
	{
		HP -= damage;
		Life.GetComponent<Image>().fillAmount -= 0.1f;
		if (HP <= 0 && !dead) 
		{
			Die ();
		}
	}	
	
	void Die()
   	{
		dead = true;
		GlobalVariables.IsPlayerDead = true;
		GlobalVariables.IsFailOrCompleteShow = true;
		Destroy (this.gameObject);
		AdsManager.SharedObject().ShowAdmobInterstitial();
		AdsManager.SharedObject().ShowBanner();

	}

	void OnCollisionEnter(Collision Obj)
	{
		if (Obj.collider.tag == "SmallTraffic"|| Obj.collider.tag == "MediumTraffic" || Obj.collider.tag == "LargeTraffic" || Obj.collider.gameObject.transform.root.gameObject.tag == "Hurdle")
		{
			ReduceHealth(1);
		}
	}
}
