/*
 * Drives the battle screen UI. It wires buttons and toggles to pausing, ball clearing, returning
 * to the main menu and the audio settings. It shows a sliding clear hint two seconds after
 * RecountHintTime and hides it again when a wave ends, and it swaps in skill icons along with
 * their damage text. Pausing works through Time.timeScale, which is reset to 1 on Awake and when
 * leaving for the menu. Other scripts reach this UI through the static _self field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class GameUI_Ctr : MonoBehaviour
{

   public GameObject pauseMenu;
   public GameObject btnClearBall;
   public GameObject btnPauseGame;
   public GameObject btnClosePauseMenu;
   public GameObject btnBackToGame;
   public GameObject btnBackToMain;
   public GameObject btnSetMusic;
   public GameObject btnSetSound;
   public GameObject clearHint;

   public GameObject skillHint1;
   public GameObject skillHint2;
   public GameObject skillIcon1;
   public GameObject skillDamageT1;
   public GameObject skillIcon2;
   public GameObject skillDamageT2;
 
   /// <summary>
   /// Holds the pause state so that a single handler can toggle it; three buttons share PauseGame.
   /// </summary>
   bool ifPause;
   public static GameUI_Ctr _self;

 

   void Awake(){
      _self=this;
      ifPause=false;
      Time.timeScale=1;
   }

   void Start(){
       
      clearHint.SetActive(false);
      // Kills any tweens left on the hint before its position is reset, so only the new yoyo tween
      // drives it.
      clearHint.transform.DOKill();
      MainBattleCtr._self.waveEnd.AddListener(StopcountHintTime);
      clearHint.transform.localPosition=new Vector3(390,-450,0);
      // Endless yoyo between x 390 and 340, with one second per leg.
      clearHint.transform.DOLocalMoveX(340,1).SetLoops(-1,LoopType.Yoyo);
     

      pauseMenu.SetActive(false);
      btnClearBall.GetComponent<Button>().onClick.AddListener(ClearBall);
      btnPauseGame.GetComponent<Button>().onClick.AddListener(PauseGame);
      // The close and back buttons reuse PauseGame. The menu is only visible while paused, so
      // pressing them always unpauses.
      btnClosePauseMenu.GetComponent<Button>().onClick.AddListener(PauseGame);
      btnBackToGame.GetComponent<Button>().onClick.AddListener(PauseGame);
      btnBackToMain.GetComponent<Button>().onClick.AddListener(BactToMain);
     
      btnSetMusic.GetComponent<Toggle>().onValueChanged.AddListener(SetMusic);
      btnSetSound.GetComponent<Toggle>().onValueChanged.AddListener(SetSound);
   }
   
   void Update()
   {
      
   }


   public void PauseGame(){
      print("暂停游戏");
      
      //暂停游戏
      if(!ifPause){
         ifPause=true;
         Time.timeScale=0;
         pauseMenu.SetActive(true);
         // Syncs the toggles with the current audio state before the menu is shown; setting isOn
         // may trigger SetMusic or SetSound with that same value.
         btnSetMusic.GetComponent<Toggle>().isOn=UIAudioManagerContainer.instance.Bgmsing();
         btnSetSound.GetComponent<Toggle>().isOn=UIAudioManagerContainer.instance.Singing();
      }
      else{
         ifPause=false;
         Time.timeScale=1;
         pauseMenu.SetActive(false);
      }
   }

   public void ClearBall(){
      MainBattleCtr._self.ClearBall();
   }

   public void BactToMain(){
      // Restores normal time, since this button can be pressed from the pause menu, where
      // timeScale is 0.
      Time.timeScale=1;
      ScenceChanger.instance.FadeIn();
      MainBattleCtr._self.ifBackMain=true;
      MainBattleCtr._self.ClearBall();

   }


   void SetMusic(bool _bool){
      UIAudioManagerContainer.instance.Bgm(_bool);
   }

   void SetSound(bool _bool){
      UIAudioManagerContainer.instance.Sing(_bool);
   }

   public void SetClearHintVisible(bool _bool){
      clearHint.SetActive(_bool);
   }
   /// <summary>
   /// Hides the hint and restarts the two-second countdown; stopping the coroutine first leaves
   /// only one countdown pending.
   /// </summary>
   public void RecountHintTime(){
      clearHint.SetActive(false);
      StopCoroutine("StartCountHintTime");
      StartCoroutine("StartCountHintTime");
   }

   public void StopcountHintTime(){
      clearHint.SetActive(false);
      StopCoroutine("StartCountHintTime");
   }

   IEnumerator StartCountHintTime(){
      // WaitForSeconds uses scaled time, so the countdown stops while the game is paused.
      yield return new WaitForSeconds(2);
      SetClearHintVisible(true);
   }

    /// <summary>
    /// Skill indexes are 1-based, and -1 hides that hint. For example, an index of 2 activates the
    /// second entry in the pre-order descendant list under skillIcon1.
    /// </summary>
    public void SetSkillIcon(int _startSkillIndex,string _startSkillDamage ,int _endSkillIndex,string _endSkillDamage){
        print("_startSkillIndex=>"+_startSkillIndex.ToString()+"     _endSkillIndex=>"+_endSkillIndex.ToString());
        // Both calls fill FindChild's shared buffer, but each returns its own array, so the second
        // call does not change skillIcons.
        Transform[] skillIcons=FindChild.GetAllChilds(skillIcon1.transform);
        Transform[] skillIcon_ds=FindChild.GetAllChilds(skillIcon2.transform);
        // The loop runs over skillIcons.Length and uses the same index for skillIcon_ds, so
        // skillIcon2 needs at least as many descendants as skillIcon1.
        for(int i =0;i<skillIcons.Length;i++){
            skillIcons[i].gameObject.SetActive(false);
            skillIcon_ds[i].gameObject.SetActive(false);
            skillIcons[i].localScale=Vector3.one; 
            skillIcon_ds[i].localScale=Vector3.one; 
        }
        if(_startSkillIndex==-1){
            skillHint1.SetActive(false);
        }
        else{
            skillHint1.SetActive(true);
            skillIcons[(_startSkillIndex)-1].gameObject.SetActive(true);
            // From() makes the icon start at scale 0.5 and spring back to the scale of 1 set in
            // the loop above.
            skillIcons[(_startSkillIndex)-1].DOScale(0.5f,1.2f).From().SetEase(Ease.OutElastic); 
        }

        if(_endSkillIndex==-1){
            skillHint2.SetActive(false);
        }
        else{
            skillHint2.SetActive(true);
            skillIcon_ds[_endSkillIndex-1].gameObject.SetActive(true);
            // The second icon starts its animation 0.1 s after the first.
            skillIcon_ds[_endSkillIndex-1].DOScale(0.5f,1.2f).From().SetEase(Ease.OutElastic).SetDelay(0.1f);
        }

        skillDamageT1.GetComponent<TextMeshProUGUI>().text=_startSkillDamage;
        skillDamageT2.GetComponent<TextMeshProUGUI>().text =_endSkillDamage; 
 
    }

}
