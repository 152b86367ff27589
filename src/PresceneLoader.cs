/*
 * Boot logic that waits one frame, refreshes saves and then picks the next scene. Desktop goes to
 * the main menu. Mobile goes to the mirror room or the diorama depending on the latest save, or,
 * with no save, through a first-launch intro that sets the language and preloads the diorama.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using DG.Tweening;
using I2.Loc;
using TMPro;

public class PresceneLoader : MonoBehaviour {

	// Use this for initialization

    public Image BGImage;
    public Image LogoImage;
    public TextMeshProUGUI Initial;


	void Start () {
        StartCoroutine(ActualLoad());
	}
	
    IEnumerator ActualLoad()
    {
        yield return null;

        bool mobile = Application.isMobilePlatform;
        // In the editor, a portrait game view (height greater than width) is treated as mobile.
        if (Application.isEditor)
        {
            mobile = Screen.height > Screen.width;
        }

        SaveGameManager.UpdateSaves();

        if (mobile)
        {
            PlayerData saveToLoad = SaveGameManager.Get().GetLatestSave();
            if (saveToLoad == null)
            {
                Debug.Log("No save & mob... Loading Initial Dio");
                StartCoroutine(VeryFirstLaunch());
            }
            else if (ThePlayer.Get().ShouldLoadToMirrorInsteadOfDirectToDiorama(saveToLoad))
            {
                Debug.Log("Checkpoint save, loading mirror");
                Application.LoadLevel("MirrorRoom");
            }
            else
            {
                Debug.Log("interdiorama save, loading dio");
                Application.LoadLevel("Diorama");
            }
        }
        else
        {
            Application.LoadLevel("MainMenu");
        }
    }

    IEnumerator VeryFirstLaunch()
    {
        //will load language based on System if exist
        string SysLanguage = Application.systemLanguage.ToString();
        // Unity's enum names for the two Chinese variants are rewritten to the spaced form used by
        // the case labels below. A language not in the switch leaves CurrentLanguage unchanged.
        SysLanguage = SysLanguage.Replace("ChineseTraditional", "Traditional Chinese");
        SysLanguage = SysLanguage.Replace("ChineseSimplified", "Simplified Chinese");
        
        switch (SysLanguage)
        {
            case "Japanese":
            case "German":
            case "French":
            case "Korean":
            case "Russian":
            case "Italian":
            case "Simplified Chinese":
            case "Traditional Chinese":
            case "Spanish":
                LocalizationManager.CurrentLanguage = SysLanguage;
                break;
        }
        yield return null;
        AsyncOperation asyncOp = Application.LoadLevelAsync("Diorama");
        // The diorama loads in the background but stays inactive until the intro finishes. Logo
        // and background fade over 0.6 s, the Initial text shows for 6 s, and activation comes 0.8
        // + 6 + 1 = 7.8 s after the load starts.
        asyncOp.allowSceneActivation = false;

        BGImage.DOFade(0f, 0.6f);
        LogoImage.DOFade(0f, 0.6f);
        yield return new WaitForSeconds(0.8f);

        Initial.DOFade(1f, 0.2f);

        yield return new WaitForSeconds(6f);

        Initial.DOFade(0f, 0.2f);
        yield return new WaitForSeconds(1f);
        asyncOp.allowSceneActivation = true;

        yield break;

    }

	// Update is called once per frame
	void Update () {
	
	}
}
