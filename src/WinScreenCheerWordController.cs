using UnityEngine;

/// <summary>
/// Keeps the two bullets of the win screen's cheer word just outside the word, whatever its length.
/// </summary>
[RequireComponent(typeof(TextMesh))]
public class WinScreenCheerWordController : MonoBehaviour
{
    public Transform leftBullet;
    public Transform rightBullet;
    public float charWidth = 0.3f;
    public float gap = 0.3f;

    public void UpdateBulletOffset()
    {
        float halfWidth = GetComponent<TextMesh>().text.Length * charWidth / 2f + gap;
        leftBullet.localPosition = new Vector3(-halfWidth, leftBullet.localPosition.y, leftBullet.localPosition.z);
        rightBullet.localPosition = new Vector3(halfWidth, rightBullet.localPosition.y, rightBullet.localPosition.z);
    }
}
