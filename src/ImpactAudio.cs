/*
 * Plays a random impact clip at pitch 0.9 to 1.0 on hard collisions while silent.
 */
using UnityEngine;

public class ImpactAudio : MonoBehaviour
{
    AudioSource myaudio;

    public AudioClip[] impactSounds;
	// Use this for initialization
	void Awake () {
        myaudio = GetComponent<AudioSource>();
	}
	
	void OnCollisionEnter (Collision collision) {
        if(collision.relativeVelocity.magnitude > 2 && !myaudio.isPlaying)
        {
            var r = Random.Range(1, impactSounds.Length);
            myaudio.clip = impactSounds[r];
            myaudio.pitch = 0.9f + 0.1f * Random.value;
            myaudio.PlayOneShot(myaudio.clip);
            // Swapping the played clip into slot 0, which the pick skips, keeps it from repeating
            // next time.
            impactSounds[r] = impactSounds[0];
            impactSounds[0] = myaudio.clip;
            
        }
        
	}
}
