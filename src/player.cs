/*
 * Drives the skier each frame. It picks an animation from the spin state and the push timer,
 * steers sideways from tilt or keys, moves forward at spd, scrolls and follows the ground, and
 * clamps x. Trigger callbacks start spins on ice patches and score gates. Collisions with a
 * boulder or tree set gameover, after which finishUp shows the end screen and reloads the scene on
 * input. Any copy not named "JaySki" acts as a mirror: it detaches from its parent and copies the
 * parent's animations and position with y negated. Pause is read from the startup component on
 * "_main".
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class player : MonoBehaviour
{
	/// <summary>
	/// Tuning defaults: forward speed 5, spin length 1.7 s, push phase 5 s, 3 s without a gate
	/// before the mouth closes, and 3 s between the crash and the end screen.
	/// </summary>
	public player()
	{
		this.spd = 5;
		this.spintimer = 1.7f;
		this.skitimer = 5f;
		this.no_score_timer = 3f;
		this.gameover_timer = 3f;
		this.dirAcc = Vector3.zero;
	}

	public virtual void Awake()
	{
		// Runs before Start, so Start can read the startup component from "_main"; checkPause also
		// tests this reference before using the pause flag.
		this.main = GameObject.Find("_main");
	}

	public virtual void Start()
	{
		// Clips are registered under string names because every later call, including the mirror's
		// copying, looks them up by those names.
		this.animation.AddClip(this.ski, "ski");
		this.animation.AddClip(this.push, "push");
		this.animation.AddClip(this.speed, "speed");
		this.animation.AddClip(this.tree_smash, "tree_smash");
		this.head.animation.AddClip(this.close_mouth, "close_mouth");
		this.head.animation.AddClip(this.open_mouth, "open_mouth");
		this.animation["tree_smash"].speed = 1.5f;
		this.animation["push"].speed = 1.5f;
		this.animation["ski"].speed = 1f;
		this.animation["speed"].speed = 1f;
		this.previous_x = 0;
		this.spintime = this.spintimer;
		this.skitime = this.skitimer;
		this.gameover = false;
		this.no_score_time = 0;
		// A copy not named "JaySki" remembers its parent and then detaches, so it can be placed in
		// world space each frame. Its collider is switched off so it never scores or crashes.
		if (this.gameObject.name != "JaySki")
		{
			this.is_mirror = true;
			this.dconn_parent = this.transform.parent;
			this.transform.parent = null;
			this.collider.enabled = false;
			this.current_anim = "ski";
		}
		else
		{
			var gate_whole = GameObject.Find("gate_whole");
			var gate_x = 1026.9f;
			// Range(0, 10) yields 0 to 9, so values 6 to 9 (four in ten) put the gate at x 1025.5;
			// otherwise it stays at 1026.9.
			var rnd = UnityEngine.Random.Range(0, 10);
			if (rnd > 5)
			{
				gate_x = 1025.5f;
			}
			var variable = gate_whole.transform.position;
			variable.x = gate_x;
			gate_whole.transform.position = variable;
			this.sun = GameObject.Find("Sun").transform;
			this.smile();
			this.current_anim = "ski";
			this.animation.CrossFade(this.current_anim);
			this.startup_script = (startup) this.main.gameObject.GetComponent(typeof (startup));
		}
		if (this.is_mirror)
		{
			// Uses dconn_parent, which was saved before the detach above, because transform.parent
			// is already null here.
			this.parent_player_script = (player) this.dconn_parent.gameObject.GetComponent(typeof (player));
		}
		this.transform_var = this.transform;
	}

	public virtual void Update()
	{
		// The mirror returns before the pause check, so it keeps following its parent even while
		// the game is paused.
		if (this.is_mirror)
		{
			this.mirror_action();
			return;
		}
		this.checkPause();
		if (this.startup_script.is_paused)
		{
			return;
		}
		if (!this.gameover)
		{
			// While spinning, the ski clip plays and the push timer is refilled. Otherwise the
			// push clip plays for skitimer seconds, and once the timer drops below zero the speed
			// clip takes over.
			if (this.spinmode == 1)
			{
				this.animation.CrossFade("ski");
				this.current_anim = "ski";
				this.skitime = this.skitimer;
			}
			else if (this.skitime < 0)
			{
				this.animation.CrossFade("speed");
				this.current_anim = "speed";
			}
			else if (this.skitime > 0)
			{
				this.animation.CrossFade("push");
				this.current_anim = "push";
				this.skitime -= Time.deltaTime;
			}
		}
		else
		{
			this.finishUp();
			return;
		}
		var direction = Vector3.zero;
		// Tilt is doubled. When it reads exactly zero, keys or the axis drive dirAcc instead,
		// which persists between frames. Each frame adds 0.1 × deltaTime × 42, for example 0.084
		// at 0.02 s, so holding a key reaches the ±1.5 cap in about 18 frames.
		direction.x = Input.acceleration.x * 2;
		var speed = 42;
		var acc_max = 1.5f;
		if (direction.x == 0)
		{
			if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A) || Input.GetAxis("Horizontal") < -0.1f)
			{
				this.dirAcc.x += -0.1f * Time.deltaTime * speed;
			}
			if (Input.GetKey(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D) || Input.GetAxis("Horizontal") > 0.1f)
			{
				this.dirAcc.x += 0.1f * Time.deltaTime * speed;
			}
			this.dirAcc.x = Mathf.Clamp(this.dirAcc.x, -acc_max, acc_max);
			direction.x = this.dirAcc.x;
		}
		// A jump of more than 0.3 in steering between frames, such as tilt going from 0.1 to 0.5,
		// plays the slide sound.
		var diff = Mathf.Abs(this.previous_x - direction.x);
		if (diff > 0.3f)
		{
			this.slide.Play();
		}
		this.previous_x = direction.x;
		direction *= Time.deltaTime;
		// Normal steering moves along the skier's local axes. During a spin those axes rotate, so
		// the sideways drift uses spindir in world space instead.
		if (this.spinmode != 1)
		{
			this.transform_var.Translate(direction * this.spd);
		}
		else
		{
			direction.x = this.spindir * Time.deltaTime;
			this.transform_var.Translate(direction * this.spd, Space.World);
		}
		// Scrolling the texture by Time.time × −spd makes the snow appear to move. Moving the
		// ground object to the skier's z keeps it under the skier indefinitely.
		var offset = Time.time * -this.spd;
		this.ground.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, offset));
		// Forward motion is always along world z at spd units per second, whether or not the skier
		// is spinning.
		this.transform_var.Translate(0, 0, this.spd * Time.deltaTime, Space.World);
		var ground_z = this.transform_var.position.z;
		var variable = this.ground.position;
		variable.z = ground_z;
		this.ground.position = variable;
		// Spin handling and bounds run after movement, so the clamp applies to this frame's new
		// position.
		this.checkSpinning();
		this.playerBounds();
		// Gate hits reset this timer; after no_score_timer seconds (3) without a gate, the mouth
		// closes.
		this.no_score_time += Time.deltaTime;
		if (this.no_score_time >= this.no_score_timer)
		{
			this.closeSmile();
		}
	}

	public virtual void FixedUpdate()
	{
		if (this.is_mirror)
		{
			return;
		}
		// The locked transform follows the skier's x and z but keeps its own y.
		var locked_x = this.transform_var.position.x;
		var variable = this.locked.position;
		variable.x = locked_x;
		this.locked.position = variable;
		var locked_z = this.transform_var.position.z;
		var variable1 = this.locked.position;
		variable1.z = locked_z;
		this.locked.position = variable1;
	}

	public virtual void OnTriggerEnter(Collider col)
	{
		var is_gate = false;
		// A spin starts only from spinmode 0, so overlapping patches don't restart it. A roll of 0
		// to 4 spins one way and 5 to 9 the other, and rolls 2, 4, 6 and 8 also play the ouch
		// sound.
		if (col.gameObject.name == "icepatch" && this.spinmode == 0)
		{
			this.closeSmile();
			this.give_ice_points = false;
			this.spinmode = 1;
			this.spindir = 1;
			var rnd = UnityEngine.Random.Range(0, 10);
			if (rnd > 4)
			{
				this.spindir = -1;
			}
			switch (rnd)
			{
				case 2:
				case 4:
				case 6:
				case 8:
				{
					this.ouch.Play();
					break;
				}
			}
		}
		if (col.gameObject.name == "gate_outer")
		{
			col.animation.Play();
		}
		if (col.gameObject.name == "gate_whole" || col.gameObject.name == "gate_whole_blue")
		{
			is_gate = true;
		}
		// Gates score only before gameover. The GUI shows the bare number, and the smile is
		// skipped while spinning.
		if (is_gate && !this.gameover)
		{
			this.zing.Play();
			this.points++;
			this.gui_text.guiText.text = RuntimeServices.op_Addition(string.Empty, this.points);
			this.no_score_time = 0;
			if (this.spinmode == 0)
			{
				this.smile();
			}
			print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(col.gameObject.name, " Points: "), this.points));
		}
	}

	public virtual void OnTriggerExit(Collider col)
	{
		if (col.gameObject.name == "icepatch")
		{
			this.give_ice_points = true;
		}
	}

	public virtual void OnCollisionEnter(Collision col)
	{
		// After the crash, touching "Plane" sets the animation speed to 0, freezing the tree_smash
		// clip on its current frame.
		if (this.gameover && col.gameObject.name == "Plane")
		{
			this.animation["tree_smash"].speed = 0;
		}
		// A boulder hands the skier to physics: kinematic off and gravity on, an explosion force
		// of 500 at its own position with radius 2.1 and upward modifier 3, and a torque of 70.5 ×
		// deltaTime on each axis. The tree_smash clip then loops at 4× speed.
		if (col.gameObject.name == "boulder")
		{
			this.ouch.Play();
			this.bouldersmash.Play();
			this.gameover = true;
			this.rigidbody.isKinematic = false;
			this.rigidbody.useGravity = true;
			this.rigidbody.AddExplosionForce(500, this.transform_var.position, 2.1f, 3);
			var newtonMetersOfTorqueToAddToTheBody = 70.5f * Time.deltaTime;
			this.rigidbody.AddRelativeTorque(newtonMetersOfTorqueToAddToTheBody, newtonMetersOfTorqueToAddToTheBody, newtonMetersOfTorqueToAddToTheBody);
			this.animation["tree_smash"].speed = 4;
			this.animation["tree_smash"].wrapMode = WrapMode.Loop;
			this.animation.CrossFade("tree_smash");
			this.current_anim = "tree_smash";
		}
		// A tree ends the run with sound and animation only; the rigidbody is left unchanged.
		if (col.gameObject.name == "pinetree")
		{
			this.treecrunch.Play();
			this.ouch.Play();
			this.gameover = true;
			this.animation.CrossFade("tree_smash");
			this.current_anim = "tree_smash";
		}
	}

	/// <summary>
	/// spinmode 0 is normal, 1 is spinning and 2 is recovering. A spin turns 500°/s about y and
	/// drains spintime by deltaTime, plus 0.05 on each frame with input. Since touchCount ≥ 1
	/// counts every frame a finger is down, holding a touch shortens the 1.7 s spin quickly.
	/// </summary>
	public virtual void checkSpinning()
	{
		if (this.spinmode == 1)
		{
			this.transform_var.Rotate(0, 500 * Time.deltaTime, 0);
			this.spintime -= Time.deltaTime;
			if (Input.touchCount >= 1 || Input.GetButtonDown("Fire1") || Input.GetButtonDown("Fire2") || Input.GetButtonDown("Fire3") || Input.GetButtonDown("Jump") || Input.GetKeyDown(KeyCode.Return) || Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2))
			{
				this.spintime -= 0.05f;
			}
			if (this.spintime < 0)
			{
				this.spintime = this.spintimer;
				this.spinmode = 2;
			}
		}
		if (this.spinmode == 2)
		{
			// Recovery lasts one frame: it writes the rotation components, returns to spinmode 0
			// and plays one voice line. Range(1, 4) on ints yields 1 to 3, so exactly one of the
			// three lines plays, each with its own delay.
			var reset_y_rotation = 180;
			var variable = this.transform_var.rotation;
			variable.y = reset_y_rotation;
			this.transform_var.rotation = variable;
			var reset_x_rotation = 0;
			var variable1 = this.transform_var.rotation;
			variable1.x = reset_x_rotation;
			this.transform_var.rotation = variable1;
			var reset_z_rotation = 0;
			var variable2 = this.transform_var.rotation;
			variable2.z = reset_z_rotation;
			this.transform_var.rotation = variable2;
			this.spinmode = 0;
			var rnd = UnityEngine.Random.Range(1, 4);
			if (rnd == 1)
			{
				this.closecall.PlayDelayed(1.5f);
			}
			else if (rnd == 2)
			{
				this.yikes.PlayDelayed(0.8f);
			}
			else if (rnd == 3)
			{
				this.ok.PlayDelayed(0.4f);
			}
		}
	}

	/// <summary>
	/// Keeps the skier's x within [1020.3, 1033.7].
	/// </summary>
	public virtual void playerBounds()
	{
		var max_x = 1033.7f;
		if (this.transform_var.position.x > max_x)
		{
			var variable = this.transform_var.position;
			variable.x = max_x;
			this.transform_var.position = variable;
		}
		var min_x = 1020.3f;
		if (this.transform_var.position.x < min_x)
		{
			var variable1 = this.transform_var.position;
			variable1.x = min_x;
			this.transform_var.position = variable1;
		}
	}

	/// <summary>
	/// Steps through the end sequence via gameover_scene. Stage 0 closes the mouth once. Stage 1
	/// waits gameover_timer seconds, then raises the stored high score if beaten and shows the end
	/// GUI. Stage 2 waits for input and reloads the current scene, which resets every field here.
	/// </summary>
	public virtual void finishUp()
	{
		this.gameover_time += Time.deltaTime;
		if (this.gameover_scene == 0)
		{
			this.closeSmile();
			this.gameover_scene = 1;
		}
		if (this.gameover_scene == 1 && this.gameover_time >= this.gameover_timer)
		{
			if (this.points > this.startup_script.highscore)
			{
				this.startup_script.highscore = this.points;
			}
			this.gui_gameover.enabled = true;
			this.gui_bestscore.enabled = true;
			this.gui_bestscore.text = RuntimeServices.op_Addition("Best Score: ", this.startup_script.highscore);
			this.gui_message.enabled = true;
			var pixel_y = -3.6f;
			var variable = this.gui_message.pixelOffset;
			variable.y = pixel_y;
			this.gui_message.pixelOffset = variable;
			this.gui_message.fontSize = 50;
			this.gui_message.text = "Try Again";
			this.gameover_scene = 2;
		}
		if (this.gameover_scene == 2 && (Input.touchCount >= 1 || Input.GetButtonDown("Fire1") || Input.GetButtonDown("Fire2") || Input.GetButtonDown("Fire3") || Input.GetButtonDown("Jump") || Input.GetKeyDown(KeyCode.Return) || Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2)))
		{
			Application.LoadLevel(Application.loadedLevel);
		}
	}

	/// <summary>
	/// Copies the parent's clip names and playback times each frame so both play in step. Rotation
	/// starts as the inverse of the parent's, with the y component then replaced by the parent's.
	/// Position matches x and z, with y negated.
	/// </summary>
	public virtual void mirror_action()
	{
		this.current_anim = this.parent_player_script.current_anim;
		this.animation.CrossFade(this.current_anim);
		this.animation[this.current_anim].time = this.dconn_parent.animation[this.current_anim].time;
		this.current_head_anim = this.parent_player_script.current_head_anim;
		this.head.animation.Play(this.current_head_anim);
		this.head.animation[this.current_head_anim].time = this.parent_player_script.head.animation[this.current_head_anim].time;
		this.transform_var.rotation = Quaternion.Inverse(this.dconn_parent.rotation);
		var axisY = this.dconn_parent.rotation.y;
		var variable = this.transform_var.rotation;
		variable.y = axisY;
		this.transform_var.rotation = variable;
		var player_x = this.dconn_parent.position.x;
		var variable1 = this.transform_var.position;
		variable1.x = player_x;
		this.transform_var.position = variable1;
		var player_y = -this.dconn_parent.position.y;
		var variable2 = this.transform_var.position;
		variable2.y = player_y;
		this.transform_var.position = variable2;
		var player_z = this.dconn_parent.position.z;
		var variable3 = this.transform_var.position;
		variable3.z = player_z;
		this.transform_var.position = variable3;
	}

	/// <summary>
	/// Recording the head clip name lets the mirror replay the same one.
	/// </summary>
	public virtual void smile()
	{
		this.head.animation.Play("open_mouth");
		this.current_head_anim = "open_mouth";
	}

	public virtual void closeSmile()
	{
		this.head.animation.Play("close_mouth");
		this.current_head_anim = "close_mouth";
	}

	/// <summary>
	/// While startup's is_paused is set, shows the start prompt; any touch, button, Return or mouse
	/// click clears the prompt and unpauses. Update skips everything else until then.
	/// </summary>
	public virtual void checkPause()
	{
		if (this.main && this.startup_script.is_paused)
		{
			this.gui_message.enabled = true;
			this.gui_message.fontSize = 30;
			var variable = this.gui_message.pixelOffset;
			var pixel_y = 69.39f;
			variable.y = pixel_y;
			this.gui_message.pixelOffset = variable;
			this.gui_message.text = "Ski safely through the gates\n(Tap to start!)";
			if (Input.touchCount >= 1 || Input.GetButtonDown("Fire1") || Input.GetButtonDown("Fire2") || Input.GetButtonDown("Fire3") || Input.GetButtonDown("Jump") || Input.GetKeyDown(KeyCode.Return) || Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2))
			{
				this.gui_message.text = string.Empty;
				this.gui_message.enabled = false;
				this.startup_script.is_paused = false;
			}
		}
	}

	public AnimationClip ski;
	public AnimationClip push;
	public AnimationClip speed;
	public AnimationClip tree_smash;
	public AnimationClip close_mouth;
	public AnimationClip open_mouth;
	/// <summary>
	/// Used both as forward speed in units per second and as the multiplier on sideways steering.
	/// </summary>
	public float spd;
	public Transform cam;
	public Transform ground;
	public GUIText gui_text;
	public GUIText gui_message;
	public GUITexture gui_gameover;
	public GUIText gui_bestscore;
	public Transform heading;
	public Transform locked;
	public string current_anim;
	public string current_head_anim;
	public AudioSource ouch;
	public AudioSource zing;
	public AudioSource ok;
	public AudioSource yikes;
	public AudioSource closecall;
	public AudioSource slide;
	public AudioSource treecrunch;
	public AudioSource tick;
	public AudioSource bouldersmash;
	public Transform head;
	/// <summary>
	/// Gate count for this run, shown in gui_text and compared with the stored high score in
	/// finishUp.
	/// </summary>
	int points;
	float previous_x;
	public int spinmode;
	float spintimer;
	float spintime;
	int spindir;
	int animmode;
	bool give_ice_points;
	/// <summary>
	/// Public so other components can react to the crash.
	/// </summary>
	public bool gameover;
	int gameover_scene;
	float skitime;
	float skitimer;
	float no_score_timer;
	float no_score_time;
	Transform sun;
	bool is_mirror;
	Transform dconn_parent;
	float gameover_timer;
	float gameover_time;
	GameObject main;
	startup startup_script;
	player parent_player_script;
	Transform transform_var;
	Vector3 dirAcc;

	public virtual void Main()
	{
	}
}
