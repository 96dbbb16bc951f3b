using UnityEngine;
using DG.Tweening;

/// <summary>
/// The boss of wave 19: a normal block two rows tall, with xMaxHealth times the normal health.
/// </summary>
public class BlockCtr_boss : BlockCtr_normal
{
    public float xMaxHealth = 10f;

    public new void moveDown()
    {
        // The boss hurts the player by the damage BlockCreator gave it.
        blockDamage = GetComponent<BlockCtr>().blockDamage;
        // Its lower row sits 0.725 below its centre and passes the bottom as a normal block does.
        if (transform.position.y - 0.725f > -3.6f)
            transform.DOMoveY(transform.position.y - 1.45f, 0.5f).SetEase(Ease.OutBounce);
        else
            transform.DOMoveY(transform.position.y - 1.45f, 0.3f).SetEase(Ease.InSine).OnComplete(DestroyBlockAndDamage);
    }
}
