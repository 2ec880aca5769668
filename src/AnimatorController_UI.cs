/*
 * Shows the demo's control hints as stacked on-screen labels.
 */
using UnityEngine;

public class AnimatorController_UI : MonoBehaviour 
{
	/// <summary>
	/// Unity calls this on every GUI event, so the labels are redrawn each time.
	/// </summary>
	void OnGUI()
	{
		GUILayout.Label("DWARF PACK Demo");
		GUILayout.Label("Use WASD to Run and Turn");
		GUILayout.Label("Press CTRL to Jump");
		GUILayout.Label("Press SPACE to Diven");
	}
}
