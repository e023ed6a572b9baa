/*
 * Plays a splash sequence: it keeps itself and the ads plugin object alive across scene loads,
 * shows the title after one second, starts the sounds, then loads the "SkiWorld" scene.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class startup : MonoBehaviour {
    public int mode = 0;
    public bool is_paused = true;
    public int highscore = 0;
    public AudioSource music = null;
    public AudioSource bg_sound = null;
    public AnimationClip title_anim = null;
    public GameObject ads_handle_android = null;
    public GUITexture title = null;

    public virtual void Awake() {
        // Without this, LoadLevel would destroy this object along with the splash scene.
        DontDestroyOnLoad(transform.gameObject);
        // The lookup is by name, so that object must already exist in this scene when Awake runs.
        ads_handle_android = GameObject.Find("GoogleMobileAdsPlugin");
        DontDestroyOnLoad(ads_handle_android);
    }

    public virtual IEnumerator Start() {
        yield return new WaitForSeconds(1);
        title.enabled = true;
        title.animation.Play();
        bg_sound.Play();
        music.PlayDelayed(0.7f);
        // The scene loads four seconds after Start begins (1 + 3).
        yield return new WaitForSeconds(3);
        Application.LoadLevel("SkiWorld");
    }

    public virtual void Update() {
        // Escape is checked every frame and quits at any point in the sequence.
        if (Input.GetKeyDown(KeyCode.Escape)) Application.Quit();
        return;
    }

    public virtual void OnApplicationPause() {
        return;
    }

    public virtual void Main() {
        return;
    }
}
