/*
 * Gives access to an egg's data object and to the Unity prefab of its mount.
 */
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;
using Assets.BelnoFen.Scripts.Models.Player.Mounts;

using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.BaseModels
{
    public interface IEggModel
    {
        BaseObject GetDataObject();
        GameObject GetMountPrefab();
    }
}
