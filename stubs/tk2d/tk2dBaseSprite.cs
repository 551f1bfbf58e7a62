// Stand-in for 2D Toolkit (tk2d): tk2dBaseSprite, a sprite that shows one sprite id and draws
// nothing. Sprite names get ids on first use, the same id for the same name everywhere.
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    private static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

    public int spriteId;

    public int GetSpriteIdByName(string name)
    {
        lock (ids)
        {
            int id;
            if (!ids.TryGetValue(name, out id))
            {
                id = ids.Count;
                ids.Add(name, id);
            }
            return id;
        }
    }
}
