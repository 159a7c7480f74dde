using UnityEngine;

public class ShotPointObj : BaseGameObject
{
  [SerializeField]
  ShotPoint shotPoint;

  // Start is called before the first frame update
  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {
    // Removes this object once its emitter finishes a run or is gone.
    if (shotPoint) {
      if (shotPoint.IsWait()) {
        Destroy(gameObject);
      }
    } else {
      Destroy(gameObject);
    }
  }
}
