/*
 * Drives a ball that, on first striking a block, deals damage at the contact point and then turns
 * into a ground fire explosion that carries its damage, removing itself. Update shares the
 * start-point, out-of-field and speed-cap logic of the other balls, and it also rotates the whole
 * ball to face its travel. Every collision, block or not, spawns the normal hit effect.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BallCtr_fireball : MonoBehaviour
{
	private float _rotation;

	private bool ifBlowed;

	private void Awake()
	{
	}

	private void Start()
	{
	}

	public void init(int _damage, float _maxSpeed, float _startSpeed)
	{
	}

	private void Update()
	{
		if (MainBattleCtr.ifCanSetStartPoint && base.transform.position.y < -8f)
		{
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
		// Subtracting 90 puts the ball's local up axis, not its right axis, along the velocity;
		// moving (0, 5) gives 0.
		base.transform.localEulerAngles = new Vector3(0f, 0f, _rotation - 90f);
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		base.GetComponent<Rigidbody2D>().velocity *= 1.1f;
		if ((bool)collision.gameObject.GetComponent<BlockCtr>())
		{
			BlockCtr component = collision.gameObject.GetComponent<BlockCtr>();
			Vector2 point = collision.GetContact(0).point;
			component.TakeDamage(base.GetComponent<BallCtr>().damage, point);
			createVfxHit_firball(collision.GetContact(0).point);
		}
		// Still runs after the explosion on a block hit, because Destroy only completes at the end
		// of the frame.
		createVfxHit(collision.GetContact(0).point);
	}

	private void createVfxHit(Vector2 _position)
	{
		GameObject gameObject = Object.Instantiate((GameObject)Resources.Load("Prefabs/vfx_hit_normal"), _position, Quaternion.identity);
		float num = _position.x - base.transform.position.x;
		float num2 = _position.y - base.transform.position.y;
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

	private void createVfxHit_firball(Vector2 _position)
	{
		print("fire");
		// ifBlowed stops a second block contact from spawning another explosion before the
		// deferred Destroy lands.
		if (ifBlowed)
		{
			return;
		}
		ifBlowed = true;
		GameObject gameObject = Object.Instantiate((GameObject)Resources.Load("Prefabs/vfx_fireball_explode"), _position, Quaternion.identity);
		// From() tweens the scale from 0 up to the prefab's own scale over 0.3 seconds.
		gameObject.transform.DOScale(0f, 0.3f).From();
		// The fire keeps the ball's damage and is tracked in MainBattleCtr.fireList once the ball
		// is gone.
		gameObject.GetComponent<FireInGround>().fireDamage = GetComponent<BallCtr>().damage;
		MainBattleCtr.fireList.Add(gameObject);
		MainBattleCtr.ballList.Remove(base.gameObject);
		Object.Destroy(base.gameObject);
	}
}
