/*
 * Moves an enemy bullet straight down each frame, and once it falls below y = -6 it damages the
 * player, spawns a floating damage number and removes itself.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class EnemyBullet : MonoBehaviour
{
   //Movement
   public float bulletSpeed = 10f;

   //Damage
   public int bulletDamage = 1;

   void Start(){

   }

   
   void Update(){
     
      Vector3 newPosition=transform.position;
      // Speed is in world units per second, so at 10 and a 0.02 s frame the bullet drops 0.2
      // units.
      newPosition.y-=bulletSpeed*Time.deltaTime;
      transform.position=newPosition;


      if(newPosition.y < -6f){ 
         Destroy(gameObject);
         MainBattleCtr.TakeDamage(bulletDamage);
         GameObject emergeDamage=Instantiate(Resources.Load("Prefabs/vfx_blockDisappearDamagePlayer") as GameObject,transform.position,Quaternion.identity);
         // The healthT label shows "-1" for damage 1, rises to local y 0.8 and springs up from
         // scale 0 over one second, the same second after which the popup is destroyed.
         FindChild.GetChild(emergeDamage.transform,"healthT").GetComponent<TextMeshProUGUI>().text="-"+bulletDamage.ToString();
         FindChild.GetChild(emergeDamage.transform,"healthT").transform.DOLocalMoveY(0.8f,1);
         FindChild.GetChild(emergeDamage.transform,"healthT").DOScale(0,1).SetEase(Ease.OutElastic).From();
         Destroy(emergeDamage,1);
         Destroy(gameObject);
      }
   }
}
