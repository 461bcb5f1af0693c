/*
 * Runs the settings panel: a sensitivity slider saved to DataManager._instance.Sensitivity, plus
 * paired on/off buttons for music and sound effects. In each pair, clicking one button applies the
 * setting through SoundsManager, hides that button and shows its partner, so one button of each
 * pair is normally visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetPanel : MonoBehaviour
{
    private Button MusiceOn;
    private Button MusicOff;
    private Slider senSlider;
    private Button SoundOff;
    private Button SoundOn;

    private void Start()
    {
        senSlider = transform.FindChild("Sensitivity/Slider").GetComponent<Slider>();
        // The listener is added before the saved value is assigned. If that value differs from the
        // slider's current one, the assignment fires OnsenSlider and writes the same number back.
        senSlider.onValueChanged.AddListener(OnsenSlider);
        senSlider.value = DataManager._instance.Sensitivity;

        MusiceOn = transform.FindChild("Music/MusiceOn").GetComponent<Button>();
        MusiceOn.onClick.AddListener(MusicOnClick);
        MusicOff = transform.FindChild("Music/MusicOff").GetComponent<Button>();
        MusicOff.onClick.AddListener(MusicOffClick);
        SoundOn = transform.FindChild("Sound/SoundOn").GetComponent<Button>();
        SoundOn.onClick.AddListener(SoundOnClick);
        SoundOff = transform.FindChild("Sound/SoundOff").GetComponent<Button>();
        SoundOff.onClick.AddListener(SoundOffClick);

        transform.FindChild("Close").GetComponent<Button>().onClick.AddListener(OnCloseClick);
    }

    private void OnCloseClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        gameObject.SetActive(false);
    }

    private void OnsenSlider(float arg0)
    {
        DataManager._instance.Sensitivity = arg0;
    }

    /// <summary>
    /// Clicking "on" plays a click sound and swaps in the "off" button, which is what the next
    /// click will hit.
    /// </summary>
    private void SoundOnClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep", false);
        SoundOn.gameObject.SetActive(false);
        SoundOff.gameObject.SetActive(true);
    }

    private void SoundOffClick()
    {
        SoundsManager.Instance.CloseAudioEffect();
        SoundOn.gameObject.SetActive(true);
        SoundOff.gameObject.SetActive(false);
    }

    private void MusicOffClick()
    {
        SoundsManager.Instance.CloseBGaudio();
        MusiceOn.gameObject.SetActive(true);
        MusicOff.gameObject.SetActive(false);
    }

    private void MusicOnClick()
    {
        // Music is restarted by track name, so turning it back on plays "CS" again from
        // SoundsManager.
        SoundsManager.Instance.PlayBGaudio("CS");
        MusiceOn.gameObject.SetActive(false);
        MusicOff.gameObject.SetActive(true);
    }

    private void Update()
    {
    }
}
