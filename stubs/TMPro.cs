/*
 * Stand-in for TextMesh Pro: the UI text component with its text, visible-character count and
 * SetText, which fills {0}, {1} … with the numbers given. Nothing is drawn.
 */
using System.Globalization;
using System.Linq;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text = "";
        public int maxVisibleCharacters = 99999;

        public void SetText(string sourceText, params float[] args) =>
            text = string.Format(CultureInfo.InvariantCulture, sourceText, args.Cast<object>().ToArray());
    }
}
