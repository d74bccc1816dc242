/*
 * A touch-aimed lightning beam: while the gun is enabled and input is held, Update stretches and
 * turns the sparks from their origin to the aim point, damages colliders on layerMask along that
 * line, and starts effects and looping sound once per burst. When input stops or the gun is
 * disabled, Update stops the effects and plays the closing sound. Start must run before Update,
 * since it caches the renderer and transforms and records the starting width.
 */
using UnityEngine;
using SecPlayerPrefs;

public class TeslaGunScript : MonoBehaviour {
	public AudioSource lightningGunOpen;
	public AudioSource lightningGunLoop;
	public AudioSource lightningGunClose;

    private float startLen;
    public ParticleSystem startEffect;
    public ParticleSystem endEffect;
    public GameObject teslaSparks;
    private Renderer sparksRenderer;
    private bool isEnabled;
    public LayerMask layerMask;
    private RaycastHit2D[] hits;
    private float angle;
    private float distance;

    private float currentSize;
    private float damage = 1f;

    private Vector3 touchPos;
    private Vector3 dir;
    private Vector3 scale;
    private Vector3 tempVector;

    private Transform sparksTransform;
    private Transform endEffecTransform;

    // Use this for initialization
    void Start() {
        ReloadUpgradeValue();
        sparksRenderer = teslaSparks.GetComponentInChildren<Renderer>();
        // The width of the sparks at their starting scale; Update divides by it to find the x
        // scale that spans a given distance.
        startLen = sparksRenderer.bounds.size.x;
        teslaSparks.SetActive(false);

        sparksTransform = teslaSparks.transform;
        endEffecTransform = endEffect.transform;

        tempVector = Vector3.zero;
    }

    public void SetEnabled(bool enabled)
    {
        isEnabled = enabled;
    }

    public void ReloadUpgradeValue()
    {
        if (SecurePlayerPrefs.HasKey("tesla_gun_dmg"))
        {
            damage = SecurePlayerPrefs.GetFloat("tesla_gun_dmg");
        }
    }

    void Update()
    {
        // Any of these counts as firing; when the gun is disabled, control falls through to the
        // stop branch, so disabling it mid-burst ends the beam.
        if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved) || Input.GetMouseButton(0) || Input.GetMouseButtonDown(0)) {
            if (isEnabled) {
                touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                dir = touchPos - sparksTransform.position;
                // In the sparks' local space, the angle is how much further they must turn, so
                // Rotate by it aligns their right axis with the aim point.
                dir = sparksTransform.InverseTransformDirection(dir);
                angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

                // The depth of the aim point is set back to zero (the beam's scale used it last
                // frame) so the measured distance stays in the XY plane.
                tempVector.x = touchPos.x;
                tempVector.y = touchPos.y;
                tempVector.z = 0f;
                distance = Vector3.Distance(sparksTransform.position, tempVector);

                currentSize = sparksRenderer.bounds.size.x;    
                scale = sparksTransform.localScale;
                scale.x = ((distance * scale.x) / currentSize) - 1;

                // For example, startLen 2 and distance 5 give an x scale of 2.75, which is 10%
                // longer than needed to reach the aim point.
                tempVector.x = distance / startLen * 1.1f;
                tempVector.y = sparksTransform.localScale.y;
                tempVector.z = sparksTransform.localScale.z;

                sparksTransform.localScale = tempVector;
                sparksTransform.Rotate(0, 0, angle);
                endEffecTransform.position = touchPos;                

                // The cast comes after Rotate so it follows this frame's aim; it runs along the
                // beam's right axis and goes no farther than the aim point.
                hits = Physics2D.RaycastAll(sparksTransform.position, sparksTransform.right, distance, layerMask);
                foreach (RaycastHit2D item in hits) {
                    try {
                        // Damage per frame is unscaled delta time times damage, so SlowMotion
                        // doesn't slow it: damage 3 over a 0.02 s frame deals 0.06. Colliders
                        // without a HealthScript throw, and the exception is skipped.
                        item.collider.gameObject.GetComponent<HealthScript>().Damage(Time.unscaledDeltaTime * damage, 0f, "TeslaGun");
                    } catch (System.NullReferenceException) {
                    }
                }

                // startEffect doubles as the burst flag: setup, including re-reading the upgraded
                // damage, happens only on the first firing frame.
                if (!startEffect.isPlaying) {

                    startEffect.Play();
                    endEffect.Play();

                    ReloadUpgradeValue();

                    teslaSparks.SetActive(true);
                    LightningGunLoop();
                }

                return;
            }
        }

        if (startEffect.isPlaying) {

            startEffect.Stop();
            teslaSparks.SetActive(false);
            endEffect.Stop();
            LightningGunClose();
        }
    }

    /// <summary>
    /// Needs both the open and loop sources; the open clip plays once, while the loop repeats until
    /// LightningGunClose stops it.
    /// </summary>
    public void LightningGunLoop() {
        if (lightningGunOpen != null && lightningGunLoop != null) {
            lightningGunOpen.pitch = Random.Range(0.8f, 1f);
            lightningGunOpen.volume = Random.Range(0.8f, 1f);
            lightningGunOpen.minDistance = 50;
            lightningGunOpen.loop = false;
            lightningGunOpen.Play();

            lightningGunLoop.pitch = Random.Range(0.95f, 1f);
            lightningGunLoop.volume = Random.Range(0.95f, 1f);
            lightningGunLoop.loop = true;
            lightningGunLoop.minDistance = 50;
            lightningGunLoop.Play();
        }
    }

    public void LightningGunClose() {
        if (lightningGunClose != null) {
            lightningGunClose.pitch = Random.Range(0.8f, 1f);
            lightningGunClose.volume = Random.Range(0.8f, 1f);
            lightningGunClose.minDistance = 50;
            lightningGunClose.loop = false;
            lightningGunClose.Play();
        }
        if (lightningGunLoop != null)
            lightningGunLoop.Stop();
    }
}
