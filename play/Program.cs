// The start program: plays the engine's part. It lays out level 0, then reads commands from
// standard input, one a line: wait SECONDS, tap X Y, tilt Y, look.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {
	public static void Main() {
		Scenes.Register();
		Engine.Load(0);
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			float Number(int i) => float.Parse(word[i], CultureInfo.InvariantCulture);
			switch (word.FirstOrDefault()) {
				case "wait":
					for (int i = (int)Math.Round(Number(1) / Engine.Step); i > 0; i--) Engine.Frame();
					Console.WriteLine($"level {Engine.Level}");
					Console.WriteLine($"heard: {string.Join(", ", Engine.Heard)}");
					Engine.Heard.Clear();
					foreach (string drawn in Engine.Drawn) Console.WriteLine("  " + drawn);
					break;
				case "tap":
					Engine.Tap = new Vector3(Number(1), Number(2), 0);
					break;
				case "tilt":
					Input.acceleration = new Vector3(0, Number(1), 0);
					break;
				case "look":
					foreach (Renderer shown in Engine.All<Renderer>().Where(r => r.isVisible))
						Console.WriteLine($"  {shown.gameObject.name} {shown.transform.position}");
					break;
			}
		}
	}
}
