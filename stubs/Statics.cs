// Stand-in for Unity's static services: Time, Random, Input, Screen, Application, Resources, GUI
// (each call is recorded for the frame's screen; a tap the host queued presses the buttons under it),
// WaitForSeconds and RequireComponent.
using System;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime, timeScale = 1;
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static int seed { set => random = new System.Random(value); }
		public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;
		/// <summary>
		/// NextDouble stays below 1, so max is excluded here apart from float rounding, whereas
		/// Unity's float Range includes max.
		/// </summary>
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Input {
		public static Vector3 acceleration;
	}

	public static class Screen {
		public static int width = 960, height = 640;
	}

	public static class Application {
		public static int loadedLevel => Engine.Level;
		public static void LoadLevel(int index) => Engine.pending = index;
	}

	public static class Resources {
		public static Object Load(string path) => Engine.Prefab(path);
	}

	public static class GUI {
		public static void DrawTexture(Rect position, Texture2D image) => Engine.Drawn.Add($"texture {image?.name ?? "null"} {position}");
		public static void Label(Rect position, string text, GUIStyle style) => Engine.Drawn.Add($"label \"{text}\" {position} {style?.name}");
		public static void Box(Rect position, string text, GUIStyle style) => Engine.Drawn.Add($"box \"{text}\" {position} {style?.name}");
		public static bool RepeatButton(Rect position, string text, GUIStyle style) => Button(position, text, style);
		public static bool Button(Rect position, string text, GUIStyle style) {
			Engine.Drawn.Add($"button \"{text}\" {position} {style?.name}");
			return Engine.Tap is Vector3 tap && position.Contains(tap.x, tap.y);
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class RequireComponent : Attribute {
		public RequireComponent(Type type) { }
	}
}
