/*
 * Tweens the MegaSqueeze amount from 0 to -1.4 over 0.2 seconds through iTween, which passes each
 * value to OnTweenUpdate.
 */
using UnityEngine;
using System.Collections;

public class SplashFx : MonoBehaviour
{
    MegaSqueeze fx;

	IEnumerator Start ()
	{
	    fx = GetComponent<MegaSqueeze>();
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", -1.4f, "time", 0.2f, "onupdate", "OnTweenUpdate"));
        yield return new WaitForSeconds(0.2f);
	}
	
	void OnTweenUpdate (float p)
	{
	    fx.amount = p;
	}
}
