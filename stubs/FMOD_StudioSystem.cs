// Stand-in for FMOD Studio's Unity integration, which cannot be had here: it plays no sound but
// records the path of each event played, so that the host can show which sound played.
using System.Collections.Generic;

public class FMOD_StudioSystem
{
	public static FMOD_StudioSystem instance { get; } = new FMOD_StudioSystem();
	public readonly List<string> played = new List<string>();

	public void PlayOneShot(string path, UnityEngine.Vector3 position) => played.Add(path);
}
