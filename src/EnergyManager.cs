/*
 * Switches the blob's color state. Three methods add a transition component that retints the blob
 * and spawns its effect; MakeVoid sets a dark tint and zero idle speed directly, with no effect.
 */
using UnityEngine;

[RequireComponent(typeof(Blob))]
public class EnergyManager : MonoBehaviour
{	
	public Blob blob;
	
	void Start ()
	{
		blob = Blob.blob;
	}
	
	public void MakeExcited ()
	{
        blob.gameObject.AddComponent<RedStateTransition>();
	}
	
	public void MakeGold ()
	{
        blob.gameObject.AddComponent<GoldStateTransition>();
	}
	
	public void MakeVoid ()
	{
		blob.targetTint = new Color(0.1f, 0.1f, 0.1f);
		blob.targetTint2 = new Color(0, 0, 0);
		blob.targetIdleSpeed = 0;
	}
	
	public void MakeGuided ()
	{
        blob.gameObject.AddComponent<BlueStateTransition>();
	}
}
