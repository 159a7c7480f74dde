/*
 * Gives each subclass one shared instance: Instance looks it up in the scene on first use and logs
 * an error if none exists, while CheckInstance, run from Awake, registers the first component and
 * destroys any later duplicate.
 */
using UnityEngine;

public abstract class SingletonMonoBehaviour<T> : MonoBehaviour   where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                System.Type t = typeof(T);

                instance = (T)FindObjectOfType(t);
                if (instance == null)
                {
                    Debug.LogError(t + " をアタッチしているGameObjectはありません");
                }
            }

            return instance;
        }
    }

    protected virtual void Awake()
    {
        // 他のゲームオブジェクトにアタッチされているか調べる
        // アタッチされている場合は破棄する。
        CheckInstance();
    }

    protected bool CheckInstance()
    {
        if (instance == null)
        {
            instance = this as T;
            return true;
        }
        else if (Instance == this)
        {
            return true;
        }
        // Destroy(this) removes only the duplicate component; its GameObject stays.
        Destroy(this);
        return false;
    }
}
