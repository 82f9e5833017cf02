// Stand-in for NGUI's label and slider: only the members the game's scripts use.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISlider : MonoBehaviour
{
	float value = 1f;

	// clamped to [0, 1], as in NGUI
	public float sliderValue { get { return value; } set { this.value = Mathf.Clamp01(value); } }
}
