/*
 * Plays a story scene as a typewriter dialogue. Start marks the story as opened and saves, copies
 * the chosen StoryData, shows page 0's speaker, background, move and music, and starts the Caption
 * coroutine. Caption types the page text. Update either skips the typing or, once a page is done,
 * sets up the next page's speaker, background, move, sprite and music cues before typing again.
 * After the last page, or on Start, SelectScene fades to the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoryManager : MonoBehaviour
{
    /// <summary>
    /// Set before this scene loads; StoryId picks the story and the save flag, and MovieMode
    /// changes the unlock rule and the exit scene.
    /// </summary>
    static public bool MovieMode;
    static public int StoryId;

    public const int StoryMax = 10;
    public const int ChallengeStartId = 8;

    readonly Vector3 DefaultBgPos = new Vector3(-208,176,0);

    [SerializeField] Text font;
    [SerializeField] Text nameText;

    [SerializeField] Outline textOutline;
    [SerializeField] Outline nameTextOutline;


    [SerializeField] SpriteRenderer spriteObjBase;
    [SerializeField] SpriteRenderer bgSprite;

    [SerializeField] CanvasScaler cs;

    [System.Serializable]
    public struct SpeakerData
    {
        public List<string> name;
        public Color outlineColor;
    }
    [SerializeField] List<SpeakerData> speakerDataList = new List<SpeakerData>();
    const int CaptionFrame = 5;

    int captionId;
    /// <summary>
    /// captionId is the page being typed until CaptionEnd, then the next page to show; endFlag is
    /// true while waiting for input after a page has finished.
    /// </summary>
    bool endFlag;

    [SerializeField] List<StoryData> storyDayaList = new List<StoryData>();

    StoryData storyDataWork;

    Tween tweenWork;
    Vector3 endPos;

    SpriteRenderer spriteObjWork;
    // Start is called before the first frame update
    void Start()
    {
        SaveData.data.storyOpenArray[StoryId] = true;

        // Outside movie mode, reaching story 7 also unlocks story 6.
        if(MovieMode == false && StoryId == 7)
        {
            SaveData.data.storyOpenArray[6] = true;
        }

        SaveData.Save();

        InputController.Start();

        // A copy, because the cue lists are emptied with RemoveAt as pages pass; editing the asset
        // directly would lose them.
        storyDataWork = Instantiate(storyDayaList[StoryId]);

        font.material.mainTexture.filterMode = FilterMode.Point;
        font.text = "";

        nameText.material.mainTexture.filterMode = FilterMode.Point;

        //　スピーカー名
        int speakerID = storyDataWork.pageDataList[0].speakerId;
        int language = SaveData.language;



        // Falls back to the first name when the speaker has no entry for the current language.
        if (language > speakerDataList[speakerID].name.Count - 1)      
        {
            language = 0;
        }

        nameText.text = speakerDataList[speakerID].name[language];
        textOutline.effectColor       = speakerDataList[speakerID].outlineColor;
        nameTextOutline.effectColor = speakerDataList[speakerID].outlineColor;

        //　BG
        bgSprite.sprite = storyDataWork.GetBgSprite(0);
        bgSprite.transform.localPosition = DefaultBgPos;
        
        // Page 0's move cue starts here since Update only handles later pages.
        SetTween();

        //　BGM
        if (storyDataWork.bgmDataList.Count > 0)
        {
            // The first music cue plays at once, whatever its pageId.
            SingletonMonoBehaviour<BgmManager>.Instance.Play(storyDataWork.bgmDataList[0].bgmType);

            storyDataWork.bgmDataList.RemoveAt(0);
        }


        // Integer division: a 1080-pixel screen gives a scale of 2, and 720 gives 1.
        cs.scaleFactor = Screen.height / 480;

        StartCoroutine(Caption());
    }

    // Update is called once per frame
    void Update()
    {
        InputController.Update();

        SingletonMonoBehaviour<SeManager>.Instance.ResetPlayCount();

        // Input is ignored during a scene fade.
        if (SingletonMonoBehaviour<Fade>.Instance.IsChangeScene() == false
            && InputController.GetButtonDown(InputController.Button.Shot) == true)
        {
            if (endFlag == true)
            {
                // captionId was already advanced by CaptionEnd, so reaching the page count means
                // the last page has been read.
                if(captionId >= storyDataWork.pageDataList.Count)
                {

                    SelectScene();
                    //　破棄
                    DeleteTween();
                }
                else
                {
                    //　スピーカー名
                    int speakerID = storyDataWork.pageDataList[captionId].speakerId;
                    font.text = "";

                    int language = SaveData.language;
                    if (language > speakerDataList[speakerID].name.Count - 1)
                    {
                        language = 0;
                    }

                    nameText.text = speakerDataList[speakerID].name[language];
                    textOutline.effectColor = speakerDataList[speakerID].outlineColor;
                    nameTextOutline.effectColor = speakerDataList[speakerID].outlineColor;

                    //　背景
                    if (bgSprite.sprite != storyDataWork.GetBgSprite(captionId))
                    {
                        //　破棄
                        DeleteTween();

                        bgSprite.transform.localPosition = DefaultBgPos;

                        if (spriteObjWork)
                        {
                            Destroy(spriteObjWork.gameObject);
                        }

                        bgSprite.sprite = storyDataWork.GetBgSprite(captionId);
                    }


                    //　移動
                    SetTween();

                    //　CG
                    if(storyDataWork.spriteObjDataList.Count > 0 && captionId == storyDataWork.spriteObjDataList[0].pageId)
                    {
                        //　破棄
                        DeleteTween();

                        // Copies the template and activates it under the same parent, so each CG
                        // cue gets its own object.
                        spriteObjWork = Instantiate(spriteObjBase);
                        spriteObjWork.gameObject.SetActive(true);
                        spriteObjWork.transform.parent = spriteObjBase.transform.parent;

                        spriteObjWork.sprite = storyDataWork.spriteObjDataList[0].sprite;
                        spriteObjWork.transform.localPosition = storyDataWork.spriteObjDataList[0].pos;

                        storyDataWork.spriteObjDataList.RemoveAt(0);
                    }

                    //　BGM
                    if (storyDataWork.bgmDataList.Count > 0 && captionId == storyDataWork.bgmDataList[0].pageId)
                    {
                        SingletonMonoBehaviour<BgmManager>.Instance.Play(storyDataWork.bgmDataList[0].bgmType);

                        storyDataWork.bgmDataList.RemoveAt(0);
                    }

                    endFlag = false;
                    StartCoroutine(Caption());
                }
            }
            else
            {
                // Pressing Shot mid-typing stops the Caption coroutine and shows the full text at
                // once.
                StopAllCoroutines();
                font.text = storyDataWork.GetText(captionId);
                CaptionEnd();
            }
        }

        // Start leaves the story from any page.
        if (InputController.GetButtonDown(InputController.Button.Start) == true)
        {
            SelectScene();
        }
    }

    void SelectScene()
    {
        // Example: with StageNum at or past StageMax, a non-continue run goes to the credits and a
        // continued one to the title; otherwise play resumes in the Game scene.
        if (MovieMode || GameManager.ChallengeFlag == true)
        {
            SingletonMonoBehaviour<Fade>.Instance.SetScene("Title", 30, 3);
        }
        else
        {
            //　ゲームへ
            if (GameManager.StageNum >= GameManager.StageMax)
            {
                if (GameManager.ContinueFlag == true)
                {
                    SingletonMonoBehaviour<Fade>.Instance.SetScene("Title", 30, 3);
                }
                else
                {
                    SingletonMonoBehaviour<Fade>.Instance.SetScene("Credit", 30, 3);
                }
            }
            else
            {
                SingletonMonoBehaviour<Fade>.Instance.SetScene("Game", 30, 3);
            }
        }
    }

    IEnumerator Caption()
    {
        // Typing waits until any scene fade has finished.
        while (SingletonMonoBehaviour<Fade>.Instance.IsChangeScene() == true)
        {
            yield return null;
        }

        if (storyDataWork.pageDataList.Count > captionId)
        {
            for (int i = 0; i < storyDataWork.GetText(captionId).Length; i++)
            {
                // Spaces are added without sound or delay, so only visible characters cost five
                // frames each.
                if (storyDataWork.GetText(captionId)[i] == ' ')
                {
                    font.text += storyDataWork.GetText(captionId)[i].ToString();
                }
                else
                {
                    font.text += storyDataWork.GetText(captionId)[i].ToString();

                    SingletonMonoBehaviour<SeManager>.Instance.Play(SeManager.SeType.Speak);

                    for (int j = 0; j < CaptionFrame; j++)
                    {
                        yield return null;
                    }
                }
            }
            CaptionEnd();
        }
    }

    void CaptionEnd()
    {
        captionId++;
        endFlag = true;
    }

    void DeleteTween()
    {
        // Destroying an unfinished move snaps the background to the position it was heading for,
        // so it never stops partway.
        if (tweenWork)
        {
            Destroy(tweenWork);
            bgSprite.gameObject.transform.localPosition = endPos;
        }
    }

    void SetTween()
    {
        if (storyDataWork.moveDataList.Count > 0 && captionId == storyDataWork.moveDataList[0].pageId)
        {
            DeleteTween();

            // endPos is stored before the Tween starts so DeleteTween can jump to it; the cue is
            // removed so it fires once.
            endPos = bgSprite.gameObject.transform.localPosition + storyDataWork.moveDataList[0].move;

            tweenWork = bgSprite.gameObject.AddComponent<Tween>();
            tweenWork.SetDistance(Tween.MoveType.Constant, storyDataWork.moveDataList[0].move, storyDataWork.moveDataList[0].frame);

            storyDataWork.moveDataList.RemoveAt(0);
        }
    }
}
