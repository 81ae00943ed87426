/*
 * Caches the sound setting, which is stored inverted as SoundDisabled in PreviewLabs.PlayerPrefs.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

  /// <summary>
  /// -1 means not loaded yet; the first IsSoundEnabled call reads the store.
  /// </summary>
  static int soundEnabled = -1;

  public static bool IsSoundEnabled()
  {
    if (soundEnabled == -1)
    {
      soundEnabled = PreviewLabs.PlayerPrefs.GetBool("SoundDisabled") ? 0 : 1;
    }
    return soundEnabled == 1;
  }

  public static void SetSoundEnabled(bool bEnabled)
  {
    soundEnabled = bEnabled ? 1 : 0;
    PreviewLabs.PlayerPrefs.SetBool("SoundDisabled", !bEnabled);
    PreviewLabs.PlayerPrefs.Flush();
  }
}
