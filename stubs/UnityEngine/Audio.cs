// Stand-in for Unity's audio and Animator. No sound is made: a source keeps its clip and volume
// and says whether it plays on the DSP clock, which follows frame time. An Animator keeps its
// parameters, and a trigger plays the clip the host gave it for that trigger (StandIn.SetClip):
// nothing moves, but as the game steps the Animator, each event the clip passes calls its method,
// by name, on the scripts of the Animator's object.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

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

	/// <summary>A clip as far as the stand-in plays it: its events.</summary>
	public class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public void AddEvent(AnimationEvent evt) => events.Add(evt);
	}

	public class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly HashSet<string> triggers = new HashSet<string>();
		// The clip each trigger starts; serialized, so a clone keeps them.
		[SerializeField] List<string> clipTriggers = new List<string>();
		[SerializeField] List<AnimationClip> clips = new List<AnimationClip>();
		AnimationClip playing;
		float playTime;

		public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;

		public void SetBool(string name, bool value) => bools[name] = value;

		public void SetTrigger(string name)
		{
			triggers.Add(name);
			int i = clipTriggers.IndexOf(name);
			if (i >= 0) {
				playing = clips[i];
				playTime = 0;
			}
		}

		/// <summary>Plays the clip on by deltaTime; each event passed calls its method on the object's scripts.</summary>
		public void Update(float deltaTime)
		{
			if (playing == null) return;
			float from = playTime;
			playTime += deltaTime;
			foreach (AnimationEvent e in playing.events.Where(evt => evt.time >= from && evt.time < playTime)) {
				foreach (MonoBehaviour mb in gameObject.components.OfType<MonoBehaviour>().ToArray()) {
					mb.GetType().GetMethod(e.functionName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
						null, Type.EmptyTypes, null)?.Invoke(mb, null);
				}
			}
		}

		internal void SetClip(string trigger, AnimationClip clip)
		{
			clipTriggers.Add(trigger);
			clips.Add(clip);
		}
	}
}
