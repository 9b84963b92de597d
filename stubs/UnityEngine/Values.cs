// Stand-in for the Unity engine: the values, settings and input that the game's scripts read.
// What the engine's player sets (Time, Input, Screen, Application) the host sets. GUI draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Color {
		public float r, g, b, a;
	}

	public struct Color32 {
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
		public static implicit operator Color(Color32 c) { return new Color { r = c.r / 255f, g = c.g / 255f, b = c.b / 255f, a = c.a / 255f }; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
		public bool Contains(Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
	}

	public struct Ray { }
	public struct RaycastHit { }
	public struct WheelHit { }

	public static class Mathf {
		public const float Rad2Deg = (float)(180 / Math.PI);
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
	}

	public static class Time {
		/// <summary>
		/// Fixed here, so every frame adds exactly 0.02 s; in Unity it changes from frame to frame.
		/// </summary>
		public static float deltaTime = 0.02f;
		public static float timeSinceLevelLoad;
	}

	public static class Screen {
		public static int width = 1280, height = 720;
	}

	// Unity's own numbers: the scripts compare the platform as an int.
	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, Android = 11 }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
		public static int loadedLevel;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;
		public static bool mouseHeld;
		static bool wasHeld;
		public static Touch[] touches = new Touch[0];

		public static float GetAxis(string axisName) { return axes.GetValueOrDefault(axisName); }
		/// <summary>
		/// Any button other than 0 always reads as up in this stub; Unity reports the right and
		/// middle buttons too.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseHeld && !wasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseHeld && wasHeld; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		// At a frame's end a touch that ended is gone, and the others stand still until they move.
		internal static void EndFrame() {
			wasHeld = mouseHeld;
			touches = touches.Where(t => t.phase < TouchPhase.Ended).Select(t => { t.phase = TouchPhase.Stationary; return t; }).ToArray();
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		/// <summary>
		/// Values are kept in memory only, unlike Unity, which saves them between runs.
		/// </summary>
		public static void SetInt(string key, int value) { ints[key] = value; }
	}

	public static class RenderSettings {
		public static Color ambientLight;
	}

	public static class GUI {
		public static Color color;
		public static int depth;
		public static void DrawTexture(Rect position, Texture2D image) { }
	}

	public static class GUIUtility {
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
	}
}
