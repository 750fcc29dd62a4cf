// Stand-ins for the minimap asset's marker, the car-controller asset and the ad network.
using System;
using UnityEngine;

public class bl_MiniMapItem : MonoBehaviour
{
    public bool shown;

    public void ShowItem() => shown = true;

    public void HideItem() => shown = false;
}

public class RCCCarControllerV2 : MonoBehaviour
{
}

public class ConsoliAds
{
    public static readonly ConsoliAds Instance = new ConsoliAds();
    public int adsShown;

    public void ShowAd(int scene)
    {
        adsShown++;
        Console.WriteLine("Ad shown for scene " + scene);
    }
}
