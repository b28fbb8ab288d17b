/*
 * Keeps a slider, the audio listener volume and the stored GameVolume preference in step, seeding
 * the preference at full volume 1 on first start.
 */
using UnityEngine.UI;
using UnityEngine;

public class VolumeSaveControl : MonoBehaviour {
    [SerializeField] private Slider volumeSlider;

    private void Start() {
        // On a first run there is no key, so GetFloat would return 0.
        if (!PlayerPrefs.HasKey("GameVolume")) {
            PlayerPrefs.SetFloat("GameVolume", 1);
            LoadValues();
        }
        LoadValues();
    }

    public void ChangeVolume() {
        AudioListener.volume = volumeSlider.value;
        SaveVolumeButton();
    }

    public void SaveVolumeButton() {
        PlayerPrefs.SetFloat("GameVolume", volumeSlider.value);
        LoadValues();
    }

    private void LoadValues() {
        volumeSlider.value = PlayerPrefs.GetFloat("GameVolume");
    }
}
