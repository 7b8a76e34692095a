using UnityEngine;

/// <summary>
/// Keeps this renderer's sorting order at the same distance above its parent renderer's, so it
/// stays in place when the parent is moved up or down.
/// </summary>
public class SortOrderMover : MonoBehaviour
{
    public Renderer parentRenderer;

    private Renderer _renderer;
    private int _offset;

    void Awake()
    {
        _renderer = GetComponent<Renderer>();
        if (parentRenderer == null)
        {
            parentRenderer = transform.parent.GetComponentInParent<Renderer>();
        }
        _offset = _renderer.sortingOrder - parentRenderer.sortingOrder;
    }

    public void UpdateSoringOrderNow()
    {
        _renderer.sortingOrder = parentRenderer.sortingOrder + _offset;
    }
}
