/*
 * Pins itself to its parent's origin and passes each solid block collider that leaves its trigger
 * to the parent's hitBlock.
 */
using UnityEngine;

public class BallCtr_damageball2 : MonoBehaviour
{
	private void Update()
	{
		GetComponent<Rigidbody2D>().transform.localPosition = Vector3.zero;
	}

	private void OnTriggerExit2D(Collider2D collision)
	{
		if ((bool)collision.GetComponent<BlockCtr>() && !collision.isTrigger)
		{
			GetComponentInParent<BallCtr_damageball>().hitBlock(collision);
		}
	}
}
