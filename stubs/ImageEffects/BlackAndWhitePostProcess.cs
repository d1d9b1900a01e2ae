// Small working replacement for the black-and-white image effect, written from its callers: holds how strong the effect is.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlackAndWhitePostProcess : MonoBehaviour
    {
        public float Alpha { get; set; }
    }
}
