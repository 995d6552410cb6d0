// Stand-in for the Unity engine: plain 2D physics, camera, rendering data with no drawing, sound, animation,
// the UI graphics and the Standard Assets' image-effect base that the scripts use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	/// <summary>Mass 1, no gravity; each physics step moves it by its velocity.</summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
			velocity = velocity + force * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1);
	}

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		internal Vector2 Center => transform.TransformPoint(offset);

		/// <summary>Whether it overlaps the circle at p of radius r; normal points from it toward p.</summary>
		internal virtual bool Overlaps(Vector2 p, float r, out Vector2 normal) { normal = Vector2.zero; return false; }

		/// <summary>Whether it overlaps the other; normal points from it toward the other.</summary>
		internal bool Overlaps(Collider2D other, out Vector2 normal)
		{
			if (other is CircleCollider2D c) return Overlaps(c.Center, c.Radius, out normal);
			if (!(this is CircleCollider2D d)) return ((BoxCollider2D)this).Overlaps((BoxCollider2D)other, out normal);
			bool hit = other.Overlaps(d.Center, d.Radius, out normal);
			normal = -normal;
			return hit;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal float Radius => radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
		internal override bool Overlaps(Vector2 p, float r, out Vector2 normal)
		{
			Vector2 d = p - Center;
			normal = d.normalized;
			return d.magnitude < Radius + r;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		Vector2 Half => new Vector2(size.x * Math.Abs(transform.lossyScale.x), size.y * Math.Abs(transform.lossyScale.y)) / 2;
		Vector2 AxisX => transform.rotation * Vector3.right;
		Vector2 AxisY => transform.rotation * Vector3.up;
		float Extent(Vector2 axis) => Half.x * Math.Abs(Vector2.Dot(AxisX, axis)) + Half.y * Math.Abs(Vector2.Dot(AxisY, axis));

		internal override bool Overlaps(Vector2 p, float r, out Vector2 normal)
		{
			Vector2 d = p - Center, h = Half;
			Vector2 nearest = Center + AxisX * Math.Clamp(Vector2.Dot(d, AxisX), -h.x, h.x) + AxisY * Math.Clamp(Vector2.Dot(d, AxisY), -h.y, h.y);
			Vector2 e = p - nearest;
			normal = (e.magnitude > 1e-5f ? e : d).normalized;
			return e.magnitude < r || e.magnitude < 1e-5f;
		}

		internal bool Overlaps(BoxCollider2D other, out Vector2 normal)
		{
			Vector2 d = other.Center - Center;
			normal = d.normalized;
			return new[] { AxisX, AxisY, other.AxisX, other.AxisY }.All(a => Math.Abs(Vector2.Dot(d, a)) < Extent(a) + other.Extent(a));
		}
	}

	/// <summary>A plain orthographic view along z; it draws nothing.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public int pixelWidth = 800, pixelHeight = 600;
		internal RenderTexture source = new RenderTexture(), destination = new RenderTexture();
		/// <summary>The camera tagged "MainCamera".</summary>
		public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");
		float Unit => 2 * orthographicSize / pixelHeight;

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - pixelWidth / 2f) * Unit, c.y + (p.y - pixelHeight / 2f) * Unit, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3((w.x - c.x) / Unit + pixelWidth / 2f, (w.y - c.y) / Unit + pixelHeight / 2f, w.z - c.z);
		}
	}

	public static class RectTransformUtility
	{
		/// <summary>With no camera the point's x and y are taken as they are.</summary>
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? worldPoint : cam.WorldToScreenPoint(worldPoint);
	}

	public class Shader : Object { }
	public class RenderTexture : Object { }
	public class Sprite : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : default;
		public void SetColor(string name, Color color) => colors[name] = color;
		public Vector4 GetVector(string name) => vectors.TryGetValue(name, out Vector4 v) ? v : default;
		public void SetVector(string name, Vector4 vector) => vectors[name] = vector;
	}

	/// <summary>There is no renderer: Blit copies no pixels.</summary>
	public static class Graphics
	{
		public static void Blit(RenderTexture source, RenderTexture dest) { }
		public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
	}

	public class Renderer : Component
	{
		Material _material;
		/// <summary>One material per renderer, made when first asked for.</summary>
		public Material material { get => _material ??= new Material(null); set => _material = value; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class AudioSource : Behaviour
	{
		bool paused;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; paused = false; }
		public void Pause() { paused = isPlaying; isPlaying = false; }
		public void UnPause() { isPlaying |= paused; paused = false; }
	}

	public class Animator : Behaviour
	{
		/// <summary>Stand-in only: the state last played.</summary>
		public string state { get; private set; }
		public void Play(string stateName) => state = stateName;
	}
}

namespace UnityEngine.Rendering
{
	/// <summary>Stand-in only: RGBEffect names this namespace and uses nothing of it.</summary>
	internal enum Unused { }
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		/// <summary>Applied at once.</summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => color.a = alpha;
		/// <summary>Applied at once.</summary>
		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) =>
			color = new Color(targetColor.r, targetColor.g, targetColor.b, useAlpha ? targetColor.a : color.a);
	}

	public class Image : Graphic { }

	public class Text : Graphic
	{
		public string text = "";
	}
}

namespace UnityStandardAssets.ImageEffects
{
	using UnityEngine;

	public class PostEffectsBase : MonoBehaviour
	{
		protected bool isSupported = true;
		protected bool CheckSupport(bool needDepth) => isSupported = true;

		/// <summary>A material of that shader, made once and kept; null with no shader, which is not supported.</summary>
		protected Material CheckShaderAndCreateMaterial(Shader s, Material m2Create)
		{
			if (!s)
			{
				isSupported = false;
				return null;
			}
			return m2Create && m2Create.shader == s ? m2Create : new Material(s);
		}

		protected void ReportAutoDisable()
		{
			Debug.LogWarning("Image effect " + GetType().Name + " is not supported here and has been disabled.");
			enabled = false;
		}

		public virtual bool CheckResources() => isSupported;
	}

	public class BloomOptimized : PostEffectsBase
	{
		public float intensity = 0.75f;
	}
}
