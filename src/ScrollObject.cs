/*
 * Each frame it shifts by -move scaled per axis by bgManager.scrollRate, does nothing without a
 * bgManager, and destroys itself once it becomes invisible.
 */
using UnityEngine;

public class ScrollObject : BaseGameObject
{
  [SerializeField]
  BgManager bgManager;
  public Vector3 move;

  void Start()
  {
  }
  void Update()
  {
    if (bgManager) {
      Vector3 v = Vector3.zero;
      v.x = -move.x * bgManager.scrollRate.x;
      v.y = -move.y * bgManager.scrollRate.y;
      transform.localPosition += v;
    }
  }
  void OnBecameInvisible()
  {
    Destroy(gameObject);
  }
}
