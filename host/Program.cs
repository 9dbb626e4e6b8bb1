using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

// The start: boots the game (twLoading -> UGUITEST), then plays the player's commands read from standard input,
// one a line, printing a state line ("> ...") after each. `--quiet` drops the game's own Debug.Log lines.
//   run <seconds> | click <twUICanvasTag or Loading|Tips|PreGameVideo|TaskComplete> <buttonName> [place among the shown ones, from 1]
//   touch <x> <y> <Began|Moved|Stationary|Ended> | drag <x1> <y1> <x2> <y2> <seconds> | state | quit
// A finger put down stays down (Stationary each frame) until a touch Ended; quit, the end of the input or the game's
// Application.Quit quits as the engine does (OnApplicationQuit to every script). GAME_PLATFORM_TYPE sets _gVariable.PLATFORM_TYPE.
// The state line: time, scene, game status, score, wallet, active canvases, and in a run the hero's screen point and HP, else the hero shown in the menu.
public static class Program
{
	static TextWriter s_Out;
	static bool s_Down;
	static Vector2 s_Finger;

	public static int Main(string[] args)
	{
		s_Out = Console.Out;
		if (Array.IndexOf(args, "--quiet") >= 0)
			Console.SetOut(TextWriter.Null);

		Boot();
		s_Out.WriteLine("> " + State());

		string line;
		while (!EngineHost.QuitRequested && (line = Console.In.ReadLine()) != null)
		{
			string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			try
			{
				s_Out.WriteLine("> " + Command(w));
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				s_Out.WriteLine("> bad command: " + line + " (" + e.Message + ")");
			}
		}
		Application.Quit();
		return 0;
	}

	// The scenes, then frames until the main menu is up.
	public static void Boot()
	{
		string platform = Environment.GetEnvironmentVariable("GAME_PLATFORM_TYPE");
		if (!string.IsNullOrEmpty(platform))
			_gVariable.PLATFORM_TYPE = int.Parse(platform);
		Scenes.Register();
		for (int i = 0; i < 600 && !EngineHost.QuitRequested && Application.loadedLevelName != "UGUITEST"; i++)
			EngineHost.Step();
		EngineHost.Run(0.5f);
	}

