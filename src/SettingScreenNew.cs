using UnityEngine;

/// <summary>
/// The settings screen; instance is the open one (null when none is open).
/// </summary>
public class SettingScreenNew : MonoBehaviour
{
    public static SettingScreenNew instance;
    public GameObject AlertForMoreApps;

    void Awake()
    {
        instance = this;
    }
}
