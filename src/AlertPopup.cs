using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup with one dismiss button; the optional callback runs before the popup object is destroyed.
/// </summary>
public class AlertPopup : MonoBehaviour
{
    // Start is called before the first frame update
    public Button DismissButton;
    public Action DismissCallback;
    void Start()
    {
        DismissButton.onClick.AddListener(this.AlertDismiss);
        Debug.Log("supertall");
        if (CameraLoader.Get().IsSuperTall())
        {
            // Shrunk to 90% on very tall screens so it fits.
            transform.localScale = Vector3.one * 0.9f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void AlertDismiss()
    {
        if (this.DismissCallback != null)
        {
            DismissCallback();
        }
        GameObject.Destroy(this.gameObject);
    }
}
