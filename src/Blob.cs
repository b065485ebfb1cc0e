/*
 * Drives the player each frame: it eases tints and idle speed toward their targets and pushes the
 * root rigidbody forward, unless the autopilot is moving it. Death is broadcast from Root, either
 * when idle speed starves toward zero or on kill-rock damage. OnDead clears live, which stops
 * Update. Restart returns the blob to the origin recorded in Awake or on landing.
 */
using UnityEngine;

/// <summary>
/// The player. State transitions only set the targets; the current values ease toward them.
/// </summary>
public class Blob : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; the other scripts read the player through it.
    /// </summary>
    public static Blob blob;

    public enum DamageType { KillRock, Starve, LavaFall }

    public bool live = true;
    public float speed;
    public float idleSpeed = 2.5f;
    public float targetIdleSpeed = 2.5f;
    public float maxSpeed = 5;

    public Color targetTint;
    public Color targetTint2;
    public Color satiationTint;
    public Color satiationTint2;

    public new ParticleSystem light;
    public ParticleSystem trail;
    public Rigidbody rootJoint;

    public BlobAutoPilot autoPilot;
    public EnergyManager energyManager;

    Vector3 originPosition;
    Quaternion originRotation;

    void Awake ()
    {
        blob = this;
        // Falls back to the blob's own rigidbody when no joint is assigned.
        if (rootJoint == null)
            rootJoint = rigidbody;
        autoPilot = GetComponent<BlobAutoPilot>();
        energyManager = GetComponent<EnergyManager>();
        UpdateOrigin();
    }

    void OnDestroy ()
    {
        blob = null;
    }

    void Update ()
    {
        if (!live)
            return;

        // Lerp with t = deltaTime closes about 1/30 of the remaining gap per 1/30 s frame. When
        // idleSpeed eases from 2.5 toward 0, it falls below 0.05 after about 115 frames, roughly
        // 3.8 s.
        satiationTint = Color.Lerp(satiationTint, targetTint, Time.deltaTime);
        satiationTint2 = Color.Lerp(satiationTint2, targetTint2, Time.deltaTime);
        idleSpeed = Mathf.Lerp(idleSpeed, targetIdleSpeed, Time.deltaTime);

        // Starving: no energy left to move. OnDead clears live, so this fires once.
        if (targetIdleSpeed == 0 && idleSpeed < 0.05f)
        {
            Root.root.BroadcastMessage("OnEnergyLostDamage", gameObject, SendMessageOptions.DontRequireReceiver);
            Root.root.BroadcastMessage("OnDead", DamageType.Starve, SendMessageOptions.DontRequireReceiver);
        }

        // The blob moves itself forward unless the autopilot is moving it; InputController only turns it.
        if (!autoPilot.movePosition)
        {
            speed = Mathf.Lerp(speed, idleSpeed, Time.deltaTime);
            rootJoint.MovePosition(rootJoint.position + transform.forward * speed * Time.deltaTime);
        }
    }

    public void OnKillRockDamage (GameObject sender)
    {
        // The live check means only the first hit broadcasts a death.
        if (live)
            Root.root.BroadcastMessage("OnDead", DamageType.KillRock, SendMessageOptions.DontRequireReceiver);
    }

    public void OnDead (DamageType damageType)
    {
        live = false;
    }

    public void UpdateOrigin ()
    {
        originPosition = transform.position;
        originRotation = transform.rotation;
    }

    public void OnRestart ()
    {
        transform.position = originPosition;
        transform.rotation = originRotation;
        rootJoint.velocity = Vector3.zero;
        speed = 0;
        // The guided speed, so starving does not fire again before BlueStateTransition starts.
        targetIdleSpeed = 2.5f;
        live = true;
        energyManager.MakeGuided();
    }

    public void OnLevelLanded ()
    {
        // A landing makes the current pose the new restart point.
        UpdateOrigin();
        live = true;
    }

    public void OnTapped ()
    {
        AudioClip[] notes = SoundManager.instance.blobNotes;
        // The upper bound of the integer Random.Range is exclusive, so every index picked is
        // within the array.
        audio.PlayOneShot(notes[Random.Range(0, notes.Length)]);
    }
}
