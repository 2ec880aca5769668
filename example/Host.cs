// Turns the player's typed commands into what Unity would deliver: button presses, mouse clicks
// over the board, the passing of time; and shows what the screen holds.
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	public const string Commands = "press NAME, click SQUARE, wait SECONDS, show, quit";

	public static string Run(string line)
	{
		string[] words = line.Trim().Split(' ');
		string arg = words.Length > 1 ? words[1] : "", answer = "";
		float seconds;
		// A press or click reaches the scene in the next frame, as Unity's input does.
		switch (words[0]) {
			case "press":
				Runtime.Frame(() => {
					GameObject found = GameObject.Find(arg);
					Button button = found == null ? null : found.GetComponent<Button>();
					if (button == null) answer = "No active button " + arg;
					else if (button.onClick != null) button.onClick();
				});
				return answer;
			case "click":
				Runtime.Frame(() => {
					GameObject square = GameObject.Find(arg);
					if (square == null || square.GetComponent<Collider>() == null) answer = "No square " + arg;
					else Runtime.Click(new Vector3(square.transform.position.x, square.transform.position.z, 0));
				});
				return answer;
			case "wait":
				if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return "wait takes seconds";
				for (float end = Time.time + seconds; Time.time < end && !Runtime.Quitting;) Runtime.Frame();
				return "";
			case "show":
				return Show();
			case "":
				return "";
		}
		return "Unknown command " + words[0] + "; the commands: " + Commands;
	}

	// The active UI as a tree, the board from the 2D symbols, and the OnGUI labels.
	static string Show()
	{
		StringBuilder s = new StringBuilder("scene " + Runtime.SceneName + "\n");
		foreach (GameObject o in Runtime.Objects.Where(o => o.transform.parent == null)) ShowUI(o, "", s);
		if (GameObject.Find("SquareContainer") != null) {
			for (int rank = 8; rank >= 1; rank--) {
				s.Append(rank + " ");
				for (char file = 'a'; file <= 'h'; file++) s.Append(" " + Symbol(GameObject.Find("Piece" + file + rank)));
				s.Append("\n");
			}
			s.Append("   a b c d e f g h   (white upper case, black lower case)\n");
		}
		foreach (string label in Runtime.Labels) s.Append(label + "\n");
		return s.ToString().TrimEnd();
	}

	static void ShowUI(GameObject o, string indent, StringBuilder s)
	{
		if (!o.activeInHierarchy || o.GetComponentsInChildren<Text>().Length + o.GetComponentsInChildren<RawImage>().Length + o.GetComponentsInChildren<Button>().Length == 0) return;
		s.Append(indent + o.name + (o.GetComponent<Button>() != null ? " [button]" : ""));
		if (o.GetComponent<Text>() != null) s.Append(": \"" + o.GetComponent<Text>().text + "\"");
		if (o.GetComponent<RawImage>() != null) s.Append(" image " + o.GetComponent<RawImage>().texture.name);
		s.Append("\n");
		foreach (Transform child in o.transform) ShowUI(child.gameObject, indent + "  ", s);
	}

	/// The letter of a piece from its symbol's art path, e.g. "OW/Knight" gives N, "SB/Pawn" p.
	public static string Symbol(GameObject piece)
	{
		if (piece == null) return ".";
		string path = piece.transform.FindChild("2DSymbols").Cast<Transform>().First().name;
		string letter = path.EndsWith("Knight") ? "N" : path.Substring(3, 1);
		return path[1] == 'W' ? letter : letter.ToLower();
	}
}
