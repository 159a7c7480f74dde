/*
 * Spawns bullet patterns. Shoot arms the point after waitTime calls, and Update then fires bursts
 * of shootNum volleys, one every span frames, each a fan of num bullets with multiBullet copies.
 * Bursts are separated by pauses until shootSetNum bursts are done, and then waitFlag is set.
 * While a start-effect object exists, Update only moves that object and holds fire. Stop aborts a
 * run, IsShoot reports a volley fired this frame, and IsWait reports a finished or stopped run.
 */
using UnityEngine;

public class ShotPoint : BaseGameObject
{
  public Bullet bullet;
  public int span = 10;
  public int shootSpan = 60;
  public int shootNum = 5;
  public int num = 5;
  public float range = 45;
  public float speed = 1;
  public int waitTime = 0;
  public int shootSetNum = 3;
  public EffectBullet shotEffect;
  public GameObject startEffect;
  public bool lookPlayer = false;
  public bool saveLookRot = false;
  public float rotSpeed = 0;
  public float addSpeed = 0;
  public float random = 0;
  public float randomRot = 0;
  public float offset = 0;
  public bool offsetRotChange = false;
  public bool offsetNormalAngle = true;
  public bool offsetLookPlayer = false;
  public int multiBullet = 1;
  public float multiSpeed = 0.5f;
  public float multiAngle = 10;
  public bool startFlag = false;
  public SeManager.SeType shotSeType = SeManager.SeType.Shot01;
  public SeManager.SeType startSeType = SeManager.SeType.Shot01;
  GameObject bulletParent;
  int count = 0;
  int shootCount = 0;
  bool shotFlag = false;
  int waitCount = 0;
  bool isShoot = false;
  bool waitFlag = false;
  GameObject startEffectWork = null;
  float savePlayerLookAngle = 0;
  SpriteRenderer sprite;

  float addSpeedWork = 0;

  // Start is called before the first frame update
  void Start()
  {
    // Bullets are parented under the player or enemy container, chosen by the prefab's layer.
    bulletParent = (bullet.gameObject.layer == LayerMask.NameToLayer("PlayerBullet")) ?
        GameManager.Instance.PlayerBulletParent : GameManager.Instance.EnemyBulletParent;
    sprite = GetComponent<SpriteRenderer>();
    // With waitTime 0, startFlag fires at spawn. Otherwise waitCount is preset so that the first
    // Shoot call starts at once.
    if (startFlag) {
      Shoot();
    } else {
      waitCount = waitTime;
    }
  }

