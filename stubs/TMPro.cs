// Stand-in for TextMesh Pro's text field: keeps the text it is given.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        public string text = "";
    }
}
