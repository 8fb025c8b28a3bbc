// Stand-in for Unity's Camera, renderers, materials, textures and lightmaps (engine stand-in): camera projection math against Screen; the rest are inert data holders (no rendering).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		float fixedAspect;

		public static Camera main
		{
			get
			{
				foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = g.GetComponent<Camera>();
					if (c != null && c.enabled)
						return c;
				}
				return null;
			}
		}

		public float pixelWidth { get { return Math.Max(1f, rect.width * Screen.width); } }
		public float pixelHeight { get { return Math.Max(1f, rect.height * Screen.height); } }
		public float aspect { get { return fixedAspect > 0f ? fixedAspect : pixelWidth / pixelHeight; } set { fixedAspect = value; } }

		float Half(float z)
		{
			return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Quaternion q = transform.rotation;
			Vector3 d = position - transform.position;
			Vector3 l = new Vector3(Vector3.Dot(d, q * Vector3.right), Vector3.Dot(d, q * Vector3.up), Vector3.Dot(d, q * Vector3.forward));
			float h = Half(l.z);
			return new Vector3(0.5f + l.x / (2f * h * aspect), 0.5f + l.y / (2f * h), l.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = Half(position.z);
			return transform.position + transform.rotation * new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(rect.x * Screen.width + v.x * pixelWidth, rect.y * Screen.height + v.y * pixelHeight, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3((position.x - rect.x * Screen.width) / pixelWidth, (position.y - rect.y * Screen.height) / pixelHeight, position.z));
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 o = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(o, orthographic ? transform.forward : (o - transform.position).normalized);
		}
	}

	/// <summary>
	/// Nothing is drawn, unlike Unity. bounds comes from the settable localBounds box rather than
	/// from a mesh.
	/// </summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		public Bounds localBounds = new Bounds(Vector3.zero, Vector3.one);
		[SerializeField] Material[] shared = new Material[1];
		bool own;

		public Bounds bounds { get { return Physics.Box(transform, localBounds.center, localBounds.size); } }
		public Material sharedMaterial { get { return shared.Length > 0 ? shared[0] : null; } set { shared = new Material[] { value }; own = false; } }
		public Material[] sharedMaterials { get { return shared; } set { shared = value; own = false; } }
		public Material material { get { Material[] m = materials; return m.Length > 0 ? m[0] : null; } set { shared = new Material[] { value }; own = true; } }

		public Material[] materials
		{
			get
			{
				if (!own)
				{
					Material[] m = new Material[shared.Length];
					for (int i = 0; i < m.Length; i++)
						m[i] = shared[i] != null ? new Material(shared[i]) : new Material();
					shared = m;
					own = true;
				}
				return shared;
			}
			set
			{
				shared = value;
				own = true;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
		Dictionary<string, float> floats = new Dictionary<string, float>();

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			floats = new Dictionary<string, float>(source.floats);
		}

		public float GetFloat(string propertyName)
		{
			float v;
			floats.TryGetValue(propertyName, out v);
			return v;
		}

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}

		/// <summary>
		/// The offset is never stored in this stub, unlike Unity, where it shifts the texture on
		/// the material.
		/// </summary>
		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
		}

		/// <summary>
		/// The scale is never stored in this stub, unlike Unity, where it tiles the texture on the
		/// material.
		/// </summary>
		public void SetTextureScale(string propertyName, Vector2 scale)
		{
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D()
		{
		}

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class LightmapData
	{
		public Texture2D lightmapFar;
		public Texture2D lightmapNear;
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps = new LightmapData[0];
	}
}
