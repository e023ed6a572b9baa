/*
 * Recycles a side tree: once it falls more than 21 units behind "JaySki" in z, it jumps to 1 unit
 * ahead, so a fixed set of trees keeps lining the run.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class sidetree : MonoBehaviour
{
	public virtual void Start()
	{
		this.player = GameObject.Find("JaySki");
	}

	public virtual void Update()
	{
		if (this.transform.position.z < this.player.transform.position.z - 21)
		{
			var newZ = this.player.transform.position.z + 1;
			var variable = this.transform.position;
			variable.z = newZ;
			this.transform.position = variable;
		}
	}

	public GameObject player;

	public virtual void Main()
	{
	}
}
