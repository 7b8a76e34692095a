/*
 * Provides one shared component that looks up sprites by name from a serialized array. The first
 * read of instance finds a scene object named "SpritesCash", or instantiates the prefab of that
 * name from Resources, then builds the name lookup once; FontSpriteByName reads only from that
 * lookup.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpritesCash : MonoBehaviour
{
    [SerializeField]
    private Sprite[] spritesFonts;
    private static SpritesCash _instance = null;
    public static SpritesCash instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject spritesCash = GameObject.Find("SpritesCash");
                if (spritesCash == null)
                {
                    GameObject t_gameObject = Instantiate(Resources.Load("SpritesCash")) as GameObject;
                    t_gameObject.name = "SpritesCash";

                    _instance = t_gameObject.GetComponent<SpritesCash>();
                }
                else
                {
                    _instance = spritesCash.GetComponent<SpritesCash>();
                }
                // The dictionary is built only here, on the first resolve, so sprites added later
                // are not picked up; duplicate sprite names make Add throw.
                _instance.GenerateCash();
            }

            return _instance;
        }
    }

    private Dictionary<string, Sprite> dSpritesFonts;

    public void GenerateCash()
    {
        dSpritesFonts = new Dictionary<string, Sprite>(spritesFonts.Length);
        foreach (Sprite sprite in spritesFonts)
        {
            dSpritesFonts.Add(sprite.name, sprite);
        }
    }

    public Sprite FontSpriteByName(string spriteName)
    {
        // An unknown name throws KeyNotFoundException rather than returning null.
        return dSpritesFonts[spriteName];
    }
}
