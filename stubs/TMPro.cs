// Stand-in for TextMeshPro (TMPro): a UI text whose <link="id">…</link> tags are found again when
// clicked. Its visible characters lie on one line from the object's x, 10 units each.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro;

public class TextMeshProUGUI : Graphic
{
    public string text;

    public TMP_TextInfo textInfo
    {
        get
        {
            var links = new List<TMP_LinkInfo>();
            int visible = 0;
            foreach (Match m in Regex.Matches(text ?? "", "<link=\"(.*?)\">|(</link>)|<[^>]*>|.", RegexOptions.Singleline))
                if (m.Groups[1].Success) links.Add(new TMP_LinkInfo { id = m.Groups[1].Value, first = visible });
                else if (m.Groups[2].Success) links[^1] = links[^1] with { length = visible - links[^1].first };
                else if (m.Length == 1) visible++;
            return new TMP_TextInfo { linkInfo = links.ToArray() };
        }
    }
}

public class TMP_TextInfo { public TMP_LinkInfo[] linkInfo; }

public struct TMP_LinkInfo
{
    internal string id;
    internal int first, length;
    public string GetLinkID() => id;
}

public static class TMP_TextUtilities
{
    public static int FindIntersectingLink(TextMeshProUGUI text, Vector3 position, Camera camera)
    {
        int index = (int)Math.Floor((position.x - text.transform.position.x) / 10);
        return Array.FindIndex(text.textInfo.linkInfo, link => index >= link.first && index < link.first + link.length);
    }
}
