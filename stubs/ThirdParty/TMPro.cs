// Stand-in for TextMesh Pro's 3D text component: it only keeps its text and colour (the host's
// `show` prints them).
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}