  // Update is called once per frame
  void Update()
  {
    isShoot = false;
    if (startEffectWork) {
      startEffectWork.transform.localPosition = transform.position;
    } else {
      if (shotFlag) {
        if (shootCount % shootSpan == 0) {
          if (count % span == 0) {
            if (!lookPlayer) {
              transform.Rotate(0, 0, rotSpeed);
            } else {
              // With saveLookRot, the aim taken on a burst's first volley is kept for the whole
              // burst.
              if (!saveLookRot || count == 0) {
                float radian = Mathf.Atan2(GameManager.Instance.Player.transform.position.y - transform.position.y,
                                          GameManager.Instance.Player.transform.position.x - transform.position.x);
                // Adds 180 degrees to the direction toward the player, the same convention used
                // when the point turns to face the player below.
                savePlayerLookAngle = (radian * Mathf.Rad2Deg) + 180;
              }
            }

            // Centres the fan on the aim. With range 45 and num 5 the angles are 22.5, 11.25, 0,
            // -11.25 and -22.5, and a single bullet goes at 0.
            float start = (num != 1) ? range * 0.5f : 0;
            float s = (num != 1) ? range / (num - 1) : 0;
            // All bullets in a volley share one random rotation.
            float r = Random.Range(0, randomRot);
            for (int i = 0; i < num; i++) {
              for (int j = 0; j < multiBullet; j++) {
                Bullet obj = Instantiate(bullet);
                obj.transform.SetParent(bulletParent.transform);
                // Each extra copy j is turned by multiAngle and, further down, sped up by
                // multiSpeed.
                float angle = -s * i + start + multiAngle * j + r;
                Vector3 objPos = transform.position;
                // With an offset, each bullet spawns on a circle of radius offset times the scale
                // along its own angle. offsetNormalAngle false then replaces the heading with an
                // aim at the player.
                if (offset > 0) {
                  if (offsetRotChange) {
                    angle += savePlayerLookAngle;
                  } else {
                    angle += transform.eulerAngles.z;
                  }
                  float rad = angle * Mathf.Deg2Rad;
                  float tmpOffset = offset * transform.lossyScale.x;
                  objPos.x += Mathf.Cos(rad) * tmpOffset;
                  objPos.y += Mathf.Sin(rad) * tmpOffset;

                  if (!offsetNormalAngle) {
                    if (offsetLookPlayer) {
                      angle = Mathf.Atan2(GameManager.Instance.Player.transform.position.y - objPos.y,
                          GameManager.Instance.Player.transform.position.x - objPos.x) * Mathf.Rad2Deg + 180;
                    } else {
                      angle = savePlayerLookAngle;
                    }
                  }
                } else {
                  // savePlayerLookAngle is only set while lookPlayer is on, so otherwise it stays
                  // 0 and the point's own z rotation gives the heading.
                  angle += savePlayerLookAngle;
                  if (!lookPlayer) {
                    angle += transform.eulerAngles.z;
                  }
                }
                obj.transform.localPosition = objPos;
                obj.transform.localScale = transform.lossyScale;
                obj.transform.localEulerAngles += Vector3.forward * angle;
                obj.speed = speed + (multiSpeed * j) + addSpeedWork;
                obj.CreaterObj = gameObject;
                if (random != 0) {
                  obj.transform.localPosition = Common.GetRandomVector(random) + obj.transform.localPosition;
                }
                if (shotEffect) {
                  var e = Instantiate(shotEffect);
                  e.transform.localPosition = obj.transform.localPosition;
                  e.transform.parent = EffectManager.Instance.transform;
                  // Unless the effect is fastFlag, the bullet is given to the effect and
                  // deactivated.
                  if (!shotEffect.fastFlag) {
                    e.bullet = obj;
                    obj.gameObject.SetActive(false);
                  }
                }
              }
            }
            // The speed bonus grows each volley and resets after each burst, so addSpeed 0.2 gives
            // +0, +0.2, +0.4 and so on.
            addSpeedWork += addSpeed;
            SeManager.Instance.Play(shotSeType);
            isShoot = true;
          }
          count++;
          // With the defaults (span 10, shootNum 5) a burst fires on count 0, 10, 20, 30 and 40
          // and ends after 50 frames. shootCount then steps through a 59-frame pause up to 60.
          if (count >= shootNum * span) {
            count = 0;
            shootCount++;
            addSpeedWork = 0;
            // With shootSetNum 3 and shootSpan 60, bursts end at shootCount 1, 61 and 121. The
            // stop comes at 121 ≥ 120, which gives exactly 3 bursts.
            if (shootCount >= (shootSetNum - 1) * shootSpan) {
              shotFlag = false;
              shootCount = 0;
              waitFlag = true;
              startEffectWork = null;
            }
          }
        } else {
          shootCount++;
        }
        // While firing, a visible point turns to face the player every frame.
        if (lookPlayer && sprite) {
          float radian = Mathf.Atan2(GameManager.Instance.Player.transform.position.y - transform.position.y,
                                    GameManager.Instance.Player.transform.position.x - transform.position.x);
          transform.eulerAngles = Vector3.forward * ((radian * Mathf.Rad2Deg) + 180);
        }
      }
    }
  }
  public void Shoot()
  {
    if (!shotFlag) {
      // Each call while idle counts one toward waitTime. With waitTime 30 and waitCount at 0, the
      // 31st call starts firing.
      if (waitCount >= waitTime) {
        shotFlag = true;
        waitFlag = false;
        addSpeedWork = 0;
        waitCount = 0;
        if (startEffect) {
          GameObject o = Instantiate(startEffect);
          o.transform.parent = EffectManager.Instance.transform;
          o.transform.localPosition = transform.position;
          o.transform.eulerAngles = transform.eulerAngles;
          o.transform.localScale = transform.lossyScale;
          startEffectWork = o;
        }
        SeManager.Instance.Play(startSeType);
      } else {
        waitCount++;
      }
    }
  }
  /// <summary>
  /// Clears every counter, marks the point as waiting and destroys any pending start effect.
  /// </summary>
  public void Stop()
  {
    if (shotFlag) {
      shotFlag = false;
      isShoot = false;
      waitFlag = true;
      count = 0;
      shootCount = 0;
      waitCount = 0;
      addSpeedWork = 0;
      if (startEffectWork) {
        Destroy(startEffectWork);
      }
    }
  }
  /// <summary>
  /// Cleared at the start of each Update, so it is true only on frames that fired a volley.
  /// </summary>
  public bool IsShoot()
  {
    return isShoot;
  }
  /// <summary>
  /// Stays true from the end or stop of a run until Shoot starts the next one.
  /// </summary>
  public bool IsWait()
  {
    return waitFlag;
  }
}
