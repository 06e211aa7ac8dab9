/*
 * Stand-in of the Unity engine: the camera's perspective projection, box colliders and
 * Physics.Raycast, and meshes, renderers, materials and textures as plain data holders.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60.0f;
		public float orthographicSize = 5.0f;
		public Rect rect = new Rect(0, 0, 1, 1);

		/// <summary>The first camera on an active object.</summary>
		public static Camera main { get { return (Camera)FindObjectOfType(typeof(Camera)); } }
		public static Camera mainCamera { get { return main; } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(transform.position, Direction(position));
		}

		/// <summary>The world point at position.z in front of the camera, under that screen point.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + Direction(position) * position.z;
		}

		/// <summary>The screen point of a world point, with z its depth in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			float depth = Vector3.Dot(d, transform.forward);
			float nx = Vector3.Dot(d, transform.right) / (depth * HalfHeight() * Aspect());
			float ny = Vector3.Dot(d, transform.up) / (depth * HalfHeight());
			return new Vector3(
				rect.x * Screen.width + (nx + 1) * 0.5f * rect.width * Screen.width,
				rect.y * Screen.height + (ny + 1) * 0.5f * rect.height * Screen.height,
				depth);
		}

		float Aspect() { return rect.width * Screen.width / (rect.height * Screen.height); }

		/// <summary>Half the view's height one unit in front of the camera.</summary>
		float HalfHeight() { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		/// <summary>The direction through a screen point, one unit deep along the camera's forward.</summary>
		Vector3 Direction(Vector3 position)
		{
			float nx = (position.x - rect.x * Screen.width) / (rect.width * Screen.width) * 2 - 1;
			float ny = (position.y - rect.y * Screen.height) / (rect.height * Screen.height) * 2 - 1;
			return transform.forward + transform.right * (nx * HalfHeight() * Aspect()) + transform.up * (ny * HalfHeight());
		}
	}

	public class Collider : Component { }

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public static class Physics
	{
		/// <summary>The nearest box collider on an active object that the ray crosses.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (BoxCollider box in Object.FindObjectsOfType(typeof(BoxCollider)).Cast<BoxCollider>())
			{
				Transform t = box.transform;
				Vector3 scale = t.lossyScale;
				Vector3 half = Vector3.Scale(box.size, scale) * 0.5f;
				// The ray in the box's frame, unscaled, with the box centred on the origin.
				Quaternion inverse = Quaternion.Inverse(t.rotation);
				Vector3 o = inverse * (ray.origin - t.TransformPoint(box.center));
				Vector3 d = inverse * ray.direction;
				float near = 0, far = float.MaxValue;
				if (!Slab(o.x, d.x, Math.Abs(half.x), ref near, ref far)) continue;
				if (!Slab(o.y, d.y, Math.Abs(half.y), ref near, ref far)) continue;
				if (!Slab(o.z, d.z, Math.Abs(half.z), ref near, ref far)) continue;
				if (near < best)
				{
					best = near;
					hitInfo.collider = box;
					hitInfo.distance = near;
					hitInfo.point = ray.origin + ray.direction * near;
				}
			}
			return hitInfo.collider != null;
		}

		static bool Slab(float origin, float direction, float half, ref float near, ref float far)
		{
			if (Math.Abs(direction) < 1e-7f) return origin >= -half && origin <= half;
			float t1 = (-half - origin) / direction;
			float t2 = (half - origin) / direction;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public Vector3[] normals;
		public int[] triangles;
		public Vector2[] uv;

		public void Optimize() { }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
	}

	public class Material : Object
	{
		public Texture mainTexture;

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
		}
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		static readonly byte[] s_PngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>Reads the screen; the stand-in draws nothing, so the pixels stay blank.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { }

		public void Apply() { }

		/// <summary>A blank PNG of this texture's size.</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream png = new MemoryStream();
			png.Write(s_PngSignature, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, (uint)width);
			BigEndian(header, 4, (uint)height);
			header[8] = 8;  // bit depth
			header[9] = 6;  // RGBA
			Chunk(png, "IHDR", header);
			// Each row is a filter byte and width RGBA pixels, all zero.
			byte[] raw = new byte[(width * 4 + 1) * height];
			MemoryStream z = new MemoryStream();
			z.WriteByte(0x78);
			z.WriteByte(0x9C);
			using (DeflateStream deflate = new DeflateStream(z, CompressionLevel.Optimal, true))
			{
				deflate.Write(raw, 0, raw.Length);
			}
			byte[] adler = new byte[4];
			BigEndian(adler, 0, Adler32(raw));
			z.Write(adler, 0, 4);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		/// <summary>Takes the size of PNG bytes; false for anything else.</summary>
		public bool LoadImage(byte[] data)
		{
			int[] size = PngSize(data);
			if (size == null) return false;
			width = size[0];
			height = size[1];
			return true;
		}

		/// <summary>Width and height from a PNG's header, or null when the bytes are not a PNG.</summary>
		internal static int[] PngSize(byte[] data)
		{
			if (data == null || data.Length < 24 || !data.Take(8).SequenceEqual(s_PngSignature)) return null;
			return new[] { ReadBigEndian(data, 16), ReadBigEndian(data, 20) };
		}

		static void Chunk(Stream png, string type, byte[] data)
		{
			byte[] length = new byte[4];
			BigEndian(length, 0, (uint)data.Length);
			png.Write(length, 0, 4);
			byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			png.Write(body, 0, body.Length);
			byte[] crc = new byte[4];
			BigEndian(crc, 0, Crc32(body));
			png.Write(crc, 0, 4);
		}

		static uint Crc32(byte[] data)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in data)
			{
				crc ^= b;
				for (int k = 0; k < 8; ++k) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			return crc ^ 0xFFFFFFFF;
		}

		static uint Adler32(byte[] data)
		{
			uint a = 1, b = 0;
			foreach (byte d in data)
			{
				a = (a + d) % 65521;
				b = (b + a) % 65521;
			}
			return (b << 16) | a;
		}

		static void BigEndian(byte[] buffer, int offset, uint value)
		{
			for (int i = 0; i < 4; ++i) buffer[offset + i] = (byte)(value >> (24 - 8 * i));
		}

		static int ReadBigEndian(byte[] buffer, int offset)
		{
			return (buffer[offset] << 24) | (buffer[offset + 1] << 16) | (buffer[offset + 2] << 8) | buffer[offset + 3];
		}
	}
}
