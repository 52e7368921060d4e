/*
 * Keeps a camera in front of a target and facing it. Each late frame it eases its rotation toward
 * the target and its position toward a point 15 units ahead of the target plus CurrentPosition.
 * The two public methods randomize or zero that offset's x and z.
 */
using System;
using UnityEngine;


public class AlternateCamera : MonoBehaviour
{

    public static AlternateCamera Instance;
    public Camera cam;
    public Transform Target;
    public Vector3 CurrentPosition;

    Vector3 lookPosition, FrontPosition;
    Quaternion wantedRotation, LookRotation;



    void Awake()
    {
        Instance = this;
        cam = GetComponent<Camera>();
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void SetRandomAngels()
    {
        // These are int arguments, so Random.Range returns a whole number from -5 to 4.
        CurrentPosition.x = UnityEngine.Random.Range(-5, 5);
        CurrentPosition.z = UnityEngine.Random.Range(-5, 5);
    }

    public void ResetRandomAngels()
    {
        CurrentPosition.x = 0;
        CurrentPosition.z = 0;
    }

    void LateUpdate()
    {
        if (Target)
        {
            LookRotation = Quaternion.LookRotation(Target.transform.position - transform.position);
            // Interpolating by deltaTime times a factor gives a smoothed follow rather than a
            // snap.
            transform.rotation = Quaternion.Slerp(transform.rotation, LookRotation, Time.deltaTime * 4);
            FrontPosition = Target.transform.position + (Target.transform.forward * 15f);
            transform.position = Vector3.Lerp(transform.position, FrontPosition + CurrentPosition, Time.deltaTime * 5f);
        }
    }


}
