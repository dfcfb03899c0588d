using UnityEngine;
using UnityEngine.UI;

public class BGMusicSetting : MonoBehaviour
{

    RMSlider bgSoundSlider;
    // Start is called before the first frame update
    void Start()
    {
        bgSoundSlider = this.transform.Find("Slider").GetComponent<RMSlider>();
        bgSoundSlider.AddListener(OnBgSoundSliderChanged);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnBgSoundSliderChanged(float value)
    {
        // The value is truncated toward zero into the stored integer volume, so 0.9 stores 0.
        App.Instance.m_settings.exceptionTipSound = (int)value;
    }




}
