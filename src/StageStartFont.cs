/*
 * Shows the stage or challenge number: the letter spacing closes from 116 to 16 while alpha rises
 * to 1 over time frames (40 in challenges, 90 otherwise), then the text squashes vertically
 * between 60 and 80 frames later.
 */
using UnityEngine;

public class StageStartFont : BaseGameObject
{
    const int Time = 90;
    const float BaseSpace = 100;

    [SerializeField] AsciiFontManager font;

    int count;
    int time;

    // Start is called before the first frame update
    void Start()
    {
        if (GameManager.ChallengeFlag == true)
        {

            font.text = "CHALLENGE " + (GameManager.ChallengeNum + 1);
            time = 40;
        }
        else
        {
            font.text = " STAGE " + (GameManager.StageNum + 1);
            time = Time;
        }

        font.space = 116.0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (count <= time + 80 && count > time + 60)
        {
            font.transform.localScale -= Vector3.up * 0.05f;
            if (font.transform.localScale.y <= 0.0f)
            {
                Destroy(this.gameObject);
            }
        }

        if (count <= time)
        {
            // Example with time 90: at count 45, rate is 0.5, giving spacing 66 and alpha 0.5.
            float rate = (float)count / time;
            font.space = 16.0f + BaseSpace * (1.0f - rate);
            font.fontColor.a = rate;
        }

        count++;
    }
}
