// Stand-in for the Spine runtime's SkeletonAnimation: it only keeps the animation it was told to
// play.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public string AnimationName;

        public void Initialize(bool overwrite)
        {
        }
    }
}
