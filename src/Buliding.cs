/*
 * Plays the object's animation by enabling its Animator when PlayAnim is called.
 */
using UnityEngine;


public class Buliding : MonoBehaviour
{
    public void PlayAnim()
    {
        GetComponent<Animator>().enabled = true;
    }
}
