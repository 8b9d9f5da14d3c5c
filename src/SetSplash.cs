/*
 * Holds a splash title text and a slider.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetSplash : MonoBehaviour 
{
	public Text splashTitle;
	public Slider splashSlider;
}
