// Stand-in for the Unity engine, written from how this game's scripts call it:
// cameras, renderers, texts, sound, colliders and the ray casts against them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;

		// the active camera whose object is tagged MainCamera
		public static Camera main => GameObject.scene.Where(o => o.activeInHierarchy && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault();

		float aspect => Screen.width / (float)Screen.height;
		float tanHalfFov => (float)Math.Tan(fieldOfView * Math.PI / 360);

		/// <summary>
		/// This stub always casts a perspective ray from fieldOfView, even when orthographic is
		/// set, and ViewportToWorldPoint always uses orthographicSize; Unity chooses the projection
		/// by the orthographic flag.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 point)
		{
			Vector3 local = new Vector3((2f * point.x / Screen.width - 1f) * tanHalfFov * aspect, (2f * point.y / Screen.height - 1f) * tanHalfFov, 1f);
			return new Ray(transform.position, transform.rotation * local);
		}

		public Vector3 WorldToScreenPoint(Vector3 point)
		{
			Vector3 local = transform.rotation.inverse * (point - transform.position);
			return new Vector3((local.x / (local.z * tanHalfFov * aspect) + 1f) / 2f * Screen.width, (local.y / (local.z * tanHalfFov) + 1f) / 2f * Screen.height, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 point)
		{
			Vector3 local = new Vector3((point.x - 0.5f) * 2f * orthographicSize * aspect, (point.y - 0.5f) * 2f * orthographicSize, point.z);
			return transform.position + transform.rotation * local;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class LineRenderer : Renderer
	{
		public Color startColor, endColor;
		public float startWidth, endWidth;
		public Vector3[] positions = new Vector3[0];

		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetVertexCount(int count) { if (positions.Length != count) positions = new Vector3[count]; }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class TrailRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class Sprite : Object { }

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class AudioSource : Behaviour
	{
		public bool mute;
	}

	public class Collider : Component { }

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class CapsuleCollider : Collider
	{
		public float height = 2f;
		public float radius = 0.5f;
	}

	public static class Physics
	{
		// the nearest active sphere collider, on a layer in the mask, that the ray meets within maxDistance
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			float nearest = maxDistance;
			foreach (GameObject o in GameObject.scene.Where(o => o.activeInHierarchy && (layerMask & 1 << o.layer) != 0)) {
				foreach (SphereCollider sphere in o.components.OfType<SphereCollider>()) {
					Vector3 toOrigin = ray.origin - sphere.transform.position;
					float along = Vector3.Dot(toOrigin, ray.direction);
					float discriminant = along * along - Vector3.Dot(toOrigin, toOrigin) + sphere.radius * sphere.radius;
					float distance = discriminant < 0f ? -1f : -along - (float)Math.Sqrt(discriminant);
					if (distance < 0f && discriminant >= 0f) {
						distance = -along + (float)Math.Sqrt(discriminant);
					}
					if (distance >= 0f && distance <= nearest) {
						nearest = distance;
						hit.collider = sphere;
					}
				}
			}
			return hit.collider != null;
		}
	}

	public struct LayerMask
	{
		// the layers that the project defines, by name
		public static Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };

		public static int NameToLayer(string name) => layers.TryGetValue(name, out int layer) ? layer : -1;
	}
}
