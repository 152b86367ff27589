using UnityEngine;

/// <summary>
/// Sets the main camera up for the screen's shape and holds the layout points that the photo
/// search and the viewfinder read: the landscape helpers, the portrait corners, the viewfinder
/// chrome with its home positions and zoom limits.
/// </summary>
public class CameraLoader : MonoBehaviour
{
    public static CameraLoader instance = null;

    public static CameraLoader Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<CameraLoader>();
        }
        return instance;
    }

    /// <summary>
    /// The orthographic size the main camera rests at; zooms return to it.
    /// </summary>
    public float BestOrthoSize = 5f;

    /// <summary>
    /// When set, the viewfinder chrome follows the finger within its zoom limits.
    /// </summary>
    public bool ScrollingWindowMode;

    /// <summary>
    /// The canvas drawn over the blur; its scale factor turns screen pixels into canvas units.
    /// </summary>
    public Canvas UnblurredCanvas;

    /// <summary>
    /// World points marking the left, top, right and bottom edges of the landscape search area.
    /// </summary>
    public GameObject HelperL;
    public GameObject HelperT;
    public GameObject HelperR;
    public GameObject HelperB;

    /// <summary>
    /// Screen-space corners of the portrait frame, placed over the landscape helpers.
    /// </summary>
    public GameObject PortraitTL;
    public GameObject PortraitTR;
    public GameObject PortraitBR;
    public GameObject PortraitBL;

    public GameObject LandscapeViewfinder;

    public GameObject ViewFinderTopLeftChrome;
    public GameObject ViewFinderTopRightChrome;
    public GameObject ViewFinderBottomLeftChrome;
    public GameObject ViewFinderBottomRightChrome;

    public Vector3 ViewFinderTopLeftHomePosition;
    public Vector3 ViewFinderTopRightHomePosition;
    public Vector3 ViewFinderBottomLeftHomePosition;
    public Vector3 ViewFinderBottomRightHomePosition;

    public float ViewFinderTopLeftMinZoomedX;
    public float ViewFinderTopLeftMaxZoomedX;
    public float ViewFinderTopLeftMinZoomedY;
    public float ViewFinderTopLeftMaxZoomedY;
    public float ViewFinderTopRightMinZoomedX;
    public float ViewFinderTopRightMaxZoomedX;
    public float ViewFinderTopRightMinZoomedY;
    public float ViewFinderTopRightMaxZoomedY;
    public float ViewFinderBottomLeftMinZoomedX;
    public float ViewFinderBottomLeftMaxZoomedX;
    public float ViewFinderBottomLeftMinZoomedY;
    public float ViewFinderBottomLeftMaxZoomedY;
    public float ViewFinderBottomRightMinZoomedX;
    public float ViewFinderBottomRightMaxZoomedX;
    public float ViewFinderBottomRightMinZoomedY;
    public float ViewFinderBottomRightMaxZoomedY;

    void Awake()
    {
        // The scene starts at the resting size, so zooms that go back to BestOrthoSize land
        // where they began.
        Camera.main.orthographicSize = BestOrthoSize;
    }

    public bool IsLandscape()
    {
        return Screen.width >= Screen.height;
    }

    /// <summary>
    /// A portrait screen at least twice as tall as it is wide.
    /// </summary>
    public bool IsSuperTall()
    {
        return Screen.height >= Screen.width * 2;
    }

    /// <summary>
    /// Half the width the main camera sees, the horizontal twin of orthographicSize.
    /// </summary>
    public float GetCameraXSize()
    {
        Camera cam = Camera.main;
        return cam.orthographicSize * cam.aspect;
    }
}
