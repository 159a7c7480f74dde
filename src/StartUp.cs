/*
 * Sets global runtime state once the first scene has loaded: achievements, a 60 fps target, a
 * hidden cursor, the random seed and saved scores; a second hook forces 640×480 on short screens.
 */
using UnityEngine;

public class StartUp
{
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    static void Init()
    {
        AchieveManager.InitAPI();

        Application.targetFrameRate = 60;

        //　マウスカーソル非表示
        Cursor.visible = false;

        //　乱数初期化
        Random.InitState(System.DateTime.Now.Millisecond);

        //　スコア読み込み
        SaveData.Load();

        AchieveManager.Init();
        
    }
    [RuntimeInitializeOnLoadMethod]
    static void OnRuntimeMethodLoad()
    {
        if (Screen.height <= 480)
        {
            Screen.SetResolution(640, 480, Screen.fullScreen, 60);
        }
    }
}
