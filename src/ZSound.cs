/*
 * Plays one of three clips on a shared AudioSource at volume 0.7. Each call swaps the clip and
 * calls Play, so a new click cuts off the sound already playing.
 */
using UnityEngine;

public class ZSound : MonoBehaviour {

    public AudioClip Anim_1,Anim_2,Anim_3;
	public AudioSource _audioSrc;
    public float pitch1 = 1f;
    public float pitch2 = 1f;

    public void ZSoundClick1(){
        _audioSrc.clip = Anim_1;
        _audioSrc.volume = 0.7f;
        _audioSrc.pitch = pitch1;
        _audioSrc.Play();
    }
    public void ZSoundClick2(){
        _audioSrc.clip = Anim_2;
        _audioSrc.volume = 0.7f;
        _audioSrc.pitch = pitch2;
        _audioSrc.Play();
    }
       public void ZSoundClick3(){
        _audioSrc.clip = Anim_3;
        _audioSrc.volume = 0.7f;
        _audioSrc.pitch = pitch2;
        _audioSrc.Play();
    }
}
