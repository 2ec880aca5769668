// Stand-in for Unity 4.6's UI (UnityEngine.UI): the text and image the scripts set, and the button
// that the host example presses, wired as a scene file would wire it.
namespace UnityEngine.UI
{
	public class Text : Behaviour { public string text = ""; }
	public class RawImage : Behaviour { public Texture texture; }
	public class Button : Behaviour { public System.Action onClick; }
}
