/*
 * Holds Animator references for UI animations, assigned in the Unity inspector.
 */
using UnityEngine;

public class UiAnimator : MonoBehaviour {

    public Animator LoadPanelFog;
    public Animator FollyText;
    public Animator AneArmedBandit;
}
