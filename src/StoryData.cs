/*
 * Asset holding one story: per-page background index, speaker and translated texts, plus move,
 * sprite and music cues keyed by page. StoryManager works on a copy and consumes each cue list
 * from the front, matching only the first entry's pageId, so entries must be in page order.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "StoryData", menuName = "CreateStoryData")]
[System.Serializable]
public class StoryData : ScriptableObject
{
    [SerializeField] List<Sprite> bgList = new List<Sprite>();

    [System.Serializable]
    public struct MoveData
    {
        public int pageId;
        public Vector3 move;
        public int frame;
    }
    [SerializeField] public List<MoveData> moveDataList = new List<MoveData>();

    [System.Serializable]
    public struct SpriteObjData
    {
        public int pageId;
        public Sprite sprite;
        public Vector3 pos;
    }
    [SerializeField] public List<SpriteObjData> spriteObjDataList = new List<SpriteObjData>();


    [System.Serializable]
    public struct BgmData
    {
        public int pageId;
        public BgmManager.BgmType bgmType;
    }
    [SerializeField] public List<BgmData> bgmDataList = new List<BgmData>();


    [System.Serializable]
    public struct PageData
    {
        public int bgNum;
        public int speakerId;

        [TextArea(1,6)]
        public List<string> textList;
    }
    [SerializeField] public List<PageData> pageDataList = new List<PageData>();

    public Sprite GetBgSprite(int id)
    {
        // Returns null past the last page or when the asset has no backgrounds.
        if (id < pageDataList.Count && bgList.Count > 0)
        {
            return bgList[pageDataList[id].bgNum];
        }
        else
        {
            return null;
        }
    }

    public string GetText(int id)
    {
        if (id < pageDataList.Count)
        {
            int language = SaveData.language;
            // Falls back to the first text when the page lacks the chosen language; with two
            // texts, language 2 gives index 0.
            if(language > pageDataList[id].textList.Count - 1)
            {
                language = 0;
            }

            return pageDataList[id].textList[language];
        }
        else
        {
            return "";
        }
    }
}
