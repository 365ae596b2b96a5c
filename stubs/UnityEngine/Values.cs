// Stands in for the Unity engine's value types, maths, randomness, textures and sprites.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x;
		public float y;
		public static Vector2 zero = new Vector2(0, 0);

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Quaternion {
		public static Quaternion identity = new Quaternion();
	}

	public struct Rect {
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;
		public static Color white = new Color(1, 1, 1);

		public Color(float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString() {
			return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public static class Mathf {
		public static int FloorToInt(float f) {
			return (int)Math.Floor(f);
		}
	}

	public static class Random {
		static System.Random random = new System.Random();

		/// <summary>
		/// From min up to, but never, max.
		/// </summary>
		public static int Range(int min, int max) {
			return random.Next(min, max);
		}
	}

	public class Texture2D : Object {
		public int width;
		public int height;
		Color[] pixels;

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color) {
			pixels[y * width + x] = color;
		}

		public Color GetPixel(int x, int y) {
			return pixels[y * width + x];
		}

		/// <summary>
		/// Does nothing in this stub, whereas Unity uploads the set pixels to the graphics card.
		/// </summary>
		public void Apply() {
		}
	}

	public class Sprite : Object {
		public Texture2D texture;
		public Rect rect;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
			// The pivot is dropped in this stub, whereas Unity keeps it on the sprite.
			return new Sprite { texture = texture, rect = rect };
		}
	}
}
