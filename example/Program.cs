// The start: the host's part that the engine plays. It builds the two levels' objects in code, as
// the engine's inspector would hand them to the scripts (no art), loads level 0 and runs frames on
// typed input: a line "FRAMES [KEY...]" runs that many frames with those keys held, pressed on the
// first, then prints the game time, the level, the skier's x, z and clip and each GUIText shown.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Start();
		string line;
		while (Application.isPlaying && (line = Console.ReadLine()) != null)
		{
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length > 0)
			{
				Run(int.Parse(words[0]), words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray());
				Console.WriteLine(Status());
			}
		}
	}

	public static void Start()
	{
		Application.Start(("title", Title), ("SkiWorld", SkiWorld));
	}

	public static void Run(int frames, params KeyCode[] keys)
	{
		Input.Hold(keys);
		for (var i = 0; i < frames && Application.isPlaying; i++)
		{
			Application.Frame();
		}
	}

	static string Status()
	{
		var status = string.Format("t={0:0.00} level={1}", Time.time, Application.loadedLevelName);
		var skier = GameObject.Find("JaySki");
		if (skier)
		{
			var at = skier.transform.position;
			status += string.Format(" x={0:0.0} z={1:0.0} clip={2}", at.x, at.z, ((player) skier.GetComponent(typeof (player))).current_anim);
		}
		foreach (GUIText shown in UnityEngine.Object.FindObjectsOfType(typeof (GUIText)))
		{
			if (shown.enabled)
			{
				status += " | " + shown.text.Replace("\n", " ");
			}
		}
		return status;
	}

	static GameObject Make(string name, float x, float y, float z, Transform parent = null)
	{
		var made = new GameObject(name);
		made.transform.position = new Vector3(x, y, z);
		made.transform.parent = parent;
		return made;
	}

	static GameObject Box(GameObject o, float x, float y, float z, bool trigger = false)
	{
		var box = o.AddComponent<Collider>();
		box.size = new Vector3(x, y, z);
		box.isTrigger = trigger;
		return o;
	}

	static Animation Animated(GameObject o, string clip)
	{
		var animation = o.AddComponent<Animation>();
		animation.clip = new AnimationClip { name = clip };
		return animation;
	}

	static GUIText Text(string name, bool shown)
	{
		var text = Make(name, 0, 0, 0).AddComponent<GUIText>();
		text.enabled = shown;
		return text;
	}

	static void Title()
	{
		var main = new GameObject("_main");
		var music = main.AddComponent<AudioSource>();
		var bg_sound = main.AddComponent<AudioSource>();
		var title = new GameObject("title");
		var texture = title.AddComponent<GUITexture>();
		texture.enabled = false;
		// The ads plugin's stand-in: an empty object by its name, that shows no ads.
		new GameObject("GoogleMobileAdsPlugin");
		var script = main.AddComponent<startup>();
		script.music = music;
		script.bg_sound = bg_sound;
		script.title = texture;
		script.title_anim = Animated(title, "title").clip;
	}

	/// <summary>
	/// A skier or its reflection: the player script, its clips, a collider and a head.
	/// </summary>
	static player Skier(string name, float y, Transform parent)
	{
		var skier = Box(Make(name, 1027, y, 0, parent), 1, 2, 1);
		skier.AddComponent<Animation>();
		var script = skier.AddComponent<player>();
		script.head = Make("head", 1027, y + 1, 0, skier.transform).transform;
		script.head.gameObject.AddComponent<Animation>();
		foreach (var clip in new[] { "ski", "push", "speed", "tree_smash", "close_mouth", "open_mouth" })
		{
			typeof (player).GetField(clip).SetValue(script, new AnimationClip { name = clip });
		}
		return script;
	}

	static void SkiWorld()
	{
		var skier = Skier("JaySki", 1, null);
		skier.transform.rotation = Quaternion.Euler(0, 180, 0);
		skier.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		foreach (var sound in new[] { "ouch", "zing", "ok", "yikes", "closecall", "slide", "treecrunch", "bouldersmash" })
		{
			typeof (player).GetField(sound).SetValue(skier, Make(sound, 0, 0, 0).AddComponent<AudioSource>());
		}
		Skier("JaySki_reflection", -1, skier.transform);
		skier.ground = Make("ground", 1027, 0, 0).transform;
		skier.ground.gameObject.AddComponent<Renderer>();
		skier.locked = Make("locked", 1027, 10, 0).transform;
		Make("Sun", 1027, 100, 0);
		skier.gui_text = Text("gui_text", true);
		skier.gui_text.text = "0";
		skier.gui_message = Text("gui_message", false);
		skier.gui_bestscore = Text("gui_bestscore", false);
		skier.gui_gameover = Make("gui_gameover", 0, 0, 0).AddComponent<GUITexture>();
		skier.gui_gameover.enabled = false;
		var gate = Box(Make("gate_whole", 1027, 1, 20), 3, 2, 0.2f, true);
		Animated(Box(Make("gate_outer", 1027, 1, 20, gate.transform), 5, 2, 0.2f, true), "swing");
		Box(Make("icepatch", 1027, 0, 40), 6, 1, 2, true);
		Box(Make("gate_whole_blue", 1027, 1, 55), 16, 2, 0.2f, true);
		Box(Make("pinetree", 1022, 2, 68), 1, 4, 1);
		Box(Make("boulder", 1027, 2.5f, 80), 16, 5, 2);
		Box(Make("Plane", 1027, -0.5f, 500), 100, 1, 1100);
		for (var z = 0; z < 40; z += 10)
		{
			Make("tree", 1016, 2, z).AddComponent<sidetree>();
			Make("tree", 1038, 2, z + 5).AddComponent<sidetree>();
		}
		var destroyer = Box(Make("destroyer", 1027, 1, -14), 20, 2, 1, true);
		destroyer.AddComponent<Rigidbody>().isKinematic = true;
		destroyer.AddComponent<thedestoyer>().player = skier.transform;
		var sounds = Make("sound", 0, 0, 0).AddComponent<sound_manage>();
		sounds.playerT = skier.transform;
		sounds.gameover_sound_effects = true;
	}
}
