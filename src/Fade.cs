/*
 * Scene transition overlay that starts fully black and fades in; SetScene fades to black and then
 * loads the named scene. Alpha moves by addNum every span frames, with addNum chosen so the whole
 * fade takes about cnt frames. SetScene is ignored unless no fade is running, and IsChangeScene
 * reports whether one is.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Fade : SingletonMonoBehaviour<Fade>
{
    public enum FadeType
    {
        None,
        In,
        Out
    }

    [SerializeField]
    private int startTime = 60;
	[SerializeField]
	private int startSpan = 1;

	private int span = 1;

    FadeType fadeType = FadeType.In;

    [SerializeField]
    private SpriteRenderer sprite;

    private int count = 0;

    private float addNum;

    private bool finishScene = false;
    public bool FinishScene
    {
        get { return finishScene; }
    }

    string sceneStr = "";

    void Start()
    {
        sprite.color = new Color(0, 0, 0, 1);
        count = startTime;
		span = startSpan;
		// e.g. startTime 60 and startSpan 1 give 1/60 alpha per frame, so the fade-in takes about
		// 60 frames.
		addNum = (1.0f / startTime) * startSpan;
    }

    void Update()
    {

        switch (fadeType)
        {
            case FadeType.In:

                // With span 3, alpha changes every third frame by 3/cnt, so the total length stays
                // near cnt frames.
                if (count % span == 0)
                {
                    sprite.color -= new Color(0, 0, 0, addNum);
                }

                if (sprite.color.a <= 0)
                {
                    // Clamps alpha to exactly 0 and stops, so small float overshoot never leaves a
                    // negative alpha.
                    sprite.color = new Color(0, 0, 0, 0);
                    fadeType = FadeType.None;
                }
                break;

            case FadeType.Out:

                if (count % span == 0)
				{
                    sprite.color += new Color(0, 0, 0, addNum);
				}

				if (sprite.color.a >= 1)
                {
                    sprite.color = new Color(0, 0, 0, 1);
                    // FinishScene becomes true at full black, just before the scene load is
                    // requested.
                    finishScene = true;
                    SceneManager.LoadScene(sceneStr);

                }
                break;

            case FadeType.None:
                break;
        }

        count++;

    }

    public void SetScene(string scene, int cnt, int span = 1)
    {
        // Requests made during any fade are dropped, so the starting fade-in must finish before a
        // scene change can begin.
        if (fadeType == FadeType.None)
        {
            sceneStr = scene;
            count = cnt;
            fadeType = FadeType.Out;
            addNum = (1.0f / cnt) * span;
			this.span = span;
        }
    }

    public bool IsChangeScene()
    {
        if (fadeType != FadeType.None)
            return true;

        return false;
    }
}
