/*
 * Links a slider to an AudioMixer parameter, converting the slider value to decibels and saving it
 * in PlayerPrefs under the parameter's name.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class VolumeControl : MonoBehaviour
{
    [SerializeField]
    private AudioMixer mixer;
    [SerializeField]
    private string volumeParam = "MasterVolume";
    [SerializeField]
    private Slider slider;

	[SerializeField]
	private float multiplier = 30f;

	void Awake()
    {
        slider.onValueChanged.AddListener(SliderValueChanged);
    }

    private void OnDisable()
    {
        PlayerPrefs.SetFloat(volumeParam, slider.value);
    }

    private void SliderValueChanged(float value)
    {
        // Log10 maps linear volume to decibels: 1 gives 0 dB and 0.1 gives -30 dB with multiplier
        // 30; 0 gives negative infinity.
        mixer.SetFloat(volumeParam, Mathf.Log10(value) * multiplier);
    }

    private void Start()
    {
        // Setting the slider raises onValueChanged when the value changes, so the listener added
        // in Awake applies the saved level to the mixer.
        slider.value = PlayerPrefs.GetFloat(volumeParam, slider.value);
    }

}
