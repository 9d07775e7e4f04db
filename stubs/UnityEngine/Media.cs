// Engine stand-in (Unity): sound and animation; sound holds its state and plays nothing, an animation runs through its clip's time.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AnimationClip : Object
	{
		/// <summary>Seconds the clip lasts.</summary>
		public float length;
	}

	/// <summary>Plays its clip from the start to the end, where it stops and rests.</summary>
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		/// <summary>Where the object stands in its clip, in seconds (0 is the clip's first frame).</summary>
		public float time;
		public bool isPlaying { get; private set; }
		public bool Play() { time = 0; isPlaying = clip != null; return isPlaying; }
		public void Stop() { isPlaying = false; }

		void Update()
		{
			if (isPlaying && (time += Time.deltaTime) >= clip.length)
			{
				time = clip.length;
				isPlaying = false;
			}
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
	}

	public class AnimationCurve { }
}
