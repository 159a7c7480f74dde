/*
 * Singleton that plays each track as an optional intro clip followed by a looping clip, using two
 * AudioSources. The loop is scheduled on the DSP clock to start when the intro ends. Volume is a 0
 * to 100 value taken from SaveData. SetFadeout starts a per-frame countdown in Update that lowers
 * both sources and stops them at zero, and Play cancels any fade.
 */
using System.Collections.Generic;
using UnityEngine;

public class BgmManager : SingletonMonoBehaviour<BgmManager> {
	public enum BgmType {
		Stage01,
		Stage02,
		Stage03,
		Stage04,
		Stage05,
		Stage06,
		Boss01,
		Boss02,
		Stage07,
		Boss03,
		Prologue,
		Story01,
		Story02,
		Story03,
		Ending,

		Title,

		/// <summary>
		/// Max is a bound, not a track; each other value indexes ClipList directly, so ClipList
		/// must follow the enum order.
		/// </summary>
		Max,
	}

	[System.Serializable]
	public struct LoopClip {
		public AudioClip intro;  //イントロ
		public AudioClip loop;   //ループ
	}

	public class BgmData {
		public BgmType bgmId; //呼び出し時に指定するもの
		public string title;  //表示用タイトル

		public BgmData(BgmType bgmId, string title) {
			this.bgmId = bgmId;
			this.title = title;
		}
	}

	//抜けるフレーム（抜けるまでの間）
	const int DefaultFadeoutTime = 120;
	const float Delay = 0.1f;

	/// <summary>
	/// Listed in display order, which is separate from ClipList's enum order.
	/// </summary>
	public static readonly BgmData[] bgmDataArray = new BgmData[] {
		new BgmData(BgmType.Prologue, "OPENING THEME"),
		new BgmData(BgmType.Title, "TITLE THEME"),
		new BgmData(BgmType.Stage01, "MODERN WITCH"),
		new BgmData(BgmType.Stage02, "WAREHOUSE THERE"),
		new BgmData(BgmType.Stage03, "CLOUD OBSTRUCT"),
		new BgmData(BgmType.Stage04, "SINGLE MOON"),
		new BgmData(BgmType.Boss01, "YES BIG DEAL"),
		new BgmData(BgmType.Stage05, "DEKUNOBOT"),
		new BgmData(BgmType.Stage06, "IN THE NEST"),
		new BgmData(BgmType.Boss02, "EYE OF THE BLACK"),
		new BgmData(BgmType.Stage07, "SPIRITUAL CHALLENGE"),
		new BgmData(BgmType.Boss03, "ANGRY EARTH"),
		new BgmData(BgmType.Story01, "STORY THEME 1"),
		new BgmData(BgmType.Story02, "STORY THEME 2"),
		new BgmData(BgmType.Story03, "STORY THEME 3"),
		new BgmData(BgmType.Ending, "ENDING THEME"),
	};

	public List<LoopClip> ClipList = new List<LoopClip>();

	[SerializeField] AudioSource SourceIntro;
	[SerializeField] AudioSource SourceLoop;

	int volume = 0;
	int fadeoutTime = DefaultFadeoutTime;

	bool fadeFlag = false;
	int fadeCount = 0;

	void Start() {
		SetVolume(SaveData.bgmVolume);
	}

	void Update() {
		if(fadeFlag) {
			// Volume is scaled by the fraction of the fade left: a fade time of 120 at volume 80
			// gives 0.8, then 0.4 with 60 frames left.
			SourceIntro.volume = (float)fadeCount / fadeoutTime * (volume / 100f);
			SourceLoop.volume = (float)fadeCount / fadeoutTime * (volume / 100f);
			fadeCount--;

			// This reaches zero when fadeCount hits 0, and both sources are then stopped.
			if(SourceIntro.volume <= 0f) {
				SourceIntro.volume = 0f;
				SourceLoop.volume = 0f;
				fadeFlag = false;

				SourceIntro.Stop();
				SourceLoop.Stop();
			}
		}
	}

	public void Play(BgmType type) {
		// Restores the saved volume in case a fade lowered it.
		SetVolume(SaveData.bgmVolume);

		fadeFlag = false;

		if(type >= BgmType.Max) {
			return;
		}

		//BGM再生
		if(SourceIntro) {
			SourceIntro.Stop();
			if(ClipList[(int)type].intro) {
				SourceIntro.clip = ClipList[(int)type].intro;
				// Being scheduled at the current DSP time, the intro starts right away.
				SourceIntro.PlayScheduled(AudioSettings.dspTime);
			}
		}

		if(SourceLoop) {
			SourceLoop.Stop();
		}

		if(SourceLoop && ClipList[(int)type].loop) {
			SourceLoop.clip = ClipList[(int)type].loop;

			if(ClipList[(int)type].intro) {
				//同時再生だと誤差なのかイントロ後ループ再生まで時差が出るのである程度の余裕を持つためにディレイ再生
				SourceLoop.PlayScheduled(AudioSettings.dspTime + ClipList[(int)type].intro.length);
			} else { 
				// With no intro, the loop starts at once.
				SourceLoop.Play();
			}
		}
	}

	public void SetVolume(int v) {
		volume = v;
		// A value of 100 maps to full volume 1.
		SourceIntro.volume = volume / 100f;
		SourceLoop.volume = volume / 100f;
	}

	public void SetFadeout(int time) {
		if(!fadeFlag) {
			fadeFlag = true;
		}

		// Calling again during a fade restarts from full volume over the new time.
		fadeCount = time;
		fadeoutTime = time;
	}
}
