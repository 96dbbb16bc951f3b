/*
 * A child trigger of the blade ball that passes each contact with a non-trigger BlockCtr collider
 * to the parent's hitBlock.
 */
using UnityEngine;

public class BallCtr_blade2 : MonoBehaviour
{

    private void Update()
    {
       
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<BlockCtr>() && !collision.isTrigger)
        {
            GetComponentInParent<BallCtr_blade>().hitBlock(collision);
            
        }
    }
}
