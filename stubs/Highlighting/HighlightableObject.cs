// Stand-in for the HighlightingSystem's HighlightableObject: keeps its flashing and colour state (nothing is drawn).
using UnityEngine;

public class HighlightableObject : MonoBehaviour
{
    public bool flashing, on;
    public float flashingFrequency;
    public Color color;

    public void FlashingOn(float frequency) { flashing = true; flashingFrequency = frequency; }
    public void FlashingOff() { flashing = false; }
    public void On(Color c) { on = true; color = c; }
}
