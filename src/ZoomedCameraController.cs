using UnityEngine;

/// <summary>
/// The magnifier camera: a small viewport that follows the searcher frame across the screen.
/// </summary>
public class ZoomedCameraController : MonoBehaviour
{
    public Camera theCamera;

    private float viewWidth;
    private float viewHeight;

    void Awake()
    {
        if (theCamera == null)
        {
            theCamera = GetComponent<Camera>();
        }
        viewWidth = theCamera.rect.width;
        viewHeight = theCamera.rect.height;
    }

    /// <summary>
    /// Centres the viewport on (x, y), in 0..1 screen fractions, at its starting size.
    /// </summary>
    public void SetRect(float x, float y)
    {
        theCamera.rect = new Rect(x - viewWidth / 2f, y - viewHeight / 2f, viewWidth, viewHeight);
    }
}
