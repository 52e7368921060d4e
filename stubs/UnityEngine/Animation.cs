// Stand-in for the Unity engine's Animator: records triggers; no clips and no IK pass.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AvatarIKGoal
    {
        LeftFoot = 0,
        RightFoot = 1,
        LeftHand = 2,
        RightHand = 3
    }

    public struct AnimatorStateInfo
    {
        // Every state plays the same placeholder clip.
        public float length => Animator.PlaceholderClipLength;
    }

    public class Animator : Behaviour
    {
        internal const float PlaceholderClipLength = 1f;
        const int KeptTriggers = 64;

        // A list, not a dictionary, so that Instantiate gives each copy its own.
        List<string> triggers = new List<string>();

        /// <summary>The most recent triggers set, oldest first (for tests).</summary>
        public IReadOnlyList<string> Triggers => triggers;

        public string LastTrigger => triggers.Count > 0 ? triggers[triggers.Count - 1] : null;

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            if (triggers.Count > KeptTriggers)
            {
                triggers.RemoveAt(0);
            }
        }

        public void SetFloat(string name, float value)
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();

        public void SetLookAtWeight(float weight, float bodyWeight = 0f, float headWeight = 1f, float eyesWeight = 0f, float clampWeight = 0.5f)
        {
        }

        public void SetLookAtPosition(Vector3 lookAtPosition)
        {
        }

        public void SetIKPositionWeight(AvatarIKGoal goal, float value)
        {
        }

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition)
        {
        }
    }
}
