/*
 * Fires the model's animator triggers and sounds: Start caches the AudioSource on this object and
 * the first Animator in its children, the loud and walk actions set triggers by name, and the
 * intro clip plays on an AudioSource the caller passes in.
 */
using UnityEngine;

/// <summary>
/// 处理孔龙模型播放动画及播放音频
/// </summary>
public class KonglongBehaviorHandler : MonoBehaviour
{
    public AudioClip introAudio = null;
    AudioSource audioPlayer = null; 
    Animator animComp = null;

    void Start()
    {
        audioPlayer = gameObject.GetComponent<AudioSource>();
        animComp = gameObject.GetComponentInChildren<Animator>();
    }

    public void Release()
    {

    }

    public void PlayAnimLoud()
    {
        PlayAnim("loud");
        audioPlayer.Play();
    }

    public void StopAnimLoud()
    {
        audioPlayer.Stop();
    }

    public void PlayAnimWalk()
    {
        PlayAnim("walk");
    }

    public void PlayInfoAudio(AudioSource player)
    {
        player.Stop();
        player.clip = introAudio;
        player.Play();
    }

    public void Show(bool show)
    {
        if(null != gameObject)
        {
            gameObject.SetActive(show);
        }
    }

    void PlayAnim(string animName)
    {
        if (null == animComp)
        {
            // Without an Animator the trigger is skipped, but PlayAnimLoud still plays its sound.
            return;
        }
        
        animComp.SetTrigger(animName);
    }
}
