// Stand-in for the share plug-in, which is not rebuilt here: prints what the phone's share sheet
// would be given.
using UnityEngine;

public class SocialNetworks
{
    public static void ShareURL(string title, string url) { MonoBehaviour.print("Share: " + title + " " + url); }
}
