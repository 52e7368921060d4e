/*
 * Plays sounds for the menu dinosaur: a roar on a separate audio source eight seconds after Awake,
 * and a footstep clip picked by index each time DinoStep is called.
 */
using UnityEngine;

public class MenuDino : MonoBehaviour
{
    AudioSource FootSteps;
    [SerializeField]
    AudioClip[] stepSounds;
    [SerializeField]
    AudioClip DinoRoar;
    [SerializeField]
    private AudioSource DinoAudioSource;
    void Awake()
    {
        FootSteps = GetComponent<AudioSource>();
        Invoke("PlayDinoRoar", 8f);
    }
    void PlayDinoRoar()
    {
        DinoAudioSource.clip = DinoRoar;
        DinoAudioSource.Play();
    }
    void DinoStep(int index)
    {

        // The index must lie within stepSounds.
        FootSteps.clip = stepSounds[index];
        FootSteps.Play();
    }
}
