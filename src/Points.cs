using UnityEngine;

/// <summary>
/// Hands out points once, then blocks further claims for 3 seconds.
/// </summary>
public class Points : MonoBehaviour
{
    public int points = 10;

    public int GetPoints()
    {
        int p = points;
        points = 0;
        // Repeated calls inside the 3 s window return 0 and leave the pending reset as it is.
        if (p > 0)
            Invoke("ResetPoints", 3f);
        return p;
    }
    void ResetPoints()
    {
        points = 10;
    }
}
