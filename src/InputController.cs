/*
 * Turns keyboard, gamepad and touch input into rotation and mode changes for the blob held by
 * BlobManager. Each frame, Update reads key state into flags through UpdateKeyFlags, while
 * FingerGestures callbacks either steer the blob directly or set screen-side flags. Update then
 * applies turns and eases turnStrength, and LateUpdate clears every flag, so each flag lasts only
 * one frame. OnDead shows the reload button after a delay that depends on the damage type, and a
 * face button press while it is visible broadcasts OnRestart through Root.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SuperSplines;

public class InputController : MonoBehaviour
{
	/// <summary>
	/// Each Awake replaces this reference, and OnDestroy clears it only if it still points at the
	/// destroyed component.
	/// </summary>
	public static InputController instance;

	public GameObject reloadButton;

	/// <summary>
	/// Reset to false in every LateUpdate; HandleOnDoubleTap returns early while it is set.
	/// </summary>
	public bool stopTapPropagation = false;

	/// <summary>
	/// Set in UpdateKeyFlags and cleared in LateUpdate, so each flag is true only during a frame in
	/// which its input is held.
	/// </summary>
	public bool keyTurnLeftDown;
	public bool keyTurnRightDown;

	public bool keyAPressed, keyBPressed, keyXPressed, keyYPressed;

	/// <summary>
	/// Set only in Turn mode by UpdateScreenPadTouches; they stay true only while finger callbacks
	/// keep firing each frame.
	/// </summary>
	public bool leftScreenFingerDown, rightScreenFingerDown;

	public enum TouchMode
	{
		FingerFollow, // the player is constantly trying to move/rotate towards the finger's position
		Turn, // the player merely turns towards the finger's side of the screen
	}
	public TouchMode touchMode;

	/// <summary>
	/// Multiplies the base rate of 60 degrees per second, so 1.0 gives 60 and the default maximum
	/// of 3.0 gives 180.
	/// </summary>
	public float turnStrength = 1.0f;

	public float maxTurnStrength = 3.0f;

	public bool autoSetControls = true;

	Blob blob { get { return BlobManager.instance.blob; } }

	void Awake()
	{
		// Destroys the previous component, not its GameObject.
		if (instance != null)
			Destroy (instance);
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		UpdateKeyFlags();

		if (blob.live)
		{
			if (keyTurnLeftDown)
			{
				Turn(-60.0f * turnStrength);
			}

			if (keyTurnRightDown)
			{
				Turn(60.0f * turnStrength);
			}

			if (touchMode == TouchMode.Turn)
			{
				if (leftScreenFingerDown)
				{
					Turn(-60.0f * turnStrength);
				}
				if (rightScreenFingerDown)
				{
					Turn(60.0f * turnStrength);
				}
			}

			// Lerp with t equal to deltaTime covers that fraction of the remaining gap each frame;
			// at 60 fps, going from 1 toward 3 first adds about 0.033. With no key and no screen
			// side held, strength decays toward zero at half that rate.
			if (keyTurnLeftDown || keyTurnRightDown)
			{
				turnStrength = Mathf.Lerp(turnStrength, maxTurnStrength, Time.deltaTime);
			}
			else if (!leftScreenFingerDown && !rightScreenFingerDown)
			{
				turnStrength = Mathf.Lerp(turnStrength, 0.0f, Time.deltaTime*0.5f);
			}

			// The A, B and X buttons switch energy modes only in the editor or in debug builds.
			if (Application.isEditor || Debug.isDebugBuild)
			{
				if (keyAPressed)
				{
					OnSpeedButtonTap();
				}

				if (keyBPressed)
				{
					OnSlowButtonTap();
				}

				if (keyXPressed)
				{
					OnNormalButtonTap();
				}
			}
		}

		// Runs whether or not the blob is live, so any face button restarts while the reload
		// button is shown.
		if (keyAPressed || keyBPressed || keyXPressed || keyYPressed)
		{
			if (reloadButton.gameObject.activeSelf)
			{
				OnRestartButtonTapped();
			}
		}

		if (autoSetControls)
		{
			// Auto mode picks Turn only on a device held portrait upside down; every other case
			// gets FingerFollow.
			if (!Application.isEditor && Screen.height > Screen.width && Screen.orientation == ScreenOrientation.PortraitUpsideDown)
			{
				touchMode = TouchMode.Turn;
			}
			else
			{
				touchMode = TouchMode.FingerFollow;
			}
		}
	}

	void LateUpdate()
	{
		stopTapPropagation = false;
		ClearKeyFlags();
	}

	void OnEnable()
	{
		FingerGestures.OnTap += HandleOnTap;
		FingerGestures.OnFingerDown += HandleOnFingerDown;
		FingerGestures.OnFingerMove += HandleOnFingerMove;
		FingerGestures.OnFingerStationary += HandleOnFingerStationary;
		FingerGestures.OnDoubleTap += HandleOnDoubleTap;
	}

	void OnDisable()
	{
		FingerGestures.OnTap -= HandleOnTap;
		FingerGestures.OnFingerDown -= HandleOnFingerDown;
		FingerGestures.OnFingerMove -= HandleOnFingerMove;
		FingerGestures.OnFingerStationary -= HandleOnFingerStationary;
		FingerGestures.OnDoubleTap -= HandleOnDoubleTap;
	}

	void UpdateKeyFlags()
	{
		// If both sides are held, both flags are set and the two turns in Update cancel out.
		if (Input.GetKey(KeyCode.LeftArrow) || Input.GetAxis("LeftTurn") > 0.0f || Input.GetAxis("Horizontal") < 0.0f)
		{
			keyTurnLeftDown = true;
		}
		
		if (Input.GetKey(KeyCode.RightArrow) || Input.GetAxis("RightTurn") > 0.0f || Input.GetAxis("Horizontal") > 0.0f)
		{
			keyTurnRightDown = true;
		}
		
		// Each face button accepts two joystick codes; GetKeyDown fires only on the frame of the
		// press.
		if (Input.GetKeyDown(KeyCode.Joystick1Button16) || Input.GetKeyDown(KeyCode.Joystick1Button0))
		{
			keyAPressed = true;
		}
		
		if (Input.GetKeyDown(KeyCode.Joystick1Button17) || Input.GetKeyDown(KeyCode.Joystick1Button1))
		{
			keyBPressed = true;
		}
		
		if (Input.GetKeyDown(KeyCode.Joystick1Button18) || Input.GetKeyDown(KeyCode.Joystick1Button2))
		{
			keyXPressed = true;
		}
		
		if (Input.GetKeyDown(KeyCode.Joystick1Button19) || Input.GetKeyDown(KeyCode.Joystick1Button3))
		{
			keyYPressed = true;
		}
	}

	void ClearKeyFlags()
	{
		keyTurnLeftDown = false;
		keyTurnRightDown = false;
		keyAPressed = false;
		keyBPressed = false;
		keyXPressed = false;
		keyYPressed = false;
		leftScreenFingerDown = false;
		rightScreenFingerDown = false;
	}

	void UpdateScreenPadTouches(Vector2 fingerPos)
	{
		// The left and right 48% of the width are the pads, so the middle 4% sets neither flag; at
		// width 1000, x below 480 is left and x of 520 or more is right.
		if (fingerPos.x < Screen.width * 0.48f)
		{
			leftScreenFingerDown = true;
		}
		else if (fingerPos.x >= Screen.width - Screen.width * 0.48f)
		{
			rightScreenFingerDown = true;
		}

		// Strength grows with distance from the centre. At width 1000, x of 750 gives t of 0.5,
		// which with a maximum of 3 gives 1.5.
		turnStrength = Mathf.Lerp(0.0f,maxTurnStrength,System.Math.Abs(fingerPos.x - Screen.width/2)/(Screen.width/2));
	}

	void HandleOnFingerDown(int fingerIndex, Vector2 fingerPos)
	{
		if (blob.live)
		{
			if (touchMode == TouchMode.FingerFollow)
			{
				TurnTowardsScreenPoint(fingerPos);
			}
			else
			{
				UpdateScreenPadTouches(fingerPos);
			}
		}
	}

	void HandleOnFingerStationary(int fingerIndex, Vector2 fingerPos, float elapsedTime)
	{
		if (blob.live)
		{
			if (touchMode == TouchMode.FingerFollow)
			{
				TurnTowardsScreenPoint(fingerPos);
			}
			else
			{
				UpdateScreenPadTouches(fingerPos);
			}

			// Eases the strength just set by the pad toward 3.0 over time.
			turnStrength = Mathf.Lerp(turnStrength, 3.0f, Time.deltaTime);
		}
	}

	void HandleOnFingerMove(int fingerIndex, Vector2 fingerPos)
	{
		if (blob.live)
		{
			if (touchMode == TouchMode.FingerFollow)
			{
				TurnTowardsScreenPoint(fingerPos);
			}
			else
			{
				UpdateScreenPadTouches(fingerPos);
			}

			turnStrength = Mathf.Lerp(turnStrength, 3.0f, Time.deltaTime);
		}
	}

	void HandleOnTap( Vector2 fingerPos )
	{
		Ray ray = Camera.main.ScreenPointToRay(fingerPos);
		RaycastHit hit;
		// The ray is limited to 100 units and to the Blob layer, and the hit collider must also
		// carry the Blob tag.
		if (Physics.Raycast(ray, out hit, 100.0f, 1 << LayerMask.NameToLayer("Blob")))
		{
			if (hit.collider.tag == "Blob")
			{
				blob.OnTapped();
			}
		}

		if (touchMode == TouchMode.FingerFollow)
		{
			AutoTurnTowardsScreenPoint(fingerPos);
		}

		if (stopTapPropagation)
			return;
	}

	void HandleOnDoubleTap( Vector2 fingerPos )
	{
		if (stopTapPropagation)
			return;

		if (blob.live)
		{
		}
	}

	void Turn ( float amount )
	{
		// Adds yaw to the current local Euler angles and applies it through the rigidbody, so
		// physics drives the rotation.
		Vector3 newAngle = blob.transform.localRotation.eulerAngles + new Vector3(0,amount*Time.deltaTime,0);
		blob.rigidbody.MoveRotation(Quaternion.Euler(newAngle));
	}
	
	void TurnTowardsScreenPoint( Vector2 fingerPos )
	{
		// Direct steering halts the autopilot; taps instead hand the target to it through
		// AutoTurnTowardsScreenPoint.
		blob.autoPilot.Stop();

		// Uses the camera-to-blob distance as depth, so the projected point lies roughly at the
		// blob's depth; it is then flattened to the blob's height so the look direction stays
		// level.
		Vector3 target = Camera.main.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, Vector3.Distance(blob.transform.position,Camera.main.transform.position)));

		Quaternion rot = Quaternion.LookRotation(target.WithYAt(blob.transform.position.y) - blob.transform.position, blob.transform.up);
		blob.rigidbody.MoveRotation(Quaternion.Slerp(blob.rigidbody.rotation, rot, Time.deltaTime));
	}

	void AutoTurnTowardsScreenPoint( Vector2 fingerPos )
	{
		Vector3 target = Camera.main.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, Vector3.Distance(blob.transform.position,Camera.main.transform.position)));

		blob.autoPilot.RotateTowards(target);
	}

	/// <summary>
	/// A rock death waits 5 seconds and starvation 3; other types show the button at once, and
	/// their label text is left unchanged.
	/// </summary>
	public IEnumerator OnDead( Blob.DamageType damageType )
	{
		if (damageType == Blob.DamageType.KillRock)
		{
			yield return new WaitForSeconds(5.0f);
		}

		if (damageType == Blob.DamageType.Starve)
		{
			yield return new WaitForSeconds(3.0f);
		}

		reloadButton.gameObject.SetActive(true);

		if (damageType == Blob.DamageType.Starve)
		{
			reloadButton.GetComponentInChildren<UILabel>().text = I18n.T("No energy left to move. Consume glowing things.");
		}
		else if (damageType == Blob.DamageType.KillRock)
		{
			reloadButton.GetComponentInChildren<UILabel>().text = I18n.T("You got smashed by a rock...");
		}
		else if (damageType == Blob.DamageType.LavaFall)
		{
			reloadButton.GetComponentInChildren<UILabel>().text = I18n.T("You fell into the abyss...");
		}

		yield return null;
	}

	public void OnRestartButtonTapped()
	{
		// Sent to Root and all of its children; objects without an OnRestart method are ignored.
		Root.root.BroadcastMessage("OnRestart",SendMessageOptions.DontRequireReceiver);
	}

	public void OnRestart()
	{
		reloadButton.gameObject.SetActive(false);

		GetComponent<AudioSource>().clip = SoundManager.instance.blobNotes[2];
		GetComponent<AudioSource>().Play();
	}

	public void OnSpeedButtonTap()
	{
		blob.energyManager.MakeExcited();
	}

	public void OnSlowButtonTap()
	{
		blob.energyManager.MakeVoid();
	}

	public void OnNormalButtonTap()
	{
		blob.energyManager.MakeGuided();
	}
}
