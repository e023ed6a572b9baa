/*
 * Keeps this trigger 14 units behind the player in z, so each gate object the player has passed
 * enters it and is destroyed.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class thedestoyer : MonoBehaviour
{
	public virtual void Start()
	{
		var newZ = this.player.position.z - 14;
		var variable = this.transform.position;
		variable.z = newZ;
		this.transform.position = variable;
	}

	public virtual void Update()
	{
		var newZ = this.player.position.z - 14;
		var variable = this.transform.position;
		variable.z = newZ;
		this.transform.position = variable;
	}

	public virtual void OnTriggerEnter(Collider col)
	{
		// Only the two gate names are removed; anything else entering the trigger is left alone.
		if (col.gameObject.name == "gate_whole" || col.gameObject.name == "gate_whole_blue")
		{
			UnityEngine.Object.Destroy(col.gameObject);
		}
	}

	public Transform player;

	public virtual void Main()
	{
	}
}

[Serializable]
public enum ConstraintAxis
{
	X = 0,
	Y = 1,
	Z = 2,
}

/// <summary>
/// Named states for a touch-control flow, running from waiting for the first touch to waiting for
/// all fingers to lift.
/// </summary>
[Serializable]
public enum ControlState
{
	WaitingForFirstTouch = 0,
	WaitingForSecondTouch = 1,
	MovingCharacter = 2,
	WaitingForMovement = 3,
	ZoomingCamera = 4,
	RotatingCamera = 5,
	WaitingForNoFingers = 6,
}
