/*
 * Drives a collapsible settings panel with toggles for sound effects and music. The panel's
 * RectTransform height also records whether it is open: 140 means collapsed and 500 means
 * expanded, and ToggleSettingView chooses hide or show by testing that height. The toggle handlers
 * pass the toggle state to the UIAudioManagerContainer singleton, which stores it. Start reads the
 * stored flags back into the toggles and applies them.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingViewContainer : MonoBehaviour
{
    public Toggle audioCtrlBtn;
    public Toggle musicCtrlBtn;


    public void ToggleAboutView(Toggle aboutBtn)
    {
        print(aboutBtn.isOn);
    }

    public void ToggleAudioView(Toggle audioBtn)
    {
        UIAudioManagerContainer.instance.Sing(audioBtn.isOn);
    }
    public void ToggleMusicView(Toggle musicBtn)
    {
        UIAudioManagerContainer.instance.Bgm(musicBtn.isOn);
    }
    public void HideSettingView()
    {
        RectTransform canvasTarget = transform.GetComponent<RectTransform>();
        canvasTarget.sizeDelta = new Vector2(140, 140);
        // Only direct children are visited. The child named "Setting" stays active in both
        // directions, and every other child is hidden or shown.
        foreach (Transform child in canvasTarget)
        {
            if (child.gameObject.name != "Setting")
            {
                child.gameObject.SetActive(false);
            }
        }
    }
    public void ShowSettingView()
    {
        RectTransform canvasTarget = transform.GetComponent<RectTransform>();
        canvasTarget.sizeDelta = new Vector2(140, 500);
        foreach (Transform child in canvasTarget)
        {
            if (child.gameObject.name != "Setting")
            {
                child.gameObject.SetActive(true);
            }
        }
    }
    public void ToggleSettingView()
    {
        if (transform.GetComponent<RectTransform>().sizeDelta.y > 140)
        {
            HideSettingView();
        }
        else
        {
            ShowSettingView();
        }
    }
    private void Start()
    {
        HideSettingView();
        // Stored settings use 1 for on, and any other value leaves the toggle off.
        audioCtrlBtn.isOn = (Database.UserInfoContainer.instance.GetSettingAudio() == 1) ? true : false;
        musicCtrlBtn.isOn = (Database.UserInfoContainer.instance.GetSettingBGM() == 1) ? true : false;
        UIAudioManagerContainer.instance.DefaultBgm();
        UIAudioManagerContainer.instance.Sing(audioCtrlBtn.isOn);
        UIAudioManagerContainer.instance.Bgm(musicCtrlBtn.isOn);
    }
}
