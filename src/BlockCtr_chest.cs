/*
 * Drives a chest block that steps down by tweens. When moveDown runs at or below the bottom
 * threshold, the last step ends in DestroyBlockAndDamage, which removes the block from
 * MainBattleCtr.blockList, passes blockDamage to MainBattleCtr.TakeDamage and shows a floating
 * "-N" label. DestroyBlock instead spawns a break effect and sets MainBattleCtr.ifGetChest.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class BlockCtr_chest : MonoBehaviour
{
    
    GameObject healthText;
    GameObject damageText;
    public float xMaxHealth = 1.5f;
    Slider healthBar;
    GameObject pic;
    public int blockDamage = 1;
    // Start is called before the first frame update
    void Start()
    {
    }

    public void moveDown()
    {
        // Above y = -3.6 the block bounces down one 1.45 step. At or below it, that step is its
        // last.
        if (transform.position.y > -3.6f)
        {
            // A random delay of up to 0.1 s staggers blocks that move on the same call.
            transform.DOMoveY(transform.position.y-1.45f, 0.5f).SetEase(Ease.OutBounce).SetDelay(Random.value*0.1f);
        }
        else
        {
            transform.DOMoveY(transform.position.y - 1.45f, 0.3f).SetEase(Ease.InSine).SetDelay(Random.value * 0.2f).OnComplete(DestroyBlockAndDamage);
        }
    }
    public void DestroyBlockAndDamage()
    {
        MainBattleCtr.blockList.Remove(this.gameObject);
        MainBattleCtr.TakeDamage(blockDamage);
        GameObject fx = Instantiate(Resources.Load<GameObject>("Prefabs/vfx_blockDisappearDamagePlayer"), transform.position, Quaternion.identity);
        FindChild.GetChild(fx.transform, "healthT").GetComponent<TextMeshProUGUI>().text = "-"+blockDamage.ToString();
        FindChild.GetChild(fx.transform, "healthT").transform.DOLocalMoveY(0.8f, 1);
        FindChild.GetChild(fx.transform, "healthT").DOScale(0, 1).SetEase(Ease.OutElastic).From();
        Destroy(fx, 1);
        Destroy(gameObject);

    }
    public void DestroyBlock()
    {
        GameObject fx = Instantiate(Resources.Load<GameObject>("Prefabs/vfx_blockDisappear"), transform.position, Quaternion.identity);
        fx.transform.Rotate(new Vector3(0, 0, Random.value * 360));

        Destroy(fx, 0.5f);

        // The block itself and its blockList entry are left in place here.
        MainBattleCtr.ifGetChest = true;

    }
   
}
