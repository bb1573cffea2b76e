/*
 * Stand-in for Unity's math types (not rebuilt): vectors, a z-only rotation, colours, bounds,
 * planes, the camera frustum test, HTML colour parsing and a seeded Random.
 */
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0, 0); } }

		public static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }

		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		/// <summary>
		/// Unlike Unity's Vector3.Lerp, t is not clamped to 0..1, so t = 2 extrapolates past b.
		/// </summary>
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		internal static Vector3 RotateZ(Vector3 v, float degrees)
		{
			double r = degrees * Math.PI / 180;
			return new Vector3((float)(v.x * Math.Cos(r) - v.y * Math.Sin(r)), (float)(v.x * Math.Sin(r) + v.y * Math.Cos(r)), v.z);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	/// <summary>Only rotations about z, the one axis a 2D game turns on.</summary>
	public struct Quaternion
	{
		float z;

		public static Quaternion identity { get { return new Quaternion(); } }

		/// <summary>
		/// Only z is kept; Unity's Euler also rotates about x and y, which this stub drops.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			return new Quaternion { z = z };
		}

		public Vector3 eulerAngles { get { return new Vector3(0, 0, z); } }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1, 1); } }

		/// <summary>
		/// t is not clamped here, unlike Unity's Color.Lerp, which clamps it to 0..1.
		/// </summary>
		public static Color Lerp(Color x, Color y, float t)
		{
			return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public static class ColorUtility
	{
		/// <summary>Reads "#RRGGBB" or "#RRGGBBAA".</summary>
		public static bool TryParseHtmlString(string html, out Color color)
		{
			color = new Color();
			var hex = html.TrimStart('#');
			// Only six or eight hex digits parse here; Unity also takes three- and four-digit
			// forms and colour names such as red.
			if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var v))
				return false;
			if (hex.Length == 6)
				v = v << 8 | 0xFF;
			color = new Color((v >> 24 & 0xFF) / 255f, (v >> 16 & 0xFF) / 255f, (v >> 8 & 0xFF) / 255f, (v & 0xFF) / 255f);
			return true;
		}
	}

	public static class Mathf
	{
		public static float Round(float f)
		{
			return (float)Math.Round(f, MidpointRounding.ToEven);
		}
	}

	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public Vector3 extents { get { return size * 0.5f; } }
	}

	public struct Plane
	{
		public Vector3 normal;
		public float distance;

		/// <summary>
		/// The normal is stored as given, unlike Unity, which normalizes it.
		/// </summary>
		public Plane(Vector3 normal, Vector3 point)
		{
			this.normal = normal;
			distance = -(normal.x * point.x + normal.y * point.y + normal.z * point.z);
		}

		public float GetDistanceToPoint(Vector3 p)
		{
			return normal.x * p.x + normal.y * p.y + normal.z * p.z + distance;
		}
	}

	public static class GeometryUtility
	{
		/// <summary>Left, right, bottom, top, near and far planes of an orthographic camera looking along +z.</summary>
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			// Camera rotation and projection mode are ignored here, unlike Unity, which derives
			// the planes from the camera's full projection.
			var c = camera.transform.position;
			float h = camera.orthographicSize, w = h * camera.aspect;
			return new[]
			{
				new Plane(new Vector3(1, 0, 0), new Vector3(c.x - w, 0, 0)),
				new Plane(new Vector3(-1, 0, 0), new Vector3(c.x + w, 0, 0)),
				new Plane(new Vector3(0, 1, 0), new Vector3(0, c.y - h, 0)),
				new Plane(new Vector3(0, -1, 0), new Vector3(0, c.y + h, 0)),
				new Plane(new Vector3(0, 0, 1), new Vector3(0, 0, c.z + camera.nearClipPlane)),
				new Plane(new Vector3(0, 0, -1), new Vector3(0, 0, c.z + camera.farClipPlane)),
			};
		}

		/// <summary>True unless the box lies wholly behind one of the planes.</summary>
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			foreach (var plane in planes)
			{
				var e = bounds.extents;
				var n = plane.normal;
				var farthest = bounds.center + new Vector3(Math.Sign(n.x) * e.x, Math.Sign(n.y) * e.y, Math.Sign(n.z) * e.z);
				if (plane.GetDistanceToPoint(farthest) < 0)
					return false;
			}
			return true;
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random(0);

		public static void InitState(int seed)
		{
			random = new System.Random(seed);
		}

		/// <summary>Min inclusive, max exclusive.</summary>
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = random.NextDouble() * 2 * Math.PI, radius = Math.Sqrt(random.NextDouble());
				return new Vector2((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)));
			}
		}
	}
}
