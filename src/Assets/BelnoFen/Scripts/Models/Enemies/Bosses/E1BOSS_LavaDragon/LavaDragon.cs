/*
 * Registers this object as the only entry in BossLevelManager's boss object list when the scene
 * starts.
 */
using System.Collections.Generic;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.SceneManagers;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Bosses.E1BOSS_LavaDragon
{
    public class LavaDragon : MonoBehaviour
    {
        // Use this for initialization
        private void Start()
        {
            SceneSingleton<BossLevelManager>.Instance.BossObjects = new List<GameObject> {this.gameObject};
        }
    }
}
