/*
 * Drives a ball that damages blocks through a child trigger rather than on contact, spending its
 * own damage as it passes through them. Update reports the first crossing of y = -8 to
 * MainBattleCtr, removes the ball once it leaves the field, caps speed at BallCtr.maxSpeed and
 * turns bladeMask toward the direction of travel.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallCtr_damageball : MonoBehaviour
{
	private GameObject bladeMask;

	private float _rotation;

	private void Awake()
	{
	}

	private void Start()
	{
		bladeMask = FindChild.GetChild(base.transform, "bladeMask").gameObject;
	}

	public void init(int _damage, float _maxSpeed, float _startSpeed)
	{
	}

	private void Update()
	{
		if (MainBattleCtr.ifCanSetStartPoint && base.transform.position.y < -8f)
		{
			// Extrapolates along the velocity to y = -8: at (1, -8.2) moving (2, -4), x = 1 + (2 /
			// -4) * 0.2 = 0.9.
			MainBattleCtr.startPoint.x = base.transform.position.x + base.GetComponent<Rigidbody2D>().velocity.x / base.GetComponent<Rigidbody2D>().velocity.y * (-8f - base.transform.position.y);
			MainBattleCtr.startPoint.x = Mathf.Clamp(MainBattleCtr.startPoint.x, -4f, 4f);
			MainBattleCtr._self.playerMarker.transform.position = MainBattleCtr.startPoint;
			MainBattleCtr._self.playerMarker.GetComponent<Renderer>().enabled = true;
			MainBattleCtr.ifCanSetStartPoint = false;
		}
		if (base.transform.position.y < -10f || base.transform.position.x < -9f || base.transform.position.x > 9f)
		{
			MainBattleCtr.ballList.Remove(base.gameObject);
			Object.Destroy(base.gameObject);
		}
		if (base.GetComponent<Rigidbody2D>().velocity.magnitude >= base.GetComponent<BallCtr>().maxSpeed)
		{
			base.GetComponent<Rigidbody2D>().velocity = base.GetComponent<Rigidbody2D>().velocity.normalized * base.GetComponent<BallCtr>().maxSpeed;
		}
		_rotation = Mathf.Atan2(base.GetComponent<Rigidbody2D>().velocity.y, base.GetComponent<Rigidbody2D>().velocity.x) / Mathf.PI * 180f;
		bladeMask.transform.localEulerAngles = new Vector3(0f, 0f, _rotation);
	}

	public void hitBlock(Collider2D collision)
	{
		BlockCtr component = collision.GetComponent<BlockCtr>();
		int health = component.health;
		// Health is read before the hit so the ball pays exactly what the block had left: damage
		// 1500 against 1000 health leaves 500 for the next block.
		component.TakeHighDamage(base.GetComponent<BallCtr>().damage, collision.ClosestPoint(base.transform.position));
		if (health >= 0)
		{
			GetComponent<BallCtr>().damage -= health;
		}
		if (GetComponent<BallCtr>().damage <= 0)
		{
			GetComponent<BallCtr>().damage = 0;
			MainBattleCtr.ballList.Remove(base.gameObject);
			// Deactivating takes the ball out of play at once, since Destroy only completes at the
			// end of the frame.
			base.gameObject.SetActive(value: false);
			Object.Destroy(base.gameObject);
		}
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		base.GetComponent<Rigidbody2D>().velocity *= 1.1f;
		createVfxHit(collision.GetContact(0).point);
	}

	private void createVfxHit(Vector2 _position)
	{
		GameObject gameObject = Object.Instantiate((GameObject)Resources.Load("Prefabs/vfx_hit_normal"), _position, Quaternion.identity);
		float num = _position.x - base.transform.position.x;
		float num2 = _position.y - base.transform.position.y;
		// The effect faces the axis along which the contact lies furthest from the ball: right
		// gives 90, left -90, above 180, and below stays unrotated. An offset of (0.3, 0.1) gives
		// 90.
		if (Mathf.Abs(num) > Mathf.Abs(num2))
		{
			if (num > 0f)
			{
				gameObject.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
			}
			else
			{
				gameObject.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
			}
		}
		else if (num2 > 0f)
		{
			gameObject.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
		}
		Object.Destroy(gameObject, 0.5f);
	}
}
