using UnityEngine;

/// <summary>
/// Every 4 s puts one hurdle in one of the four traffic lanes, 200 units ahead of the player.
/// </summary>
public class HurdlesInstantiate : MonoBehaviour
{
    public GameObject[] hurdleprefabs;
    int[] lanes = { -3, 4, 12, 20 };

    void Start()
    {
        Invoke("HurdleInstantiate", 4);
    }
    void HurdleInstantiate()
    {
        GameObject Hurdle;
        Hurdle = Instantiate(hurdleprefabs[Random.Range(0, hurdleprefabs.Length)], transform.position, Quaternion.identity) as GameObject;
        Hurdle.transform.position = new Vector3(lanes[Random.Range(0, lanes.Length)], 0, transform.position.z + 200);
        Invoke("HurdleInstantiate", 4);
    }
}
