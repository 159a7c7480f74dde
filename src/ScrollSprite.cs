/*
 * Tiles one sprite as a grid of child SpriteRenderers across a 640x480 area centred on the parent,
 * then scrolls them by -move times scrollRate. Tiles that leave past the left or bottom edge jump
 * a whole grid span to the far side. Exact positions are kept in savePosArray, while the rendered
 * positions are floored to whole units.
 */
using UnityEngine;

public class ScrollSprite : BaseGameObject
{
  [SerializeField]
  bool loopX;
  [SerializeField]
  bool loopY;
  [SerializeField]
  bool flipY;
  public Sprite sprite;
  public int orderInLayer;
  public Material mat;
  public float notScaleMoveX;
  public Vector3 move;

  BgManager bgManager;
  SpriteRenderer[,] spriteArray;
  Vector3[,] savePosArray;

  // Start is called before the first frame update
  void Start()
  {
    // Update does nothing unless the parent has a BgManager.
    bgManager = transform.parent.gameObject.GetComponent<BgManager>();
    // The first tile's centre sits half a tile inside the bottom edge at -240, and the same is
    // done for the left edge at -320.
    float vy = (loopY) ? -240 + sprite.bounds.size.y * 0.5f : 0;
    int xn = 1;
    int yn = 1;
    if (loopX) {
      // Two extra tiles cover partial tiles at both ends. A 100-wide sprite gives 6 + 2 = 8
      // columns.
      xn = (int)(640 / sprite.bounds.size.x) + 2;
    }
    if (loopY) {
      yn = (int)(480 / sprite.bounds.size.y) + 2;
    }
    spriteArray = new SpriteRenderer[yn, xn];
    savePosArray = new Vector3[yn, xn];
    for (int i = 0; i < yn; i++) {
      float tmpVx = (loopX) ? -320 + sprite.bounds.size.x * 0.5f : 0;
      for (int j = 0; j < xn; j++) {
        SpriteRenderer r = new GameObject("Sprite" + (i + 1) + "-" + (j + 1)).AddComponent<SpriteRenderer>();
        r.sprite = sprite;
        r.sortingLayerName = "BG";
        r.sortingOrder = orderInLayer;
        r.transform.SetParent(transform);
        r.transform.localPosition = new Vector3(tmpVx, vy, 0);
        r.transform.localEulerAngles = Vector3.zero;
        r.flipY = flipY;
        savePosArray[i, j] = r.transform.localPosition;
        if (mat) {
          r.material = mat;
        }
        spriteArray[i, j] = r;
        tmpVx += sprite.bounds.size.x;
      }
      vy += sprite.bounds.size.y;
    }
  }
  // Update is called once per frame
  void Update()
  {
    if (bgManager) {
      for (int i = 0; i < spriteArray.GetLength(0); i++) {
        for (int j = 0; j < spriteArray.GetLength(1); j++) {
          if (spriteArray[i, j]) {
            // Scrolling works from the saved exact position, not the floored one that was drawn.
            spriteArray[i, j].transform.localPosition = savePosArray[i, j];
            Vector3 v = spriteArray[i, j].transform.localPosition;
            v.x = -move.x * bgManager.scrollRate.x;
            v.y = -move.y * bgManager.scrollRate.y;
            spriteArray[i, j].transform.localPosition += v;
            float x = spriteArray[i, j].transform.localPosition.x + sprite.bounds.size.x * 0.5f;
            float y = spriteArray[i, j].transform.localPosition.y + sprite.bounds.size.y * 0.5f;
            // x is the tile's right edge, so the jump happens only once the tile is fully off the
            // left. With 8 tiles of 100 it moves right by 800.
            if (x < -320) {
              x = sprite.bounds.size.x * spriteArray.GetLength(1);
              spriteArray[i, j].transform.localPosition += Vector3.right * x;
            }
            if (y < -240) {
              y = sprite.bounds.size.y * spriteArray.GetLength(0);
              spriteArray[i, j].transform.localPosition += Vector3.up * y;
            }
            // Saving before flooring lets fractional movement accumulate across frames instead of
            // being snapped away.
            savePosArray[i, j] = spriteArray[i, j].transform.localPosition;
            v = spriteArray[i, j].transform.localPosition;
            v.x = Mathf.Floor(v.x);
            v.y = Mathf.Floor(v.y);
            spriteArray[i, j].transform.localPosition = v;
          }
        }
      }
    }
  }
}
