using UnityEngine;

/// <summary>
/// Moves the menu camera to its target view, then stops. GoBack enables it again.
/// </summary>
public class testscript : MonoBehaviour
{
    public static bool CamReached = false;
    public Transform target;

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, target.position, 10 * Time.deltaTime);
        if (Vector3.Distance(transform.position, target.position) < 0.01f)
        {
            CamReached = true;
            enabled = false;
        }
    }
}
