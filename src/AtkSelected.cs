/*
 * Pairs a target Player with AtkCombo entries, as a FinishedCallback.
 */
using UnityEngine;
using System.Collections.Generic;

public class AtkSelected: FinishedCallback
{
	public Player	target;
	/// <summary>
	/// Starts empty, so entries can be added without a null check.
	/// </summary>
	public	List<AtkCombo>	cards = new List<AtkCombo>();
}
