/*
 * Holds one pool group's prefabs with their count, preload, instance-limit and culling settings as
 * serializable Inspector fields.
 */
using UnityEngine;

[System.Serializable]
public class PrefabsInfo {
    public Transform[] prefabs;
    public int count;
    public bool preloadTime;
    public int preloadFrames;
    public bool limitInstances;
    public bool cullDespawned;
    public int cullAbove;
    public int cullDelay;
    public int cullMaxPerPass;
}
