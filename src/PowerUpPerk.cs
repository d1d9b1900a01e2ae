/*
 * Activates the named power-up and its particles; for Multiplier it first sets the soul stone
 * multiplier to magnitude.
 */
using System;
using UnityEngine;
public class PowerUpPerk : WeaponPerk
{
	public string powerUp = String.Empty;
	public int magnitude;
	
	public override void ApplyPerk ()
	{
		if (powerUp.Equals ("Multiplier"))
		{
			Multiplier.SoulStoneMultiplier = magnitude;
		}
		CharacterController.Instance.ActivateAbility (powerUp, false);
		FXManager.Instance.EmitParticles (powerUp);
	}
}
