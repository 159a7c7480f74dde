/*
 * Floating score text that drifts upward and flashes white for large values. After CountLimit
 * frames it shrinks in height and destroys itself when the height reaches zero. Start picks the
 * base colour from num and shows or hides the hit-count label.
 */
using UnityEngine;

public class FontEffect : BaseGameObject {


    private const int ColorChangeNum = 8000;
    private const int ColorChangeMaxNum = 64000;

    private const int CountLimit = 60;

    public AsciiFontManager font;
    public int num = 0;
    private Color defaultColor = Color.white;

    public int hitNum = 0;

    [SerializeField]
    private AsciiFontManager fontPoint;

    [SerializeField]
    private AsciiFontManager fontHit;

    private int count = 0;

    private const string HitStr = "HIT";

	void Start()
    {
        // At 64000 or more the text turns yellow and the point label white; below that the font's
        // own colour is kept.
        if(num >= ColorChangeMaxNum)
        {
            defaultColor = Color.yellow;
            if(fontPoint)
            {
                fontPoint.SetColor(Color.white);
            }
        }
        else
        {
            defaultColor = font.fontColor;
        }

        if(fontHit)
        {
            if(hitNum > 0)
            {
                // e.g. hitNum 5 shows "5HIT"; a count of 0 or less hides the label.
                fontHit.text = hitNum + HitStr;
            }
            else
            {
                fontHit.gameObject.SetActive(false);
            }
        }
    }

    void Update ()
    {
        if(font)
        {
            font.transform.localPosition += Vector3.up * 0.2f;
        }

        if (num >= ColorChangeNum)
        {
            // From 8000 up, white shows on 2 of every 6 frames, when count % 6 is 4 or 5.
            if (count % 6 > 3)
            {
                font.SetColor(Color.white);
            }
            else
            {
                font.SetColor(defaultColor);
            }
        }
        else
        {
            font.SetColor(defaultColor);
        }

        if(count > CountLimit)
        {
            // After 60 frames the y scale falls by 0.1 per frame, so starting from 1 the text is
            // gone in about 10 frames.
            font.transform.localScale -= Vector3.up * 0.1f;
            if(font.transform.localScale.y <= 0)
            {
                Destroy(this.gameObject);
            }
        }

        count++;

    }

}
