// Stand-in for the Unity engine's Animator: records triggers and floats; no clips and no IK pass.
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

        // Lists, not dictionaries, so that Instantiate gives each copy its own.
        List<string> triggers = new List<string>();
        List<string> floatNames = new List<string>();
        List<float> floatValues = new List<float>();

        /// <summary>The most recent triggers set, oldest first (for tests).</summary>
        public IReadOnlyList<string> Triggers => triggers;

        public string LastTrigger => triggers.Count > 0 ? triggers[triggers.Count - 1] : null;

        /// <summary>The last value set for each float (for tests).</summary>
        public IReadOnlyDictionary<string, float> Floats
        {
            get
            {
                var floats = new Dictionary<string, float>();
                for (int i = 0; i < floatNames.Count; i++)
                {
                    floats[floatNames[i]] = floatValues[i];
                }
                return floats;
            }
        }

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
            int i = floatNames.IndexOf(name);
            if (i < 0)
            {
                floatNames.Add(name);
                floatValues.Add(value);
            }
            else
            {
                floatValues[i] = value;
            }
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
