/*
 * Spawns traffic ahead of the car it sits on in batches of four, limited by TotalTraffic and gated
 * on forward speed. VehivleInstantiate reschedules itself every Spawningtime seconds. Update
 * raises the cap and shortens the interval as the car's distance from a fixed start point passes
 * set marks. The on-road count is a static shared by all instances and reset in Start.
 */
using UnityEngine;

public class SpawnTrafficNew : MonoBehaviour
{
    public GameObject[] trafficprefabs;
    public int TotalTraffic;
    public int VehiclesIn = 0;
    public static int NoOfVehiclesOnRoad = 0;
    public static int NoOfEnemyOnRoads=0;
    public float DistanceCovered;
    int Spawningtime;
    // Use this for initialization
    void Start()
    {
        NoOfVehiclesOnRoad = 0;
        if (GlobalVariables.SurvivalMode1 == true || GlobalVariables.ChaseMode1 == true || GlobalVariables.StandardMode==true)
        {
            // Any of the three modes starts at 4 vehicles every 4 s; with no mode flag set,
            // Spawningtime keeps its default of 0.
            TotalTraffic = 4;
            Spawningtime = 4;
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Invoke("VehivleInstantiate", Spawningtime);
    }
    void Update()
    {
        float LastDistance = DistanceCovered;
        // Example across all marks: TotalTraffic goes 4, 5, 6, 9, 11 and Spawningtime goes 4, 3,
        // 2, 1. Because this is an else-if chain, one frame applies at most one mark.
        DistanceCovered = Vector3.Distance(new Vector3(8.2f, 0, 14.0f), transform.position);
        // Each branch runs once, in the frame that passes its mark of 2, 4, 10 or 12 thousand units.
        if (DistanceCovered / 1000 > 2 && LastDistance / 1000 <= 2)
        {
            TotalTraffic = TotalTraffic + 1;
        }
        else if (DistanceCovered / 1000 > 4 && LastDistance / 1000 <= 4)
        {
            TotalTraffic = TotalTraffic + 1;
            Spawningtime -= 1;
        }
        else if (DistanceCovered / 1000 > 10 && LastDistance / 1000 <= 10)
        {
            TotalTraffic = TotalTraffic + 3;
            Spawningtime -= 1;
        }
        else if (DistanceCovered / 1000 > 12 && LastDistance / 1000 <= 12)
        {
            TotalTraffic = TotalTraffic + 2;
            Spawningtime -= 1;
        }
        VehiclesIn = NoOfVehiclesOnRoad;
    }
    void VehivleInstantiate()
    {
        if (NoOfVehiclesOnRoad < TotalTraffic)
        {
            // Spawning needs forward speed above 30, and then always adds four at once, so 3
            // vehicles on the road under a cap of 4 becomes 7.
            if (transform.rigidbody.velocity.z > 30)
            {
                GameObject Traffic;
                Traffic = Instantiate(trafficprefabs[Random.Range(0, trafficprefabs.Length)].gameObject, transform.position, Quaternion.identity) as GameObject;
                Traffic.transform.position = new Vector3(-3, 0, transform.position.z + 200);

                Traffic = Instantiate(trafficprefabs[Random.Range(0, trafficprefabs.Length)].gameObject, transform.position, Quaternion.identity) as GameObject;
                Traffic.transform.position = new Vector3(4, 0, transform.position.z + 150);

                Traffic = Instantiate(trafficprefabs[Random.Range(0, trafficprefabs.Length)].gameObject, transform.position, Quaternion.identity) as GameObject;
                Traffic.transform.position = new Vector3(12, 0, transform.position.z + 250);

                Traffic = Instantiate(trafficprefabs[Random.Range(0, trafficprefabs.Length)].gameObject, transform.position, Quaternion.identity) as GameObject;
                Traffic.transform.position = new Vector3(20, 0, transform.position.z + 300);

                NoOfVehiclesOnRoad = NoOfVehiclesOnRoad + 4;
            }
        }
        // Reschedules whether or not it spawned, reading Spawningtime afresh so the distance ramp
        // shortens the next wait.
        Invoke("VehivleInstantiate", Spawningtime);
    }
}
