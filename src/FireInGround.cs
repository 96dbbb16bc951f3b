/*
 * An area fire hazard that damages every block in MainBattleCtr.blockList inside its rectangle
 * when it spawns, and again 0.6 s after each of the next three wave ends. On the fourth wave end
 * it shrinks and is destroyed.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class FireInGround : MonoBehaviour{
   
   public int fireDamage = 999;
   int step=3;
   int nowWave;

   void Start(){
      DistanceTest();
      nowWave=MainBattleCtr._self.nowWave;
      MainBattleCtr._self.waveEnd.AddListener(NextWave);
   }

   
   void Update(){
     
   }


   public void DistanceTest(){
      for(int i=0;i<MainBattleCtr.blockList.Count;i++){

         //伤害范围
         Vector2 distanceVector2=(Vector2)transform.position-(Vector2)MainBattleCtr.blockList[i].transform.position;
           // Strict box test around this object, with a half-width of 2.175 on x and a half-height
           // of 1.8125 on y; z is ignored.
           if(distanceVector2.x<2.1750002f && distanceVector2.x>-2.1750002f && distanceVector2.y<1.8125f && distanceVector2.y>-1.8125f)
            MainBattleCtr.blockList[i].GetComponent<BlockCtr>().TakeFireDamage(fireDamage);
      }
   }


   void DestroyThis(){
      transform.gameObject.transform.DOScale(0,1);
      Destroy(transform.gameObject,1);
   }


   void NextWave(){
      // step counts down 3, 2, 1, 0, so three wave ends cause a hit and the fourth removes the
      // hazard.
      if(step<=0){
         DestroyThis();
      }
      else{
         Invoke("DistanceTest",0.6f);
         step--;
      }
   }
}
