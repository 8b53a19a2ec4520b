// Stand-in for the Unity engine: vectors, sprites, renderers, animation, camera and pointer events; nothing is drawn.
using System;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x + b.x, a.y + b.y);
		}

		public static Vector2 operator *(Vector2 a, float d)
		{
			return new Vector2(a.x * d, a.y * d);
		}

		public static implicit operator Vector3(Vector2 v)
		{
			return new Vector3(v.x, v.y);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y) : this(x, y, 0f)
		{
		}

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static implicit operator Vector2(Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}
	}

	public struct Bounds
	{
		public Vector3 size;
	}

	/// <summary>
	/// A blank placeholder of the given size.
	/// </summary>
	public class Sprite : Object
	{
		public readonly float width;
		public readonly float height;

		public Sprite(float width, float height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;

		public string sortingLayerName;

		public bool enabled = true;

		public Bounds bounds
		{
			get { return new Bounds { size = sprite == null ? new Vector3(0f, 0f) : new Vector3(sprite.width, sprite.height) }; }
		}
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
	}

	public class Animator : Behaviour
	{
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			// Unity returns the first enabled camera tagged MainCamera; this stub takes the first
			// camera on an active object, with no tag or enabled check.
			get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(); }
		}
	}

	public class HideInInspector : Attribute
	{
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
	}

	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}
