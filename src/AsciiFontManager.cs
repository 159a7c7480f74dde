/*
 * Draws the string in text as a row of AsciiFont clones of fontBase, one per character. Glyph
 * sprites come from a sprite sheet loaded once into a static array shared by every instance,
 * indexed by character code. Each frame Update adds clones at the end or removes them from the
 * front until their count matches the text length, then reapplies each glyph's sprite, position
 * and color. SetColor and SetAlpha only change fontColor, which takes effect on the next Update.
 */
using System.Collections.Generic;
using UnityEngine;

public class AsciiFontManager : MonoBehaviour
{
    public Color fontColor = Color.white;
    /// <summary>
    /// Indexed by the character's numeric code, so the sheet's sprite order has to follow character
    /// codes.
    /// </summary>
    public static Sprite[] SpriteList;
    private const string FontFileName = "Font16";
    public string text;
    public AsciiFont fontBase;
    public float space;
    public bool center;
    private List<AsciiFont> asciiFontList = new List<AsciiFont>();
    public int sortingOrderNum;

    private int textLength;

    private void Awake()
    {
        if(asciiFontList.Count != 0)
        {
            for(int i = 0; i < asciiFontList.Count; i++)
            {
                Destroy(asciiFontList[0].gameObject);
                asciiFontList.RemoveAt(0);
            }
        }

        if(SpriteList == null)
        {
            SpriteList = Resources.LoadAll<Sprite>( FontFileName );
        }
    }

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < text.Length; i++)
        {
            AddFontList();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (asciiFontList != null)
        {
            if (asciiFontList.Count != text.Length)
            {
                int r = text.Length - asciiFontList.Count;
                if( r > 0 )
                {
                    for (int i = 0; i < r; i++)
                    {
                        AddFontList();
                    }
                }
                else if( r < 0 )
                {
                    r = Mathf.Abs( r );
                    for (int i = 0; i < r; i++)
                    {
                        Destroy(asciiFontList[0].gameObject);
                        asciiFontList.RemoveAt(0);
                    }
                }
            }
        }

        if (asciiFontList != null && fontBase != null)
        {
            // Centering shifts the row back by half its width: with 3 glyphs and space 10, s is
            // 10, and the glyphs sit at -10, 0 and 10 from fontBase.
            float s = center ? space*(asciiFontList.Count - 1) / 2.0f : 0;

            // 位置調整
            for (int i = 0; i < asciiFontList.Count; i++)
            {
                if (asciiFontList[i] != null)
                {
                    // 画像反映
                    asciiFontList[i].sprite.sprite = SpriteList[(int)text[i]];
                    // Sprite, position and color are rewritten every frame, so changes to text,
                    // space, center or fontColor show without rebuilding the clones.
                    asciiFontList[i].transform.localPosition = fontBase.transform.localPosition + Vector3.right * ((space * i) - s);
                    asciiFontList[i].sprite.color = fontColor;
                }
            }
        }
    }

    private void AddFontList()
    {
        if (fontBase == null || asciiFontList == null)
        {
            return;
        }

        // 生成
        var obj = Instantiate(fontBase);
        obj.transform.SetParent(this.transform);
        obj.transform.localScale = Vector3.one;
        obj.transform.localEulerAngles = Vector3.zero;
        
        obj.sprite.color = fontColor;
        // The clone is activated explicitly, so fontBase can be kept inactive as a template.
        obj.gameObject.SetActive(true);

        if (obj.sprite != null)
        {
            // The new glyph takes the character at its own index, so clones must be added one at a
            // time, in order.
            obj.sprite.sprite = SpriteList[(int)text[asciiFontList.Count]];

            if( sortingOrderNum != 0 )
            {
                obj.sprite.sortingOrder = sortingOrderNum;
            }

            // 位置調整
            float s = center ? space * (text.Length - 1) / 2.0f : 0;
            obj.transform.localPosition = fontBase.transform.localPosition + Vector3.right * (space * asciiFontList.Count - s);
        }

        if (asciiFontList != null)
        {
            asciiFontList.Add(obj);
        }
    }

    // 色変更
    public void SetColor( Color color )
    {
        fontColor = color;
    }

    // アルファ値の変更
    public void SetAlpha(float alpha)
    {
        fontColor.a = alpha;
    }

    // 位置揃え
    public void Align()
    {
    }
}
