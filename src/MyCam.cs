/*
 * Activates only the car chosen in preferences, makes it the camera target and enables its traffic
 * and hurdle spawners by game mode. Each frame the camera then follows the target's x and trails
 * it by Distance on z, keeping its own height, until the player is dead.
 */
using UnityEngine;

public class MyCam : MonoBehaviour
{
    public Transform target;
    public float Distance;
    public GameObject Car1;
    public GameObject Car2;
    public GameObject Car3;
    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.GetInt("Car1Play") == 1)
        {
            Car1.SetActive(true);
            Car2.SetActive(false);
            Car3.SetActive(false);
            target = Car1.transform;
        }
        if (PlayerPrefs.GetInt("Car2Play") == 1)
        {
            Car2.SetActive(true);
            Car3.SetActive(false);
            Car1.SetActive(false);
            target = Car2.transform;
        }
        // The checks run in order, so the last key equal to 1 wins; GoForward writes exactly one
        // of them as 1. With none set, target keeps its assigned value.
        if (PlayerPrefs.GetInt("Car3Play") == 1)
        {
            Car3.SetActive(true);
            Car2.SetActive(false);
            Car1.SetActive(false);
            target = Car3.transform;
        }
        // Standard spawns traffic only, survival spawns hurdles only, and chase spawns both.
        if (GlobalVariables.StandardMode)
        {
            target.gameObject.GetComponent<HurdlesInstantiate>().enabled = false;
            target.gameObject.GetComponent<SpawnTrafficNew>().enabled = true;
        }
        else if (GlobalVariables.SurvivalMode1)
        {
            target.gameObject.GetComponent<HurdlesInstantiate>().enabled = true;
            target.gameObject.GetComponent<SpawnTrafficNew>().enabled = false;
        }
        else if (GlobalVariables.ChaseMode1)
        {
            target.gameObject.GetComponent<HurdlesInstantiate>().enabled = true;
            target.gameObject.GetComponent<SpawnTrafficNew>().enabled = true;
        }
    }
    void Update()
    {
        if (!GlobalVariables.IsPlayerDead)
        {
            transform.position = new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z - Distance);
        }
        
    }

}
