using UnityEngine;
using SecPlayerPrefs;
using System.Collections.Generic;

/// <summary>
/// The little laser and the uber laser. The beam (a renderer and/or particles on this object or a
/// child) is on for laserFireTime, then Cooldown must pass. PlayerScript deals the damage.
/// </summary>
public class WeaponLaserScript : MonoBehaviour {
	public float damage = 1;
	public float Cooldown = 1;
	public float laserFireTime = 0.5f;
	// Beam colours of the upgrade levels, chosen by the saved "CurrentLittleLaserPowerColor".
	public List<Color32> laserColors;

	private float laserTimer = 0;
	private float cooldownTimer = 0;
	private Renderer beamRenderer;
	private ParticleSystem beamParticles;

	public bool IsLaserOn {
		get {
			return laserTimer > 0;
		}
	}

	public bool CanAttack {
		get {
			return laserTimer <= 0 && cooldownTimer <= 0;
		}
	}

	public float GetFullCooldown {
		get {
			return laserFireTime + Cooldown;
		}
	}

	/// <summary>
	/// While firing, the fire time left plus the whole cooldown; otherwise the cooldown left.
	/// </summary>
	public float ShowCooldown {
		get {
			if (laserTimer > 0)
				return laserTimer + Cooldown;
			return cooldownTimer;
		}
	}

	// Awake, not Start: PlayerScript loads the colour in its own Start.
	void Awake () {
		beamRenderer = GetComponentInChildren<Renderer> ();
		beamParticles = GetComponentInChildren<ParticleSystem> ();
		SetBeam (false);
	}

	void Update () {
		if (laserTimer > 0) {
			laserTimer -= Time.deltaTime;
			// The cooldown starts when the beam goes off.
			if (laserTimer <= 0) {
				laserTimer = 0;
				SetBeam (false);
				cooldownTimer = Cooldown;
			}
		}

		if (cooldownTimer > 0) {
			cooldownTimer -= Time.deltaTime;
			if (cooldownTimer < 0)
				cooldownTimer = 0;
		}
	}

	public void Attack () {
		if (CanAttack) {
			SetBeam (true);
			laserTimer = laserFireTime;
		}
	}

	/// <summary>
	/// Turns a firing beam off at once; its cooldown follows as after a full shot.
	/// </summary>
	public void StopShooting () {
		if (laserTimer > 0) {
			laserTimer = 0;
			SetBeam (false);
			cooldownTimer = Cooldown;
		}
	}

	/// <summary>
	/// A missing key selects the first colour; an index past the list takes the last one.
	/// </summary>
	public void LoadLaserColor () {
		int color = 0;
		if (SecurePlayerPrefs.HasKey ("CurrentLittleLaserPowerColor")) {
			color = SecurePlayerPrefs.GetInt ("CurrentLittleLaserPowerColor");
		}
		if (color >= laserColors.Count)
			color = laserColors.Count - 1;
		beamRenderer.material.SetColor ("_TintColor", laserColors [color]);
	}

	private void SetBeam (bool isOn) {
		if (beamRenderer != null)
			beamRenderer.enabled = isOn;
		if (beamParticles != null) {
			if (isOn)
				beamParticles.Play ();
			else
				beamParticles.Stop ();
		}
	}
}
