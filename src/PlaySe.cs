/*
 * Plays the sound effect named seName once, delaySec seconds after the object's Awake.
 */
using UnityEngine;

public class PlaySe : MonoBehaviour
{
    public string seName;
    public float delaySec = 0f;
    
    void Awake() {
        Invoke("Play", delaySec);
    }
    
    void Play() {
        SeManager.PlaySE(seName);
    }
}
