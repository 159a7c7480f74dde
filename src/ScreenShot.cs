/*
 * Keeps itself across scene loads, and on a Q press saves a PNG named with a fixed prefix and a
 * millisecond timestamp into a screenshot folder beside the data folder, creating that folder if
 * needed.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using System.IO;

public class ScreenShot : MonoBehaviour
{
  private const string ScreenShotPath = "screenshot/";

  void Awake()
  {
    DontDestroyOnLoad(gameObject);
  }

  void Update()
  {
    if (Keyboard.current.qKey.wasPressedThisFrame) {
      string path = Application.dataPath + "/../" + ScreenShotPath;
      if (!Directory.Exists(path)) {
        Directory.CreateDirectory(path);
      }
      ScreenCapture.CaptureScreenshot(path + "km" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".png");
    }
  }
}
