/*
 * Restarts the level-up panel effects on every enable: the light grows from zero over 0.2 seconds
 * and spins forever, and the note bounces in after half a second.
 */
using UnityEngine;
using DG.Tweening;

public  class UILevelUpContainer : MonoBehaviour
{
    public GameObject lightBG;
    public GameObject noteObject;
    private void OnEnable() {

        float myFloat = 0;
        
        // light
        this.lightBG.transform.DOKill();
        this.lightBG.transform.DOScale(0, myFloat + 0.2f).From();
        this.lightBG.transform.DOLocalRotate(new Vector3(0, 0, 360), 15, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);

        // text
        this.noteObject.transform.DOScale(0, 1.4f).From().SetDelay(0.5f).SetEase(Ease.OutBounce);
        
    }

}
