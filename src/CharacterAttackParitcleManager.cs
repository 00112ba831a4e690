/*
 * Spawns attack effects at the character's body-point transforms and plays matching sounds. Hand
 * and foot attacks take a particle from FXManager with true, while the tail and mouth attacks pass
 * false. Every sound goes through AudioManager, so all of them obey the game-wide mute. The demon
 * attack instead instantiates its own prefab, whose motion depends on the rotation given here.
 */
using System;
using UnityEngine;

public class CharacterAttackParitcleManager : MonoBehaviour
{
	public GameObject leftEmmiter;

	public GameObject rightEmmiter;

	public GameObject leftFootEmmiter;

	public GameObject rightFootEmmiter;

	public GameObject tailEmmiter;

	public GameObject mouthEmmiter;

	public AudioClip tailAttackSound;

	public GameObject demonFire;

	public GameObject demonEmmiter;

	public void PlayLeftAttack()
	{
		GameObject attackParticle = FXManager.Instance.GetAttackParticle(true);
		attackParticle.transform.position = this.leftEmmiter.transform.position;
	}

	public void PlayRightAttack()
	{
		GameObject attackParticle = FXManager.Instance.GetAttackParticle(true);
		attackParticle.transform.position = this.rightEmmiter.transform.position;
	}

	public void PlayBothAttack()
	{
		// The two calls return two separate particles, one for each hand.
		GameObject attackParticle = FXManager.Instance.GetAttackParticle(true);
		attackParticle.transform.position = this.leftEmmiter.transform.position;
		attackParticle = FXManager.Instance.GetAttackParticle(true);
		attackParticle.transform.position = this.rightEmmiter.transform.position;
	}

	public void AttackBothFeet()
	{
		GameObject attackParticle = FXManager.Instance.GetAttackParticle(true);
		attackParticle.transform.position = this.leftFootEmmiter.transform.position;
		attackParticle = FXManager.Instance.GetAttackParticle(true);
		attackParticle.transform.position = this.rightFootEmmiter.transform.position;
	}

	public void AttackLeftFoot()
	{
		GameObject attackParticle = FXManager.Instance.GetAttackParticle(true);
		attackParticle.transform.position = this.leftFootEmmiter.transform.position;
	}

	public void AttackRightFoot()
	{
		GameObject attackParticle = FXManager.Instance.GetAttackParticle(true);
		attackParticle.transform.position = this.rightFootEmmiter.transform.position;
	}

	public void AttackTail()
	{
		// The tail attack plays its own clip, held on this component rather than on AudioManager.
		GameObject attackParticle = FXManager.Instance.GetAttackParticle(false);
		attackParticle.transform.position = this.tailEmmiter.transform.position;
		AudioManager.Instance.PlaySound(this.tailAttackSound, false, 1f);
	}

	public void PlayPenguinAttack()
	{
		Debug.Log("penguin attack");
		AudioManager.Instance.PlaySound(AudioManager.Instance.penguinAttackSound, false, 1f);
	}

	public void PlayRaptarBeam()
	{
		AudioManager.Instance.PlaySound(AudioManager.Instance.raptarBeamSound, false, 1f);
	}

	public void PlayElectricityAttack()
	{
		AudioManager.Instance.PlaySound(AudioManager.Instance.electricitySound, false, 1f);
	}

	public void PlayMouthAttack()
	{
		// The mouth attack pairs a particle with the eat sound.
		GameObject attackParticle = FXManager.Instance.GetAttackParticle(false);
		attackParticle.transform.position = this.mouthEmmiter.transform.position;
		AudioManager.Instance.PlaySound(AudioManager.Instance.eatSound, false, 1f);
	}

	public void PlayDemonAttack()
	{
		// A fresh instance is made for each call, and DemonFire destroys it once it lands.
		GameObject fire = UnityEngine.Object.Instantiate<GameObject>(this.demonFire);
		fire.transform.position = this.demonEmmiter.transform.position;
		// Copying this character's rotation aims the fire, since DemonFire moves along its own
		// local axes.
		fire.transform.rotation = base.transform.rotation;
	}
}
