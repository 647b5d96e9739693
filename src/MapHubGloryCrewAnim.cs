/*
 * Holds the crew animation, its location label and its button. When the object is re-enabled, it
 * plays the last named clip again, starting from the clip length that was saved when the object
 * was disabled.
 */
using UnityEngine;

public class MapHubGloryCrewAnim : MonoBehaviour {
    public Animation anim;
    public UILabel location_name;
    public GameObject symbol_button;

    private string clip_name;
    private float current_length;

    void OnDisable() {
        // Nothing is saved until SetAnimationClipName has been called, so a new instance that is
        // toggled keeps Unity's default playback.
        if (anim == null || anim.clip == null || clip_name == null) { return; }
        current_length = anim.clip.length;
    }

    void OnEnable() {
        if (anim == null || anim.clip == null || clip_name == null) { return; }
        anim[clip_name].time = current_length;
        anim[clip_name].speed = 1;
        anim.Play(clip_name);
    }

    public void SetAnimationClipName(string clip_name) {
        this.clip_name = clip_name;
    }
}
