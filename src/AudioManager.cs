/*
 * Each call to Switch toggles pausing of the listed audio sources, tinting this object's Image red
 * while paused and white once resumed.
 */
using UnityEngine.UI;
using UnityEngine;

public class AudioManager : MonoBehaviour {
    [Tooltip("All audio sources to mute")]
    public AudioSource[] audioSources;
    private bool muted;
    private Image image;

    private void Start() {
        image = GetComponent<Image>();
    }

    public void Switch() {
        // The flag starts false, so the first call pauses.
        muted = !muted;

        if(muted) {
            Pause();
        } else {
            UnPause();
        }
    }

    private void Pause() {
        foreach(AudioSource x in audioSources) {
            x.Pause();
            // The tint is set inside the loop, so an empty array leaves it unchanged.
            image.color = Color.red; 
        } 
    }

    private void UnPause() {
        foreach(AudioSource x in audioSources) {
            x.UnPause();
            image.color = Color.white;
        }
    }
}
