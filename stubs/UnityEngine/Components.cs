// Stand-in for Unity's built-in components and assets: physics bodies and colliders (no solver: queries find nothing,
// collisions come only as messages sent by the host), camera, renderers, materials, textures, audio, particles, legacy
// animation, lights and lines. They keep their state; nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }
	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

	public partial class Rigidbody : Component
	{
		bool m_sleeping;
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public bool freezeRotation { get; set; }
		public bool detectCollisions { get; set; } = true;
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public float maxAngularVelocity { get; set; } = 7f;
		public Vector3 centerOfMass { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }
		public CollisionDetectionMode collisionDetectionMode { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion r) { transform.rotation = r; }
		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
		/// <summary>
		/// Unlike Unity, which applies a force at the next physics step, this stub changes velocity
		/// at once. Forces are summed straight into velocity: Force adds f·fixedDeltaTime/mass,
		/// Impulse adds f/mass, and VelocityChange (the default branch) adds f as is.
		/// </summary>
		public void AddForce(Vector3 f, ForceMode mode)
		{
			if (isKinematic) return;
			m_sleeping = false;
			switch (mode)
			{
				case ForceMode.Force: velocity += f * (Time.fixedDeltaTime / mass); break;
				case ForceMode.Acceleration: velocity += f * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += f / mass; break;
				default: velocity += f; break;
			}
		}
		public void AddRelativeForce(Vector3 f, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(f), mode); }
		/// <summary>
		/// Unity divides torque by the body's inertia tensor, but this stub has no inertia: Impulse
		/// and VelocityChange add t to angularVelocity directly, and Force and Acceleration both
		/// add t·fixedDeltaTime.
		/// </summary>
		public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force) { if (!isKinematic) angularVelocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? t : t * Time.fixedDeltaTime; }
		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z)); }
		/// <summary>
		/// In Unity, upwards shifts the apparent explosion centre downward. Here it adds an up
		/// vector to the push direction. Distance is measured to the transform's position rather
		/// than to a collider, and falloff is linear to zero at radius.
		/// </summary>
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwards = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 d = transform.position - position;
			if (d.magnitude > radius) return;
			AddForce((d.normalized + Vector3.up * upwards) * force * (1f - d.magnitude / Mathf.Max(radius, 0.0001f)), mode);
		}
		public void Sleep() { m_sleeping = true; velocity = Vector3.zero; angularVelocity = Vector3.zero; }
		public void WakeUp() { m_sleeping = false; }
		public bool IsSleeping() { return m_sleeping; }
	}

	public partial class PhysicMaterial : Object { public float bounciness { get; set; } public float dynamicFriction { get; set; } public float staticFriction { get; set; } }

	public partial class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public PhysicMaterial material { get; set; }
		public PhysicMaterial sharedMaterial { get; set; }
		public Rigidbody attachedRigidbody { get { Component c = GetComponentInParent(typeof(Rigidbody)); return (Rigidbody)c; } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
		public Vector3 ClosestPointOnBounds(Vector3 p) { return bounds.ClosestPoint(p); }
		/// <summary>
		/// Unity tests the ray against this collider, but this stub never reports a hit.
		/// </summary>
		public bool Raycast(Ray ray, out RaycastHit hit, float distance) { hit = new RaycastHit(); return false; }
	}
	public partial class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		/// <summary>
		/// Unity's bounds enclose the rotated box. Here rotation is ignored, and the box is only
		/// the size scaled per axis by lossyScale.
		/// </summary>
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
	}
	public partial class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		/// <summary>
		/// Unity scales the radius by the largest axis of the scale, but this stub scales each axis
		/// separately, so a non-uniform scale gives a non-cubic box.
		/// </summary>
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), transform.lossyScale * radius * 2f); } }
	}
	public partial class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;
	}
	public partial class MeshCollider : Collider { public bool convex { get; set; } public Mesh sharedMesh { get; set; } }
	public partial class CharacterController : Collider
	{
		/// <summary>
		/// Unity sets isGrounded from the last Move's collisions. Here it holds whatever was set,
		/// starting true, because Move never touches it.
		/// </summary>
		public bool isGrounded { get; set; } = true;
		public Vector3 velocity { get; set; }
		public float height { get; set; } = 2f;
		public float radius { get; set; } = 0.5f;
		public Vector3 center { get; set; }
		/// <summary>
		/// Unity stops the motion at colliders. Here the full motion is applied and None is
		/// returned.
		/// </summary>
		public CollisionFlags Move(Vector3 motion) { transform.position += motion; velocity = motion / Mathf.Max(Time.deltaTime, 0.0001f); return CollisionFlags.None; }
		/// <summary>
		/// Unity's SimpleMove ignores the y speed and applies gravity, but this stub moves along
		/// all three axes and adds no gravity.
		/// </summary>
		public bool SimpleMove(Vector3 speed) { transform.position += speed * Time.deltaTime; return true; }
	}
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public partial struct ContactPoint { public Vector3 point { get; set; } public Vector3 normal { get; set; } public Collider thisCollider { get; set; } public Collider otherCollider { get; set; } }

	public partial class Collision
	{
		public Collider collider { get; set; }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Vector3 relativeVelocity { get; set; }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
		public Vector3 impulse { get; set; }
	}

	public partial struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Vector2 textureCoord { get; set; }
		public int triangleIndex { get; set; }
	}

	public partial struct LayerMask
	{
		static readonly string[] s_names = new string[32];
		static LayerMask() { s_names[0] = "Default"; s_names[1] = "TransparentFX"; s_names[2] = "Ignore Raycast"; s_names[4] = "Water"; s_names[5] = "UI"; }
		int m_mask;
		public int value { get { return m_mask; } set { m_mask = value; } }
		public static implicit operator int(LayerMask m) { return m.m_mask; }
		public static implicit operator LayerMask(int i) { return new LayerMask { m_mask = i }; }
		public static int NameToLayer(string name) { int i = Array.IndexOf(s_names, name); return i; }
		public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? s_names[layer] ?? "" : ""; }
		public static int GetMask(params string[] names) { int m = 0; foreach (string n in names) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
		// The host's part: a project's layer names, as its settings would hold them.
		public static void set_layer_name(int layer, string name) { s_names[layer] = name; }
	}

	public static partial class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;
		public const int IgnoreRaycastLayer = 4;
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		public static bool Raycast(Vector3 origin, Vector3 direction) { return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int mask) { return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { hit = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) { hit = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int mask) { hit = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int mask, QueryTriggerInteraction q) { hit = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray) { return false; }
		public static bool Raycast(Ray ray, float distance) { return false; }
		public static bool Raycast(Ray ray, float distance, int mask) { return false; }
		public static bool Raycast(Ray ray, out RaycastHit hit) { hit = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { hit = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int mask) { hit = new RaycastHit(); return false; }
		public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int mask) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int mask) { return new RaycastHit[0]; }
		public static bool Linecast(Vector3 a, Vector3 b) { return false; }
		public static bool Linecast(Vector3 a, Vector3 b, int mask) { return false; }
		public static bool Linecast(Vector3 a, Vector3 b, out RaycastHit hit) { hit = new RaycastHit(); return false; }
		public static bool Linecast(Vector3 a, Vector3 b, out RaycastHit hit, int mask) { hit = new RaycastHit(); return false; }
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float distance) { hit = new RaycastHit(); return false; }
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float distance, int mask) { hit = new RaycastHit(); return false; }
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hit, float distance) { hit = new RaycastHit(); return false; }
		public static bool CapsuleCast(Vector3 a, Vector3 b, float radius, Vector3 direction, out RaycastHit hit, float distance) { hit = new RaycastHit(); return false; }
		public static Collider[] OverlapSphere(Vector3 position, float radius) { return new Collider[0]; }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int mask) { return new Collider[0]; }
		public static bool CheckSphere(Vector3 position, float radius) { return false; }
		public static bool CheckSphere(Vector3 position, float radius, int mask) { return false; }
		public static bool CheckCapsule(Vector3 a, Vector3 b, float radius) { return false; }
		public static bool CheckCapsule(Vector3 a, Vector3 b, float radius, int mask) { return false; }
		public static void IgnoreCollision(Collider a, Collider b) { }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore) { }
		public static void IgnoreLayerCollision(int a, int b) { }
		public static void IgnoreLayerCollision(int a, int b, bool ignore) { }
	}

	public partial class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
		public Vector3 anchor { get; set; }
		public Vector3 connectedAnchor { get; set; }
		public Vector3 axis { get; set; }
		public float breakForce { get; set; } = Mathf.Infinity;
		public float breakTorque { get; set; } = Mathf.Infinity;
		public bool autoConfigureConnectedAnchor { get; set; } = true;
		public bool enableCollision { get; set; }
	}
	public partial class CharacterJoint : Joint { public Vector3 swingAxis { get; set; } }
	public partial class HingeJoint : Joint { public bool useSpring { get; set; } public bool useMotor { get; set; } public bool useLimits { get; set; } }
	public partial class FixedJoint : Joint { }
	public partial class SpringJoint : Joint { public float spring { get; set; } public float damper { get; set; } public float minDistance { get; set; } public float maxDistance { get; set; } }
	public partial class ConfigurableJoint : Joint { }

	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public partial class Camera : Behaviour
	{
		public static Camera main { get { return (Camera)FindObjectsOfType(typeof(Camera)).FirstOrDefault(c => ((Camera)c).CompareTag("MainCamera") && ((Camera)c).enabled); } }
		public static Camera current { get { return main; } }
		public static Camera[] allCameras { get { return FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }
		public static int allCamerasCount { get { return allCameras.Length; } }
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public int eventMask { get; set; } = -1;
		public Color backgroundColor { get; set; }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture { get; set; }
		public bool useOcclusionCulling { get; set; }
		/// <summary>
		/// Unity lets a script override aspect, but here the setter is ignored and aspect always
		/// comes from pixelWidth/pixelHeight.
		/// </summary>
		public float aspect { get { return (float)pixelWidth / pixelHeight; } set { } }
		public int pixelWidth { get { return Mathf.RoundToInt(Screen.width * rect.width); } }
		public int pixelHeight { get { return Mathf.RoundToInt(Screen.height * rect.height); } }
		public Rect pixelRect { get { return new Rect(0, 0, pixelWidth, pixelHeight); } set { } }
		public void Render() { }
		public void ResetAspect() { }

		float half_height(float depth) { return orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = transform.InverseTransformPoint(p);
			float z = local.z, h = half_height(orthographic ? 1f : Mathf.Max(Mathf.Abs(z), 1e-5f)), w = h * aspect;
			return new Vector3(local.x / w * 0.5f + 0.5f, local.y / h * 0.5f + 0.5f, z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = half_height(orthographic ? 1f : v.z), w = h * aspect;
			return transform.TransformPoint(new Vector3((v.x - 0.5f) * 2f * w, (v.y - 0.5f) * 2f * h, v.z));
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z); }
		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
			Vector3 far = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane + 1f));
			return new Ray(near, far - near);
		}
		public Ray ViewportPointToRay(Vector3 v) { return ScreenPointToRay(ViewportToScreenPoint(v)); }
	}

	public partial class Shader : Object
	{
		/// <summary>
		/// Unity returns null for a shader name it cannot find, but this stub always returns a new
		/// Shader with that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static int PropertyToID(string name) { return name.GetHashCode(); }
		public int renderQueue { get; set; } = 2000;
	}

	public partial class Texture : Object
	{
		public int width { get; set; } = 1;
		public int height { get; set; } = 1;
		public TextureWrapMode wrapMode { get; set; }
		public FilterMode filterMode { get; set; }
		public int anisoLevel { get; set; }
	}
	public enum TextureWrapMode { Repeat, Clamp }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public partial class Texture2D : Texture
	{
		Color[] m_pixels;
		public Texture2D() : this(1, 1) { }
		public Texture2D(int w, int h) { width = w; height = h; m_pixels = new Color[w * h]; }
		public Texture2D(int w, int h, TextureFormat format, bool mip) : this(w, h) { }
		/// <summary>
		/// Reads are clamped to the edge whatever wrapMode is, whereas Unity repeats with Repeat.
		/// </summary>
		public Color GetPixel(int x, int y) { return m_pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) m_pixels[y * width + x] = c; }
		public Color[] GetPixels() { return (Color[])m_pixels.Clone(); }
		public void SetPixels(Color[] c) { m_pixels = (Color[])c.Clone(); }
		public void Apply() { }
		public void Apply(bool mip) { }
		public void ReadPixels(Rect r, int x, int y) { }
		public void ReadPixels(Rect r, int x, int y, bool mip) { }
		public bool Resize(int w, int h) { width = w; height = h; m_pixels = new Color[w * h]; return true; }
		/// <summary>
		/// Unity decodes the image and resizes the texture, but this stub only reports whether data
		/// is non-empty and leaves size and pixels unchanged.
		/// </summary>
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
		/// <summary>
		/// Unity returns the encoded image, but this stub returns an empty array.
		/// </summary>
		public byte[] EncodeToPNG() { return new byte[0]; }
		/// <summary>
		/// Unity returns a shared texture of white or black, but each read here gives a fresh 4×4
		/// texture holding default Color values, the same for both.
		/// </summary>
		public static Texture2D whiteTexture { get { return new Texture2D(4, 4); } }
		public static Texture2D blackTexture { get { return new Texture2D(4, 4); } }
	}
	public partial class RenderTexture : Texture
	{
		public RenderTexture() { }
		public RenderTexture(int w, int h, int depth) { width = w; height = h; }
		public static RenderTexture active { get; set; }
		public bool Create() { return true; }
		public void Release() { }
	}
	public partial class Sprite : Object
	{
		public Texture2D texture { get; set; }
		public Rect rect { get; set; }
		public Bounds bounds { get; set; }
		public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) { return new Sprite { texture = t, rect = r }; }
	}

	public partial class Material : Object
	{
		Dictionary<string, object> m_values = new Dictionary<string, object>();
		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; m_values = new Dictionary<string, object>(source.m_values); name = source.name; }
		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		/// <summary>
		/// Unlike Unity, this offset is not linked to SetTextureOffset("_MainTex"), which stores
		/// under a separate "_ST" key.
		/// </summary>
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
		public int renderQueue { get; set; } = 2000;
		/// <summary>
		/// Unity checks the shader for the property, but this stub always answers true.
		/// </summary>
		public bool HasProperty(string name) { return true; }
		public void SetColor(string name, Color c) { m_values[name] = c; }
		public Color GetColor(string name) { object v; return m_values.TryGetValue(name, out v) && v is Color ? (Color)v : Color.white; }
		public void SetFloat(string name, float f) { m_values[name] = f; }
		/// <summary>
		/// Values set by id are stored under the id's decimal text, so GetFloat with the property's
		/// name does not find them, unlike Unity, where id and name address one property.
		/// </summary>
		public void SetFloat(int id, float f) { m_values[id.ToString()] = f; }
		public float GetFloat(string name) { object v; return m_values.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
		public void SetInt(string name, int i) { m_values[name] = (float)i; }
		public int GetInt(string name) { return (int)GetFloat(name); }
		public void SetVector(string name, Vector4 v) { m_values[name] = v; }
		public Vector4 GetVector(string name) { object v; return m_values.TryGetValue(name, out v) && v is Vector4 ? (Vector4)v : Vector4.zero; }
		public void SetTexture(string name, Texture t) { m_values[name] = t; }
		public Texture GetTexture(string name) { object v; return m_values.TryGetValue(name, out v) ? v as Texture : null; }
		public void SetTextureOffset(string name, Vector2 o) { m_values[name + "_ST"] = o; }
		public Vector2 GetTextureOffset(string name) { object v; return m_values.TryGetValue(name + "_ST", out v) && v is Vector2 ? (Vector2)v : Vector2.zero; }
		/// <summary>
		/// The scale is dropped here, and mainTextureScale is not changed.
		/// </summary>
		public void SetTextureScale(string name, Vector2 s) { }
		public void CopyPropertiesFromMaterial(Material m) { m_values = new Dictionary<string, object>(m.m_values); }
	}

	public partial class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Bounds bounds { get; set; }
		public int vertexCount { get { return vertices.Length; } }
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; }
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
	}
	public partial class MeshFilter : Component { public Mesh mesh { get; set; } = new Mesh(); public Mesh sharedMesh { get { return mesh; } set { mesh = value; } } }

	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
	public partial class Renderer : Component
	{
		Material[] m_materials = new Material[] { new Material() };
		public bool enabled { get; set; } = true;
		/// <summary>
		/// Unity means seen by some camera, but here it is only enabled and active in the
		/// hierarchy.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		/// <summary>
		/// Unity's material getter makes a per-renderer copy, but here material and sharedMaterial
		/// are the same instance, so a change shows on every renderer sharing it.
		/// </summary>
		public Material material { get { return m_materials.Length > 0 ? m_materials[0] : null; } set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; } }
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return m_materials; } set { m_materials = value; } }
		public Material[] sharedMaterials { get { return m_materials; } set { m_materials = value; } }
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
		public ShadowCastingMode shadowCastingMode { get; set; }
	}
	public partial class MeshRenderer : Renderer { }
	public partial class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } public Transform[] bones { get; set; } = new Transform[0]; }
	public partial class SpriteRenderer : Renderer { public Sprite sprite { get; set; } public Color color { get; set; } = Color.white; public bool flipX { get; set; } public bool flipY { get; set; } }
	public partial class TrailRenderer : Renderer { public float time { get; set; } public float startWidth { get; set; } public float endWidth { get; set; } public void Clear() { } }
	public partial class LineRenderer : Renderer
	{
		Vector3[] m_positions = new Vector3[0];
		public bool useWorldSpace { get; set; } = true;
		public int positionCount { get { return m_positions.Length; } set { Array.Resize(ref m_positions, value); } }
		public int numPositions { get { return positionCount; } set { positionCount = value; } }
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public void SetVertexCount(int count) { positionCount = count; }
		public void SetPosition(int index, Vector3 p) { m_positions[index] = p; }
		public Vector3 GetPosition(int index) { return m_positions[index]; }
		public void SetPositions(Vector3[] p) { m_positions = (Vector3[])p.Clone(); }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public enum LightType { Spot, Directional, Point, Area }
	public enum LightShadows { None, Hard, Soft }
	public partial class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
		public Color color { get; set; } = Color.white;
		public float range { get; set; } = 10f;
		public float spotAngle { get; set; } = 30f;
		public LightType type { get; set; } = LightType.Point;
		public LightShadows shadows { get; set; }
		public int cullingMask { get; set; } = -1;
	}
	public partial class Projector : Behaviour { public Material material { get; set; } public float fieldOfView { get; set; } = 60f; public float orthographicSize { get; set; } = 2f; public bool orthographic { get; set; } }

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }
	public partial class AudioClip : Object
	{
		public float length { get; set; } = 1f;
		public int samples { get; set; }
		public int channels { get; set; } = 1;
		public int frequency { get; set; } = 44100;
		public bool isReadyToPlay { get { return true; } }
	}
	public partial class AudioSource : Behaviour
	{
		float m_started_at = -1f;
		bool m_paused;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool ignoreListenerPause { get; set; }
		public bool ignoreListenerVolume { get; set; }
		public bool bypassEffects { get; set; }
		public float spatialBlend { get; set; }
		public float panStereo { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public int priority { get; set; } = 128;
		public float dopplerLevel { get; set; } = 1f;
		public AudioRolloffMode rolloffMode { get; set; }
		public AudioClip LastOneShot { get; private set; }
		/// <summary>
		/// Unity keeps the position while paused, but here time reads 0 whenever isPlaying is
		/// false, paused included.
		/// </summary>
		public float time { get { return isPlaying ? Time.time - m_started_at : 0f; } set { m_started_at = Time.time - value; } }
		public bool isPlaying { get { return m_started_at >= 0f && !m_paused && clip != null && (loop || Time.time - m_started_at < clip.length / Mathf.Max(Mathf.Abs(pitch), 0.01f)); } }
		public void Play() { m_started_at = Time.time; m_paused = false; }
		/// <summary>
		/// The delay argument is ignored here, and play starts at once.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { m_started_at = Time.time + delay; m_paused = false; }
		public void PlayOneShot(AudioClip c) { LastOneShot = c; }
		public void PlayOneShot(AudioClip c, float volume) { LastOneShot = c; }
		public void Stop() { m_started_at = -1f; m_paused = false; }
		public void Pause() { m_paused = true; }
		public void UnPause() { m_paused = false; }
		/// <summary>
		/// Unity plays the clip from a temporary object, but these do nothing here.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip c, Vector3 p) { }
		public static void PlayClipAtPoint(AudioClip c, Vector3 p, float volume) { }
	}
	public partial class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public enum ParticleSystemSimulationSpace { Local, World }
	public partial class ParticleSystem : Component
	{
		bool m_playing;
		float m_play_time;
		public bool playOnAwake { get; set; } = true;
		public bool loop { get; set; } = true;
		public float duration { get; set; } = 5f;
		public bool enableEmission { get; set; } = true;
		public float emissionRate { get; set; } = 10f;
		public Color startColor { get; set; } = Color.white;
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;
		public float startLifetime { get; set; } = 5f;
		public float startDelay { get; set; }
		public float startRotation { get; set; }
		public float gravityModifier { get; set; }
		public float playbackSpeed { get; set; } = 1f;
		public int maxParticles { get; set; } = 1000;
		public float time { get { return m_playing ? Time.time - m_play_time : 0f; } set { } }
		public int particleCount { get; private set; }
		public ParticleSystemSimulationSpace simulationSpace { get; set; }
		public bool isPlaying { get { return m_playing && (loop || Time.time - m_play_time < duration + startLifetime); } }
		public bool isStopped { get { return !isPlaying; } }
		public bool isPaused { get; private set; }
		public bool IsAlive() { return isPlaying; }
		public bool IsAlive(bool with_children) { return isPlaying; }
		ParticleSystem[] children(bool with_children) { return with_children ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
		public void Play() { Play(true); }
		public void Play(bool with_children) { foreach (ParticleSystem p in children(with_children)) { p.m_playing = true; p.isPaused = false; p.m_play_time = Time.time; } }
		public void Stop() { Stop(true); }
		public void Stop(bool with_children) { foreach (ParticleSystem p in children(with_children)) p.m_playing = false; }
		public void Pause() { Pause(true); }
		public void Pause(bool with_children) { foreach (ParticleSystem p in children(with_children)) p.isPaused = true; }
		public void Clear() { Clear(true); }
		public void Clear(bool with_children) { foreach (ParticleSystem p in children(with_children)) p.particleCount = 0; }
		/// <summary>
		/// Unity's count falls as particles expire, but this stub only sums emitted counts until
		/// Clear, and it counts even when the system is not playing.
		/// </summary>
		public void Emit(int count) { particleCount += count; }
		public void Simulate(float t) { }
		public void Simulate(float t, bool with_children, bool restart) { }
	}
	public partial class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
		public bool enabled { get; set; } = true;
		public float minSize { get; set; } = 0.1f;
		public float maxSize { get; set; } = 0.1f;
		public float minEmission { get; set; } = 50f;
		public float maxEmission { get; set; } = 50f;
		public int particleCount { get; private set; }
		public void Emit() { particleCount++; }
		public void Emit(int count) { particleCount += count; }
		public void ClearParticles() { particleCount = 0; }
	}
	public partial class ParticleAnimator : Component { public bool autodestruct { get; set; } }
	public partial class ParticleRenderer : Renderer { }

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum AnimationBlendMode { Blend, Additive }
	public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers }

	public partial class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public float frameRate { get; set; } = 30f;
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; } = true;
		public void SampleAnimation(GameObject go, float time) { }
	}

	public partial class AnimationState
	{
		internal Animation m_owner;
		internal float m_started_at;
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public bool enabled { get; set; }
		public float weight { get; set; }
		public float speed { get; set; } = 1f;
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationBlendMode blendMode { get; set; }
		public float length { get { return clip != null ? clip.length : 1f; } }
		internal float m_held_time;
		// A state at speed 0 holds the time it was set to, as Unity's does (the claw scrubs its close clip this way).
		public float time { get { return !enabled ? 0f : speed == 0f ? m_held_time : (Time.time - m_started_at) * speed; } set { m_held_time = value; m_started_at = Time.time - value / (speed == 0f ? 1f : speed); } }
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
		public float normalizedSpeed { get { return speed / length; } set { speed = value * length; } }
		public void AddMixingTransform(Transform t) { }
		public void AddMixingTransform(Transform t, bool recursive) { }
		internal bool playing { get { return enabled && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever || (clip != null && (clip.wrapMode == WrapMode.Loop || clip.wrapMode == WrapMode.PingPong)) || time < length); } }
	}

	// Legacy animation: clips play over time and finish after their length; nothing moves.
	public partial class Animation : Behaviour, IEnumerable
	{
		Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public bool animatePhysics { get; set; }
		public AnimationCullingType cullingType { get; set; }
		public int GetClipCount() { return m_states.Count; }

		/// <summary>
		/// Unity returns null for a name with no clip, but this stub creates and stores a state for
		/// any non-null name.
		/// </summary>
		public AnimationState this[string name] { get { return state(name); } }
		AnimationState state(string name)
		{
			if (name == null) return null;
			AnimationState s;
			if (!m_states.TryGetValue(name, out s))
			{
				AnimationClip c = clip != null && clip.name == name ? clip : new AnimationClip { name = name };
				s = new AnimationState { m_owner = this, name = name, clip = c, wrapMode = wrapMode };
				m_states[name] = s;
			}
			return s;
		}
		public IEnumerator GetEnumerator() { return m_states.Values.ToList().GetEnumerator(); }
		public void AddClip(AnimationClip c, string name) { AnimationState s = state(name); s.clip = c; }
		public void AddClip(AnimationClip c, string name, int first, int last) { AddClip(c, name); }
		public void RemoveClip(string name) { m_states.Remove(name); }
		public void RemoveClip(AnimationClip c) { foreach (var k in m_states.Where(kv => kv.Value.clip == c).Select(kv => kv.Key).ToList()) m_states.Remove(k); }
		public AnimationClip GetClip(string name) { AnimationState s; return m_states.TryGetValue(name, out s) ? s.clip : null; }
		public bool isPlaying { get { return m_states.Values.Any(s => s.playing); } }
		public bool IsPlaying(string name) { AnimationState s; return m_states.TryGetValue(name, out s) && s.playing; }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		/// <summary>
		/// Unity returns false for an unknown clip, but here state() creates one, so this always
		/// returns true.
		/// </summary>
		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = state(name);
			foreach (AnimationState o in m_states.Values) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) o.enabled = false;
			s.enabled = true; s.weight = 1f; s.m_started_at = Time.time;
			return true;
		}
		/// <summary>
		/// There is no fading here: each CrossFade starts its state at once, as Play does.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fade) { Play(name); }
		public void CrossFade(string name, float fade, PlayMode mode) { Play(name, mode); }
		public void Blend(string name) { Blend(name, 1f, 0.3f); }
		public void Blend(string name, float target) { Blend(name, target, 0.3f); }
		public void Blend(string name, float target, float fade) { AnimationState s = state(name); if (!s.enabled) { s.enabled = true; s.m_started_at = Time.time; } s.weight = target; }
		/// <summary>
		/// Unity waits for the current animation to finish, but here the queued state starts
		/// playing at once.
		/// </summary>
		public AnimationState PlayQueued(string name) { Play(name); return state(name); }
		public AnimationState PlayQueued(string name, QueueMode mode) { return PlayQueued(name); }
		public AnimationState CrossFadeQueued(string name) { return PlayQueued(name); }
		public AnimationState CrossFadeQueued(string name, float fade) { return PlayQueued(name); }
		public AnimationState CrossFadeQueued(string name, float fade, QueueMode mode) { return PlayQueued(name); }
		public void Stop() { foreach (AnimationState s in m_states.Values) s.enabled = false; }
		public void Stop(string name) { AnimationState s; if (m_states.TryGetValue(name, out s)) s.enabled = false; }
		public void Rewind() { foreach (AnimationState s in m_states.Values) s.m_started_at = Time.time; }
		public void Rewind(string name) { state(name).m_started_at = Time.time; }
		public void Sample() { }
		void Awake() { if (playAutomatically && clip != null) Play(); }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32, Exclaim = 33, DoubleQuote = 34, Hash = 35,
		Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41, Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307,
		LeftAlt = 308, LeftCommand = 310, LeftApple = 310, RightCommand = 309, RightApple = 309, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6, JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3
	}
}
