/*
 * Shows or hides its own GameObject at Start according to the persisted subtitles-shown sound
 * setting.
 */
using Attributes;
using Scripts.Settings.Persistence;
using UnityEngine;

namespace Scripts.Subtitles
{
  public class SubtitleVisibilityBehaviour : MonoBehaviour
  {
    [SerializeField] [Require] private SoundSettingsDependencyBehaviour _soundSettings;

    public void Start()
    {
      gameObject.SetActive(_soundSettings.GetSubtitlesShown());
    }
  }
}
