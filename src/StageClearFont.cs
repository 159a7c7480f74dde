/*
 * Animates the stage-clear title: at frame 120 it appears at four times size and fades in while
 * shrinking to normal over 100 frames, then shows the bomb-stock bonus if BonusFlag was set, and
 * the object destroys itself at frame 360.
 */
using UnityEngine;

public class StageClearFont : BaseGameObject
{
    const int EndTime = 360;
    const int CreateTime = 120;

    const float BaseScale = 4.0f;

    readonly Color fontColor = new Color(0.8f,0.8f,1.0f,1.0f);


    [SerializeField] AsciiFontManager font;
    [SerializeField] AsciiFontManager bonusFont;

    int endCount;
    bool bonusFlag;

    /// <summary>
    /// Write-only; set by Stage06Clear or StageManager before the title appears.
    /// </summary>
    public bool BonusFlag
    {
        set { bonusFlag = value; }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (endCount == CreateTime && font)
        {
            font.gameObject.SetActive(true);
            font.transform.localScale = Vector3.one * BaseScale;
            font.SetColor(fontColor);
            font.fontColor.a = 0.0f;
        }

        if (font.gameObject.activeSelf)
        {
            int frame = endCount - CreateTime;
            if (frame < 100)
            {
                float rate = (float)frame / 100;
                // Example: 50 frames in, rate is 0.5, so scale is 1 + 4 × 0.5 = 3 and the color,
                // alpha included, is at half strength.
                font.transform.localScale = Vector3.one + Vector3.one * BaseScale * (1.0f - rate);
                font.SetColor(fontColor * rate);
            }
            else
            {
                font.transform.localScale = Vector3.one;
                font.SetColor(fontColor);

                // The bonus object's active state is the once-only guard, so the bonus score is
                // added a single time.
                if (bonusFont && bonusFont.gameObject.activeSelf == false && bonusFlag == true)
                {
                    SingletonMonoBehaviour<GameManager>.Instance.AddScore(GameManager.BombStockBonus);
                    bonusFont.gameObject.SetActive(true);
                    // The bonus value is appended to whatever text the bonus font already holds.
                    bonusFont.text += GameManager.BombStockBonus;
                }
            }
        }

        if (endCount == EndTime)
        {
            Destroy(this.gameObject);
        }

        endCount++;
    }
}
