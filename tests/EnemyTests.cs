using System;
using System.Linq;
using Assets.BelnoFen.Scripts.Controllers.Effects;
using Assets.BelnoFen.Scripts.Controllers.Movements.EnemiesMovementControllers;
using Assets.BelnoFen.Scripts.DataObjects.CharacterObjects;
using Assets.BelnoFen.Scripts.Models.Enemies;
using Assets.BelnoFen.Scripts.Models.Enemies.Monsters;
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;
using Xunit;
using SceneManager = UnityEngine.SceneManagement.SceneManager;

namespace Dinocide.Tests
{
    public class EnemyTests
    {
        private const int PlayerLayer = 8;
        private const int EnemyLayer = 9;
        private const int GroundLayer = 10;
        private const int WallLayer = 11;

        [Fact]
        public void WalkingMonsterPatrolsBetweenAWallAndALedge()
        {
            Level();
            Block("Ground", new Vector3(-1f, -1f), new Vector2(10f, 1f), GroundLayer); // a ledge at x = 4
            Block("Wall", new Vector3(-3f, 0f), new Vector2(1f, 4f), WallLayer);
            var enemy = Monster<EnemyCaterpillarModel>("Caterpillar", Vector3.zero);
            var movement = enemy.gameObject.AddComponent<EnemyMovementController>();
            movement.Speed = 2f;
            movement.MovingDistance = 20f;
            movement.WhatIsLet = 1 << WallLayer;
            enemy.gameObject.SetActive(true);

            float minX = 0f, maxX = 0f;
            for (var i = 0; i < 600; i++)
            {
                GameBoot.RunFrames(1);
                minX = Math.Min(minX, enemy.transform.position.x);
                maxX = Math.Max(maxX, enemy.transform.position.x);
            }

            Assert.InRange(maxX, 4.1f, 4.4f);   // its ground check leaves the ground past the ledge
            Assert.InRange(minX, -1.4f, -1.2f); // its detector (0.7 ahead, radius 0.5) meets the wall at -2.5
            Assert.True(enemy.GetComponent<Animator>().GetBool("Moving"));
        }

        private static void Level()
        {
            GameBoot.EnsureBooted();
            SceneManager.LoadScene("EnemyTestLevel");
            GameBoot.RunFrames(1);
        }

        private static GameObject Block(string name, Vector3 position, Vector2 size, int layer)
        {
            var block = new GameObject(name) { layer = layer };
            block.transform.position = position;
            block.AddComponent<BoxCollider2D>().size = size;
            return block;
        }

        private static GameObject Inactive(string name, Vector3 position, string tag, int layer)
        {
            var gameObject = new GameObject(name) { tag = tag, layer = layer };
            gameObject.SetActive(false);
            gameObject.transform.position = position;
            return gameObject;
        }

        private static Transform Child(GameObject parent, string name, Vector3 localPosition)
        {
            var child = new GameObject(name).transform;
            child.SetParent(parent.transform, false);
            child.localPosition = localPosition;
            return child;
        }

        /// <summary>A monster as a level holds it (inactive until the caller has added the rest and activates it).</summary>
        private static T Monster<T>(string name, Vector3 position, int health = 3, string tag = "Enemy")
            where T : EnemyModel
        {
            var gameObject = Inactive(name, position, tag, EnemyLayer);
            gameObject.AddComponent<Rigidbody2D>().gravityScale = 0f;
            gameObject.AddComponent<BoxCollider2D>();
            gameObject.AddComponent<SpriteRenderer>();
            var animator = gameObject.AddComponent<Animator>();
            animator.AddState("Idle");
            animator.AddState("Moving");
            gameObject.AddComponent<EffectBlinkController>();
            var model = gameObject.AddComponent<T>();
            model.DataObject = new CharacterMonster { HealthMax = health };
            model.Damage = 10;
            model.DetectLayerMask = 1 << PlayerLayer;
            model.GroundCheck = Child(gameObject, "GroundCheck", new Vector3(0f, -0.6f));
            model.GroundRadius = 0.2f;
            model.WhatIsGround = 1 << GroundLayer;
            model.ColliderDetector = Child(gameObject, "ColliderDetector", new Vector3(-0.7f, 0f));
            return model;
        }
    }
}
