// The start: plays Unity's part — loads scene 0, drives frames, takes typed commands and prints the text screen.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Sybetro;

/// <summary>
/// Drives the game without a window. Start hands Scene0.Build to EngineLoop, every accepted command
/// is followed by 0.5 s of fixed frames, and Screen reads the UI models by reflection.
/// </summary>
public static class Host
{
	/// <summary>
	/// The fixed frame step is 0.01 s, so Run(0.5f) steps 50 frames.
	/// </summary>
	public const float Frame = 1f / 100f;
	/// <summary>
	/// This counts the Debug.lines already printed. Screen prints only the lines past it and then
	/// advances it, so each log line appears once.
	/// </summary>
	static int logShown;

	public static void Main()
	{
		// The invariant culture makes float.Parse of typed numbers, and the F1 and F2 output, use
		// a dot whatever the machine's locale is.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Start();
		Console.WriteLine(Screen());
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit") break;
			Console.WriteLine("> " + line);
			Console.WriteLine(Command(line));
		}
	}

	public static void Start()
	{
		// The builder must be set before LoadScene, which makes the scene through it. Then 50
		// frames run before the first screen is printed.
		EngineLoop.sceneBuilder = Scene0.Build;
		EngineLoop.LoadScene();
		Run(0.5f);
	}

	public static void Run(float seconds)
	{
		// The 1e-4 margin absorbs float drift in t. Adding 0.01 fifty times can leave t just under
		// 0.5, which without the margin would run a 51st frame.
		for (float t = 0; t < seconds - 1e-4f && !Application.quitRequested; t += Frame)
			EngineLoop.Step(Frame);
	}

	/// <summary>
	/// keys and codes are parallel arrays: the verb's index in keys picks the KeyCode. For example,
	/// "w" is index 4, which gives KeyCode.W.
	/// </summary>
	static readonly string[] keys = { "up", "down", "left", "right", "w", "s", "a", "d", "escape" };
	static readonly KeyCode[] codes = { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.W, KeyCode.S, KeyCode.A, KeyCode.D, KeyCode.Escape };

	/// <summary>Runs one typed command, then 0.5 s of the game, and returns the screen.</summary>
	public static string Command(string line)
	{
		// A blank line has no words and counts as show, which returns the screen without running
		// any frames.
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		string verb = words.Length > 0 ? words[0] : "show";
		int key = Array.IndexOf(keys, verb);
		// A verb that matches no branch, or has the wrong word count such as "swipe 10", reaches
		// the last else and returns the help text without running frames. float.Parse and
		// int.Parse throw on input that is not a number.
		if (key >= 0) Input.Release(codes[key]);
		else if (verb == "tap") Touch(0, 0);
		else if (verb == "swipe" && words.Length == 3) Touch(float.Parse(words[1]), float.Parse(words[2]));
		else if (verb == "click" && words.Length == 2) Click(words[1]);
		else if (verb == "center" && words.Length == 2) Center(int.Parse(words[1]));
		else if (verb == "wait" && words.Length == 2) Run(float.Parse(words[1]));
		else if (verb == "focus" && words.Length == 2) EngineLoop.Focus(words[1] == "on");
		else if (verb != "show") return "Commands: up down left right w a s d escape | tap | swipe DX DY | click Panel.Method | center N | wait SECONDS | focus off|on | show | quit";
		// Every accepted command except show is followed by 0.5 s of play, so "wait 2" runs 2.5 s
		// in all.
		if (verb != "show") Run(0.5f);
		return Screen();
	}

	/// <summary>A touch on the game screen: pressed, moved by (dx, dy) pixels over one frame, released.</summary>
	static void Touch(float dx, float dy)
	{
		// The press starts at the screen centre. The offset is added after OnPress(true), and one
		// frame runs at the moved position before OnPress(false). For example, "swipe 0 100" ends
		// 100 px above the centre.
		Input.mousePosition = new Vector3(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2, 0);
		// With DontRequireReceiver, a missing OnPress handler on gameScreen makes the message do
		// nothing rather than log an error.
		Scene0.gameScreen.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		Input.mousePosition += new Vector3(dx, dy, 0);
		EngineLoop.Step(Frame);
		Scene0.gameScreen.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Presses the button bound to the command "Panel.Method".</summary>
	public static void Click(string path)
	{
		// An unknown path gives a null command, which is logged, and nothing is pressed.
		Delegate command = Ngui.inst.FindCommand(path, null);
		if (command == null) { Debug.Log("No command " + path); return; }
		// DynamicInvoke wraps an exception from the command in TargetInvocationException, so the
		// inner one is logged and its own message shows in the screen's log section.
		try { command.DynamicInvoke(); }
		catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
	}

	/// <summary>Drags the open carousel to item n; the offer's view reports the centred item to its panel.</summary>
	static void Center(int n)
	{
		// With the offer panel hidden, UIGame's players carousel is moved instead. Only the offer
		// path also writes selectIndex on the panel.
		if (!Ngui.inst.OfferPanel.Visible)
		{
			UIGame.inst.grid.CenterById(n);
			return;
		}
		OfferPanelHelper.inst.grid.CenterById(n);
		Ngui.inst.OfferPanel.selectIndex = n;
	}

	public static string Screen()
	{
		StringBuilder s = new StringBuilder();
		// The header line holds the FPS label's text (empty until the first build sets fpsLabel),
		// the time to one decimal, and "(paused)" when timeScale is 0.
		s.AppendLine("==== " + (Scene0.fpsLabel != null ? Scene0.fpsLabel.text : "") + "   time " + Time.time.ToString("F1") + (Time.timeScale == 0 ? "  (paused)" : ""));
		// Every public property of Ui is read from Ngui.inst as a panel model. Panels whose
		// Visible is false are skipped, and those with no Visible property are always listed.
		foreach (PropertyInfo panel in typeof(Ui).GetProperties())
		{
			object model = panel.GetValue(Ngui.inst);
			PropertyInfo visible = model.GetType().GetProperty("Visible");
			if (visible != null && !(bool)visible.GetValue(model)) continue;
			// The tutorial panel also prints the state of UITutorialHelper's Animator as hint.
			s.AppendLine("[" + panel.Name + "] " + Values(model) + (model is TutorialPanel ? "hint=" + UITutorialHelper.inst.GetComponent<Animator>().state : ""));
			foreach (PropertyInfo list in model.GetType().GetProperties().Where(p => typeof(EZData.Collection).IsAssignableFrom(p.PropertyType)))
			{
				EZData.Collection items = (EZData.Collection)list.GetValue(model);
				// Only the last 12 items of each collection are listed, each with its real index.
				// For example, 20 items print indices 8 to 19.
				int from = Math.Max(0, items.Count - 12);
				for (int i = from; i < items.Count; i++)
					s.AppendLine("   " + list.Name + "[" + i + "] " + Values(items.GetBaseItem(i)));
			}
		}
		if (Ngui.inst.PlayersPanel.Visible) s.Append(Previews(UIGame.inst.grid));
		if (Ngui.inst.OfferPanel.Visible) s.Append(Previews(OfferPanelHelper.inst.grid));
		// Only log lines added since the last call are printed, and every line of a multi-line
		// entry is indented.
		if (Debug.lines.Count > logShown)
		{
			s.AppendLine("-- log");
			for (int i = logShown; i < Debug.lines.Count; i++) s.AppendLine("   " + Debug.lines[i].Replace("\n", "\n   "));
			logShown = Debug.lines.Count;
		}
		s.Append(Map());
		return s.ToString();
	}

	/// <summary>The carousel's item views: the centred one, each preview's shader and turn.</summary>
	static string Previews(UICenterOnChild grid)
	{
		StringBuilder s = new StringBuilder("   carousel:");
		for (int i = 0; i < grid.transform.childCount; i++)
		{
			// The first child of each carousel item is its preview. A preview with no child has no
			// model and is skipped. The item at selectedIndex is marked with ">".
			Transform preview = grid.transform.GetChild(i).GetChild(0);
			if (preview.childCount == 0) continue;
			Transform model = preview.GetChild(0);
			s.Append((i == grid.selectedIndex ? "  >" : "  ") + model.name.Replace("(Clone)", "") + " " + model.GetComponentInChildren<Renderer>().material.shader.name + " " + model.eulerAngles.y.ToString("F0") + "°");
		}
		return s.AppendLine().ToString();
	}

	static string Values(object model)
	{
		// Lists only the writable, non-indexed public instance properties that the model's own
		// type declares, except Visible, as name=value pairs. DeclaredOnly leaves out inherited
		// properties.
		return string.Join("  ", model.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
			.Where(p => p.Name != "Visible" && p.GetIndexParameters().Length == 0 && p.CanWrite)
			.Select(p => p.Name + "=" + Show(p.GetValue(model))));
	}

	/// <summary>
	/// Null shows as "-", a GameObject as its name, and a float to two decimals.
	/// </summary>
	static string Show(object v)
	{
		if (v == null) return "-";
		if (v is GameObject) return ((GameObject)v).name;
		if (v is float) return ((float)v).ToString("F2");
		return v.ToString();
	}

	/// <summary>Top-down map of the nine columns and the rows around the player, read from the colliders.</summary>
	public static string Map()
	{
		// There is no map while GameLogic or its player is missing.
		GameObject player = GameLogic.inst == null ? null : GameLogic.inst.player;
		if (player == null) return "";
		StringBuilder s = new StringBuilder("-- map of " + player.name.Replace("(Clone)", "") + ":  @ player  # tree  o rock  C car  R train  L log  $ coin  * bonus  A anvil  . land  - road  = rail  ~ water\n");
		Vector3 p = player.transform.position;
		// The world is a grid of 9-unit cells. A player at x=45, z=90 is in column 5, row 10.
		int playerRow = Mathf.RoundToInt(p.z / 9), playerCol = Mathf.RoundToInt(p.x / 9);
		// Rows run from 8 ahead of the player to 3 behind, printed top first. Columns run from -1
		// to 9, one cell past each side of columns 0 to 8. Each label is the row minus one, so row
		// 10 prints as 9.
		for (int row = playerRow + 8; row >= playerRow - 3; row--)
		{
			s.Append((row - 1).ToString().PadLeft(4) + " ");
			for (int col = -1; col <= 9; col++)
				s.Append(row == playerRow && col == playerCol ? '@' : Cell(new Vector3(col * 9, 0, row * 9)));
			s.AppendLine();
		}
		return s.ToString();
	}

	static char Cell(Vector3 at)
	{
		// Colliders decide before the ground does. The first live collider that is not on layer 8
		// (Scene0's Land layer, used by rows and logs), has a known name prefix and contains the
		// point in x and z picks the character. Colliders with other names are passed over.
		foreach (Collider c in Physics.colliders)
		{
			Vector3 min, max;
			if (!c.live || c.gameObject.layer == 8 || !c.Bounds(out min, out max)) continue;
			if (at.x < min.x || at.x > max.x || at.z < min.z || at.z > max.z) continue;
			string n = c.name;
			if (n.StartsWith("Tree")) return '#';
			if (n.StartsWith("Stump") || n.StartsWith("Rock")) return 'o';
			if (n.StartsWith("Car") || n.StartsWith("Truck")) return 'C';
			if (n.StartsWith("Train")) return 'R';
			if (n.StartsWith("Coin")) return '$';
			if (n.StartsWith("Bonus")) return '*';
			if (n.StartsWith("Anvil")) return 'A';
		}
		// Without such a collider, the grid object at the point decides, and no object gives a
		// blank. Railway rows carry the Road tag in Scene0, so the name test must come before the
		// Road check.
		Transform t = Sybetro.Grid.GetObject(at);
		if (t == null) return ' ';
		if (t.tag == "Log") return 'L';
		if (t.tag == "Water") return '~';
		if (t.name.StartsWith("Railway")) return '=';
		return t.tag == "Road" ? '-' : '.';
	}
}
