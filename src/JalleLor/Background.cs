/*
 * Builds a horizontal strip of sprite copies for one parallax layer and scrolls it against the
 * player's motion. On Awake the layer removes its own SpriteRenderer and spawns as many children
 * as its depth requires, each a random variation laid end to end after the previous ones. Update
 * then moves the whole layer each frame by the player's horizontal velocity times that same count,
 * so deeper layers use fewer copies and drift more slowly. PhaseManager sets PlayerBody after
 * placing the layer and reads Instances to find where the phase ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace JalleLor
{
    public class Background : MonoBehaviour
    {
        public Sprite[] Variations;

        public enum Depth
        {
            Foreground,
            Near,
            Mid,
            Far,
            Level
        }

        public Depth RenderDepth;

        public Rigidbody2D PlayerBody;

        public readonly List<GameObject> Instances = new List<GameObject>();

        private void Update()
        {
            var numRenderDepth = GetRequiredInstanceCount(RenderDepth);

            // At a player velocity of 2 and a 0.02 s frame, a Far layer moves by -0.16 and a Level
            // layer by -0.4.
            var distance = PlayerBody.velocity.x * Time.deltaTime * (-numRenderDepth);
            transform.position = new Vector2(transform.position.x + distance, transform.position.y);
        }

        // Use this for initialization
        void Awake()
        {
            // Only the spawned copies render; the layer keeps no sprite of its own.
            Destroy(GetComponent<SpriteRenderer>());
            for (var i = 0; i < GetRequiredInstanceCount(RenderDepth); ++i)
            {
                Spawn();

            }
        }

        private GameObject CreateInstance()
        {
            var instance = new GameObject();
            var variation = Variations[UnityEngine.Random.Range(0, Variations.Length)];
            instance.transform.parent = transform;

            var spriteRenderer = instance.GetComponent<SpriteRenderer>();
            if (spriteRenderer == null)
            {
                spriteRenderer =  instance.AddComponent<SpriteRenderer>();
            }
            // The collider is read from this layer, not from the new child, and only its first
            // path is copied onto the child.
            var collider = GetComponent<PolygonCollider2D>();
            if(collider != null)
            {
                instance.AddComponent<PolygonCollider2D>();
                instance.GetComponent<PolygonCollider2D>().SetPath(0, collider.GetPath(0));
            }
            spriteRenderer.sortingLayerName = GetSortingLayer(RenderDepth);
            spriteRenderer.sprite = variation;

            return instance;
        }

        private float GetNextSpawnPosition()
        {
            // Each copy goes right after the current strip: with copies 8 wide and the first at x
            // 0, the third lands at 16.
            return GetStartPosition() + GetTotalInstanceWidth();
        }

        private float GetStartPosition()
        {
            // An empty list puts the first copy at world x 0; the children then move with the
            // layer's transform.
            if (Instances.Count > 0)
                return Instances[0].GetComponent<Transform>().position.x;
            return 0;
        }

        public float GetTotalInstanceWidth()
        {
            float total = 0;
            foreach(GameObject go in Instances)
            {
                total += go.GetComponent<SpriteRenderer>().bounds.size.x;
            }
            return total;
        }

        private int GetRequiredInstanceCount(Depth depth)
        {
            switch (depth)
            {
                case Depth.Far:     return 4;
                case Depth.Mid:     return 6;
                case Depth.Near:    return 8;
                case Depth.Foreground:
                case Depth.Level:
                    return 10;
                // Reached only for values outside the enum, such as a cast integer.
                default: throw new InvalidOperationException();
            }
        }

        private string GetSortingLayer(Depth depth)
        {
            switch (depth)
            {
                case Depth.Far:         return "BackgroundFar";
                case Depth.Mid:         return "BackgroundMid";
                case Depth.Near:        return "BackgroundNear";
                case Depth.Foreground:  return "Foreground";
                case Depth.Level:       return "Level";
                default: throw new InvalidOperationException();
            }
        }

        private void Spawn()
        {
            var instance = CreateInstance();
            var pos = instance.transform.position;
            instance.transform.position = new Vector2(GetNextSpawnPosition(), pos.y);
            Instances.Add(instance);
        }
    }
}
