using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The settings slider; AddListener hooks its value changes.
/// </summary>
public class RMSlider : Slider
{
    public void AddListener(UnityAction<float> call)
    {
        onValueChanged.AddListener(call);
    }
}
