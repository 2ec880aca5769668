// Stand-in for the Master Audio plug-in: no sound device here, so it keeps and prints what plays.
using System.Collections.Generic;

public class MasterAudio
{
	public enum SoundType { Walk, Hit, Die, Select }

	public static List<SoundType> Played = new List<SoundType>();

	public static void PlaySound(SoundType sound)
	{
		Played.Add(sound);
		System.Console.WriteLine("sound: " + sound);
	}

	public static void StopAllOfSound(SoundType sound) { System.Console.WriteLine("sound stops: " + sound); }
}
