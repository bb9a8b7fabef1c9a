/*
 * Plays the intro: the second AudioSource plays at 2 s and again at 2.5 s, and scene index 2 loads
 * once this object's animation stops.
 */
using UnityEngine;
using System.Collections;

public class OpeningScript : MonoBehaviour {
	
	public virtual void  Start (){
		StartCoroutine(Squawk());
	}
	
	public virtual void  Update (){
		if(!gameObject.animation.isPlaying){
			Application.LoadLevel(2);
		}
	}
	
	public virtual IEnumerator  Squawk (){
		yield return new WaitForSeconds(2);
		var source = (AudioSource)GetComponents(typeof(AudioSource))[1];
		source.Play();
		yield return new WaitForSeconds(0.5f);
		source.Play();
	}
}