	// One command line, as typed at the start; returns the state line.
	public static string Command(string line)
	{
		return Command(line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
	}

	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	static string Command(string[] w)
	{
		switch (w[0])
		{
			case "run":
				Frames(F(w[1]));
				break;
			case "click":
				twUICanvasBase canvas = Canvas(w[1]);
				int place = w.Length > 3 ? int.Parse(w[3]) : 1;
				List<Component> shown = canvas == null ? null : canvas.FindComponents(typeof(Button), w[2], false);
				if (shown == null || shown.Count < place)
				{
					Button button = canvas == null ? null : canvas.FindComponent(typeof(Button), w[2]) as Button;
					if (button == null) return "no button " + w[2] + " on " + w[1] + " | " + State();
					return "button " + w[2] + (place > 1 ? " " + place : "") + " is not active | " + State();
				}
				if (!EngineHost.Click(shown[place - 1].gameObject)) return "button " + w[2] + " is covered | " + State();
				EngineHost.Step();
				break;
			case "touch":
				Touch(new Vector2(F(w[1]), F(w[2])), (TouchPhase)Enum.Parse(typeof(TouchPhase), w[3]));
				break;
			case "drag":
				Vector2 from = new Vector2(F(w[1]), F(w[2])), to = new Vector2(F(w[3]), F(w[4]));
				int n = Math.Max(1, (int)Math.Round(F(w[5]) / EngineHost.FrameTime));
				Touch(from, TouchPhase.Began);
				for (int i = 1; i <= n && !EngineHost.QuitRequested; i++)
					Touch(Vector2.Lerp(from, to, (float)i / n), TouchPhase.Moved);
				Touch(to, TouchPhase.Ended);
				break;
			case "state":
				break;
			case "quit":
				Application.Quit();
				break;
			default:
				return "unknown command " + w[0] + " | " + State();
		}
		return State();
	}

	// One frame with one finger at the position.
	static void Touch(Vector2 position, TouchPhase phase)
	{
		UnityEngine.Touch t = new UnityEngine.Touch
		{
			fingerId = 0,
			position = position,
			deltaPosition = phase == TouchPhase.Began ? Vector2.zero : position - s_Finger,
			deltaTime = EngineHost.FrameTime,
			tapCount = 1,
			phase = phase
		};
		s_Finger = position;
		s_Down = phase != TouchPhase.Ended && phase != TouchPhase.Canceled;
		Input.SetTouches(t);
		EngineHost.Step();
	}

	// Frames for the seconds; a finger still down stays where it is.
	static void Frames(float seconds)
	{
		int n = (int)Math.Ceiling(seconds / EngineHost.FrameTime - 1e-4);
		for (int i = 0; i < n && !EngineHost.QuitRequested; i++)
		{
			if (s_Down) Touch(s_Finger, TouchPhase.Stationary);
			else EngineHost.Step();
		}
	}

	// The UI manager's dialogs without a tag, by a short name; the others by their twUICanvasTag.
	static readonly string[] Untagged = { "Loading", "Tips", "PreGameVideo", "TaskComplete" };

	static twUICanvasBase Canvas(string name)
	{
		twUIManager ui = Singleton<twUIManager>.instance;
		switch (name)
		{
			case "Loading": return ui == null ? null : ui.CanvasLoading;
			case "Tips": return ui == null ? null : ui.commonTipsDlg;
			case "PreGameVideo": return ui == null ? null : ui.prewatchViedioDlg;
			case "TaskComplete": return ui == null ? null : ui.preTaskCompleteDlg;
			default: return twUICanvasBase.GetCanvasByTag((twUICanvasTag)Enum.Parse(typeof(twUICanvasTag), name));
		}
	}

	static string State()
	{
		twGameManager gm = twGameManager.GetGameManager();
		ScoreManager score = ScoreManager.GetScoreManager();
		List<string> active = new List<string>();
		foreach (string name in Untagged)
			if (Canvas(name) != null && Canvas(name).gameObject.activeInHierarchy) active.Add(name);
		foreach (twUICanvasTag tag in Enum.GetValues(typeof(twUICanvasTag)))
		{
			twUICanvasBase c = tag == twUICanvasTag.NULL ? null : twUICanvasBase.GetCanvasByTag(tag);
			if (c != null && c.gameObject.activeInHierarchy) active.Add(tag.ToString());
		}
		string hero = "";
		if (gm != null && gm.Hero != null && Camera.main != null)
		{
			Vector3 p = Camera.main.WorldToScreenPoint(gm.Hero.transform.position);
			hero = string.Format(CultureInfo.InvariantCulture, " hero={0:0},{1:0} hp={2}", p.x, p.y, gm.Hero.CurrentHp);
		}
		else if (Singleton<HeroStateManager>.instance != null)
			hero = " shownHero=" + Singleton<HeroStateManager>.instance.CurrentShowHeroIndex;
		return string.Format(CultureInfo.InvariantCulture, "t={0:0.00} scene={1} status={2} score={3} crystal={4} diamond={5} soulstone={6} canvases=[{7}]{8}{9}",
			Time.time, Application.loadedLevelName, gm != null ? gm.CurrentGameStatus.ToString() : "-", score != null ? score.CurrentScore : 0f,
			VirtualCurrency.GetCrystalNum(), VirtualCurrency.GetDiamondNum(), VirtualCurrency.GetSoulStoneNum(),
			string.Join(",", active), hero, s_Down ? string.Format(CultureInfo.InvariantCulture, " finger={0},{1}", s_Finger.x, s_Finger.y) : "");
	}
}
