using UnityEngine;

/// <summary>
/// The PopID that a pop-up was opened under.
/// </summary>
public class PopAttribute : MonoBehaviour
{
    public PopID uid;
}
