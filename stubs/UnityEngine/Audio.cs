// Stand-in for Unity's audio and Animator. No sound is made: a source keeps its clip and volume
// and says whether it plays on the DSP clock, which follows frame time; an Animator keeps its
// parameters.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	public static class AudioSettings
	{
		public static double dspTime => Time.time;
	}

	public class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		[SerializeField] float m_Volume = 1;
		[SerializeField] bool m_Loop;
		double startTime = double.NaN;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = value < 0 ? 0 : value > 1 ? 1 : value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }

		/// <summary>From the scheduled start until the clip ends, or on while it loops.</summary>
		public bool isPlaying {
			get {
				double now = AudioSettings.dspTime;
				return m_Clip && now >= startTime && (m_Loop || now < startTime + m_Clip.length);
			}
		}

		public void Play() => startTime = AudioSettings.dspTime;

		public void PlayScheduled(double time) => startTime = time;

		public void Stop() => startTime = double.NaN;

		public void PlayOneShot(AudioClip clip) { }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly HashSet<string> triggers = new HashSet<string>();

		public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;

		public void SetBool(string name, bool value) => bools[name] = value;

		public void SetTrigger(string name) => triggers.Add(name);

		// No clips are played, so a step changes nothing.
		public void Update(float deltaTime) { }
	}
}
