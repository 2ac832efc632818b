// Stands in for the screen-transition image effect on the camera, which masks the screen for
// fades: it holds the mask value and draws nothing.
using UnityEngine;

public class ScreenTransitionImageEffect : MonoBehaviour
{
	/// <summary>0 shows the screen, 1 hides it.</summary>
	public float maskValue;
}
