/*
 * Plays sound effects through one AudioSource, with ClipList indexed by SeType value. Each type
 * may play at most MaxCount times until ResetPlayCount clears the counters, so extra requests in
 * between are dropped. Volume comes from SaveData as a 0–100 value.
 */
using System.Collections.Generic;
using UnityEngine;

public class SeManager : SingletonMonoBehaviour<SeManager>
{
  public enum SeType
  {
    None,
    Shot01,
    Explosion01,
    Explosion02,
    Explosion03,
    Shield01,
    EnemyShot01,
    ChargeBeam01,
    Cursor01,
    Beam01,
    Move01,
    ChargeShot01,
    Shot02,
    Laser01,
    EnemyShot02,
    Explosion04,
    BombWave,
    EnemyShot03,
    EnemyShot04,
    Explosion05,
    EnemyShot05,
    Speak,
    EyeOpen,
    DamageVoice,
    ItemGet,
    BombShot,
    Extend,
    EnemyDying,
    Max
  }

  /// <summary>
  /// With a limit of 1, a second Play of the same type is ignored until ResetPlayCount.
  /// </summary>
  private const int MaxCount = 1;
  /// <summary>
  /// The order must match SeType. Index 0 belongs to None and is never played.
  /// </summary>
  public List<AudioClip> ClipList = new List<AudioClip>();
  [SerializeField]
  AudioSource Source;
  int volume;
  int[] sePlayCountArray = new int[(int)SeType.Max];

  void Start()
  {
    SetVolume(SaveData.seVolume);
  }
  public void ResetPlayCount()
  {
    for (int i = 0; i < sePlayCountArray.Length; i++) {
      sePlayCountArray[i] = 0;
    }
  }
  public void Play(SeType type)
  {
    // None and Max are sentinels, and Max also sizes the counter array.
    if (type == SeType.None || type == SeType.Max) {
      return;
    }
    if (sePlayCountArray[(int)type] < MaxCount && Source) {
      Source.PlayOneShot(ClipList[(int)type]);
      sePlayCountArray[(int)type]++;
    }
  }
  public void SetVolume(int v)
  {
    volume = v;
    // A volume of 75 becomes 0.75.
    Source.volume = volume / 100.0f;
  }
}
