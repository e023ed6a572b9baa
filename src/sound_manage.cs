/*
 * Winds down the audio when the run ends. It takes the first two AudioSources on "_main" as music
 * and background sound. Once gameover_sound_effects is set and the player's gameover is true, it
 * stops the background sound, waits one second on its own timer, then lowers the music pitch by
 * 0.5 per second until it reaches zero.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class sound_manage : MonoBehaviour
{
	public virtual void Awake()
	{
		this.main = GameObject.Find("_main");
		// Which source counts as music depends on component order on "_main".
		var sources = this.main.gameObject.GetComponents(typeof (AudioSource));
		this.music = (AudioSource) sources[0];
		this.bg_sound = (AudioSource) sources[1];
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		this.timer += Time.deltaTime;
		// The player component is fetched from playerT on every frame.
		if (this.gameover_sound_effects && ((player) this.playerT.gameObject.GetComponent(typeof (player))).gameover)
		{
			if (this.gameover_mode == 0)
			{
				this.bg_sound.Stop();
				this.gameover_starttime = this.timer;
				this.gameover_mode = 1;
			}
			if (this.gameover_mode == 1 && this.timer - this.gameover_starttime > 1)
			{
				this.gameover_mode = 2;
			}
			if (this.gameover_mode == 2 && this.music.pitch > 0)
			{
				this.music.pitch -= 0.5f * Time.deltaTime;
			}
		}
	}

	public AudioSource music;
	public AudioSource bg_sound;
	public bool isMusicPlaying;
	public Transform playerT;
	int gameover_mode;
	float gameover_starttime;
	float timer;
	public bool gameover_sound_effects;
	GameObject main;

	public virtual void Main()
	{
	}
}
