/*
 * Drives the game from typed commands and reports its screen. Start resets the engine, registers
 * the scenes, loads "Loading" and runs 5 frames. Run turns each command into finger or key input,
 * plus the frames the scripts need to see it. PrintScreen lists the last OnGUI pass, the texts on
 * live objects, one _SpriteUI's sprites and the rendered objects. ToScreen flips the top-left
 * command coordinates using the Screen.height that Start's reset sets.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

// The host's part of Unity for this game: starts it, runs its frames, feeds the typed commands in as
// touches and keys, and prints what the screen shows.
public static class GameHost
{
	// a fresh engine with the game's scenes; the loading scene loads the game scene
	public static void Start(HostOptions options)
	{
		EngineHost.Reset();
		GameScene.Register(options);
		EngineHost.LoadScene("Loading");
		EngineHost.Step(5);
	}

	/// <summary>
	/// On the 320-pixel screen, "tap 10 300" lands at (10, 20).
	/// </summary>
	static Vector2 ToScreen(string x, string y)
	{
		return new Vector2(float.Parse(x), Screen.height - float.Parse(y));
	}

	// runs one typed command; false when the command is not known
	public static bool Run(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0)
			return true;
		try {
			switch(words[0]) {
			case "tap":
				// The finger is down for one frame and lifted the next, so the scripts see the
				// touch begin and then end.
				EngineHost.SetFingers(ToScreen(words[1], words[2]));
				EngineHost.Step();
				EngineHost.SetFingers();
				EngineHost.Step();
				return true;
			case "hold":
				List<Vector2> fingers = new List<Vector2>();
				// Pairs are read from the second word while one still fits before the last word,
				// which is the frame count: "hold 10 20 30 40 5" holds two fingers for 5 frames,
				// then lifts them for one.
				for(int i=1;i+1<words.Length;i+=2)
					fingers.Add(ToScreen(words[i], words[i+1]));
				EngineHost.SetFingers(fingers.ToArray());
				EngineHost.Step(int.Parse(words[words.Length-1]));
				EngineHost.SetFingers();
				EngineHost.Step();
				return true;
			case "drag":
				Vector2 from = ToScreen(words[1], words[2]);
				Vector2 to = ToScreen(words[3], words[4]);
				// Eleven positions, both ends included, one per frame: going from x 0 to x 100
				// moves the finger 10 pixels a frame.
				for(int i=0;i<=10;i++) {
					EngineHost.SetFingers(new Vector2(from.x + (to.x - from.x) * i / 10, from.y + (to.y - from.y) * i / 10));
					EngineHost.Step();
				}
				EngineHost.SetFingers();
				EngineHost.Step();
				return true;
			case "key":
				EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
				EngineHost.Step();
				return true;
			case "wait":
				EngineHost.Step(int.Parse(words[1]));
				return true;
			case "screen":
				PrintScreen(output);
				return true;
			}
		} catch(Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
		}
		// Also reached for bad arguments: a missing word, a number that does not parse, or an
		// unknown key name.
		output.WriteLine("unknown command: " + line.Trim() + "  (tap X Y | hold X Y [X Y ...] N | drag X1 Y1 X2 Y2 | key NAME | wait N | screen)");
		return false;
	}

	static string Num(float f)
	{
		// Up to two decimals, independent of culture: 3 gives "3" and 1.234 gives "1.23".
		return f.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
	}

	static string RectText(Rect r)
	{
		return "(" + Num(r.x) + "," + Num(r.y) + " " + Num(r.width) + "x" + Num(r.height) + ")";
	}

	static string OneLine(string text)
	{
		return text.Trim('\n', ' ').Replace("\n", " / ");
	}

	// what the screen shows: texts, the visible UI sprites, the world objects that render
	public static void PrintScreen(TextWriter output)
	{
		output.WriteLine("--- screen at " + Num(Time.time) + "s (frame " + Time.frameCount + ") ---");
		// Drawn holds only the OnGUI calls of the latest frame.
		foreach(DrawnItem item in EngineHost.Drawn) {
			if(item.text != null)
				output.WriteLine("text " + RectText(item.rect) + ": " + OneLine(item.text));
			else if(item.texture != null)
				output.WriteLine("image " + RectText(item.rect) + ": " + item.texture.name);
		}
		// Rendered objects are printed last, after the texts and sprites.
		List<string> world = new List<string>();
		foreach(GameObject go in EngineHost.LiveObjects()) {
			if(!go.active)
				continue;
			GUIText guiText = (GUIText)go.GetComponent(typeof(GUIText));
			if(guiText != null && guiText.enabled && !string.IsNullOrEmpty(guiText.text))
				output.WriteLine("text " + go.name + ": " + OneLine(guiText.text));
			TextMesh textMesh = (TextMesh)go.GetComponent(typeof(TextMesh));
			if(textMesh != null && !string.IsNullOrEmpty(textMesh.text))
				output.WriteLine("text " + go.name + ": " + OneLine(textMesh.text));
			Renderer renderer = go.renderer;
			if(renderer != null && renderer.enabled) {
				string path = go.name;
				// Walking up the parents gives "Parent/Child" for a child under Parent.
				for(Transform t = go.transform.parent; t != null; t = t.parent)
					path = t.gameObject.name + "/" + path;
				world.Add(path + " at (" + Num(go.transform.position.x) + "," + Num(go.transform.position.y) + ")");
			}
		}
		_SpriteUI spriteUI = null;
		// Only the first live object with a _SpriteUI is listed.
		foreach(GameObject go in EngineHost.LiveObjects())
			if(spriteUI == null)
				spriteUI = (_SpriteUI)go.GetComponent(typeof(_SpriteUI));
		if(spriteUI != null) {
			foreach(_Sprite sprite in spriteUI.sprites) {
				if(!sprite.hidden) {
					Color c = sprite.color;
					// The tint appears only when red, green or blue is not 1; alpha is never
					// printed.
					string tint = (c.r == 1 && c.g == 1 && c.b == 1) ? "" : " tint (" + Num(c.r) + "," + Num(c.g) + "," + Num(c.b) + ")";
					output.WriteLine((sprite is _SpriteButton ? "button " : "sprite ") + RectText(sprite.screenRect) + " src " + RectText(sprite.sourceRect) + tint);
				}
			}
		}
		foreach(string shown in world)
			output.WriteLine("world " + shown);
	}
}
