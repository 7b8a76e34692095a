using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A line of text drawn with font sprites, one sprite a character, so each character has a place
/// that effects can fly to. It fades in and out as a whole.
/// </summary>
public class TextField : MonoBehaviour
{
    public Transform charsContainer;
    public float charWidth = 0.4f;
    public int sortingOrder = 100;

    private string _text = "";
    private readonly List<SpriteRenderer> _chars = new List<SpriteRenderer>();

    public string Text
    {
        get { return _text; }
        set
        {
            _text = value;
            Rebuild();
        }
    }

    void Rebuild()
    {
        foreach (SpriteRenderer sr in _chars)
        {
            Destroy(sr.gameObject);
        }
        _chars.Clear();

        for (int i = 0; i < _text.Length; i++)
        {
            GameObject charObject = new GameObject("Char" + i);
            charObject.transform.SetParent(charsContainer, false);
            charObject.transform.localPosition = new Vector3((i - (_text.Length - 1) / 2f) * charWidth, 0, 0);
            SpriteRenderer sr = charObject.AddComponent<SpriteRenderer>();
            sr.sortingOrder = sortingOrder;
            if (_text[i] != ' ')
            {
                sr.sprite = SpritesCash.instance.FontSpriteByName(_text[i].ToString());
            }
            _chars.Add(sr);
        }
    }

    public Vector3 GetCharPosition(int index)
    {
        return index < _chars.Count ? _chars[index].transform.position : charsContainer.position;
    }

    /// <summary>
    /// The tweens run with the container's object as id, so killing that id stops a fade.
    /// </summary>
    void FadeTo(float alpha, float time, TweenCallback onComplete)
    {
        Tween last = null;
        foreach (SpriteRenderer sr in _chars)
        {
            Color c = sr.color;
            c.a = alpha;
            last = sr.DOColor(c, time).SetId(charsContainer.gameObject);
        }
        if (last != null && onComplete != null)
        {
            last.OnComplete(onComplete);
        }
    }

    public void ShowWithTime(float time)
    {
        FadeTo(1f, time, null);
    }

    public void HideWithTime(float time, GameObject objectToDisable)
    {
        FadeTo(0f, time, () => objectToDisable.SetActive(false));
    }
}
