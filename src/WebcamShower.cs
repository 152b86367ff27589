/*
 * Shows an image on a quad through a glitch material and fades it in when TurnOn starts the
 * coroutine. The texture comes from the first source that works, in a fixed order: the
 * front-facing webcam after camera permission checks, then the first file in a browser's account
 * avatar folder under local application data, then FallbackTexture. Each source that throws is
 * logged and skipped. The webcam texture stays in wt so that Deactivate can stop it, and Get
 * caches the first instance it finds in the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using UnityEngine;

public class WebcamShower : MonoBehaviour {
    public GameObject QuadObject;
    public Material GlitchMaterial;
    public Texture FallbackTexture;
    /// <summary>
    /// This flag is set once TurnOnWebcam runs, and Start forces full alpha only when it is still
    /// unset.
    /// </summary>
    bool loaded;
    public WebCamTexture wt;
    public static WebcamShower instance = null;
    
    
    void Start() {
        if (!loaded) {
            GlitchMaterial.SetFloat("_Alpha", 1f);
        }
    }

    IEnumerator TurnOnWebcam() {
        GlitchMaterial.SetFloat("_Alpha", 1f);
        
        loaded = true;
        
        yield return 0;
        
        Texture tex = GetDecisionTexture();
        GlitchMaterial.mainTexture = tex;
        
        QuadObject.gameObject.SetActive(true);
        
        yield return new WaitForSeconds(.2f);
        
        // After the quad has shown for 0.2 seconds, this tweens _Alpha from 1 down to 0.7 over
        // half a second.
        GlitchMaterial.DOFloat(0.7f, "_Alpha", .5f);
    }

    Texture GetDecisionTexture() {
        try {
            var permission = AndroidRuntimePermissions.CheckPermission("android.permission.CAMERA");
            // An outright denial jumps to the catch without making a request. Otherwise the
            // permission is requested, and any result other than Granted also falls through to the
            // avatar source.
            if(permission == AndroidRuntimePermissions.Permission.Denied) {
                throw new Exception("Camera permission denied");
            }
            var res = AndroidRuntimePermissions.RequestPermission("android.permission.CAMERA");        
            if (res == AndroidRuntimePermissions.Permission.Granted) {
                Debug.Log("Camera permission granted");            
            }else {
                throw new Exception("asked for camera permission and was denied");
            }
            
            WebCamDevice front = new WebCamDevice();
            bool found = false;
            // The first front-facing device is taken, and if there is none the exception sends
            // control to the avatar source.
            foreach (WebCamDevice device in WebCamTexture.devices) {
                if (device.isFrontFacing) {
                    front = device;
                    found = true;
                    break;
                }
            }

            if (!found) {
                throw new Exception("No front facing device available");
            }
            

            wt = new WebCamTexture(front.name);
            wt.filterMode = FilterMode.Point;
            wt.wrapMode = TextureWrapMode.Clamp;
            wt.Play();
            
            Debug.Log("created wt");

            // Compensate for a quarter-turn video rotation by rotating and rescaling the webcam quad
            var rounded = Mathf.RoundToInt(wt.videoRotationAngle / 90f) * 90;
            // For example, 87 degrees gives RoundToInt(0.97) * 90 = 90. Only 90 and 270 turn the
            // quad back and rescale it, while 0 and 180 leave it unchanged.
            if (rounded == 90 || rounded == 270) {
                QuadObject.transform.localScale = new Vector3(.82f, 0.6f, .552f);
                QuadObject.transform.Rotate(0, 0, -rounded);
            }

            return wt;            
        }catch (Exception e) {
            Debug.Log($"Exceptiong gettin webcam, moving on... ( message was {e.Message})");            
        }
        
        try {
            string path = System.Environment.GetFolderPath (System.Environment.SpecialFolder.LocalApplicationData);
            Debug.Log($"App data is {path}");

            // If this folder does not exist, GetFiles throws, and control falls through to the
            // fallback texture.
            var files = Directory.GetFiles(path + @"\Google\Chrome\User Data\Default\Accounts\Avatar Images");

            if (files.Length == 0) {
                Debug.Log("No chrome avatar available");
            }else {
                Debug.Log($"chrome avatars available. choosing the first, {files[0]}");
                var data = File.ReadAllBytes(files[0]);
                // LoadImage replaces the 100×100 size with the dimensions of the decoded image.
                var tex = new Texture2D(100, 100);
                tex.filterMode = FilterMode.Point;
                tex.wrapMode = TextureWrapMode.Clamp;              
                tex.LoadImage(data);
                Debug.Log("Loaded, returning");
                return tex;
            }

        }catch(Exception e){
            Debug.Log($"Exception Getting Chrome user avatar, moving on... ( message was {e.Message})");
        }

        Debug.Log("all options failed, falling back to default");
        return FallbackTexture;
    }

    public void TurnOn() {
        StartCoroutine(TurnOnWebcam());
    }

    public static WebcamShower Get() {
        // The first call searches the scene, and later calls return the cached instance.
        if (instance == null) {
            instance = FindObjectOfType<WebcamShower>();
        }
        return instance;
    }

    public void Deactivate() {
        // wt stays null when the webcam source was never created, for example after a permission
        // failure.
        if(wt!=null)
            wt.Stop();
    }
}
