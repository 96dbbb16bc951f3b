/*
 * Singleton that turns game events into named sounds played through
 * UIAudioManagerContainer.instance. It throttles frequent sounds by game time and alternates
 * between sound variants.
 */
using UnityEngine;

public class GameAudioCtr : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last instance to wake replaces any earlier one.
    /// </summary>
    public static GameAudioCtr _self;

   bool deadSoundBool=true;
   float blockDamageT;
   float hitWallT;
   float playerTakeDamageT;


   void Awake(){
      _self=this;
   }
   public void BlockDamage(){
      // Plays at most one sound per 0.15 s. Because blockDamageT starts at 0, calls made in the
      // first 0.15 s of play are dropped.
      if(Time.time-blockDamageT<0.15f)return;
      // Chooses either variant with roughly equal odds.
      if(UnityEngine.Random.value>0.5f){
         UIAudioManagerContainer.instance.Play("blockDamage1");
      }
      else{
         UIAudioManagerContainer.instance.Play("blockDamage2");
      }
      blockDamageT=Time.time;
   }


   public void HitShield(){
      UIAudioManagerContainer.instance.Play("hitShield");
   }
   
   public void HitWall(){
      if(Time.time-hitWallT<0.15f)return;
      UIAudioManagerContainer.instance.Play("base-ball-hit-wall");
      hitWallT=Time.time;
   }

   public void ShootSkillBall(string _skillName){
      UIAudioManagerContainer.instance.Play("skill/"+_skillName+"-shoot");
   }

   public void HitSkillBall(string _skillName){
      // Normal balls have no hit sound; any other name maps to a path such as skill/<name>-hit.
      if(_skillName=="normal")return;
      UIAudioManagerContainer.instance.Play("skill/"+_skillName+"-hit");
   }

   public void MonsterDead(){
      // Alternates between 01 and 02 on every call, starting with 01.
      if(deadSoundBool)UIAudioManagerContainer.instance.Play("game/monster-dead-01");
      else UIAudioManagerContainer.instance.Play("game/monster-dead-02");
      deadSoundBool=!deadSoundBool;
   }
   public void MonsterHeal(){
      UIAudioManagerContainer.instance.Play("game/monster-heal");
   }
   public void MonsterShoot(){
      UIAudioManagerContainer.instance.Play("game/monster-shoot");
   }
   public void PlayerTakeDamage(){
      // Uses a longer 0.3 s throttle than the other sounds.
      if(Time.time-playerTakeDamageT<0.3f)return;
      UIAudioManagerContainer.instance.Play("game/player-take-damage");
      playerTakeDamageT=Time.time;
   }

}
