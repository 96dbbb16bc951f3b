/*
 * Drives a ball that marks blocks rather than damaging them. A block hit calls BlockCtr.BeTarget,
 * and every bounce speeds the ball up by 10 percent and leaves a directional hit effect lasting
 * 2.5 seconds. Update shares the start-point, out-of-field and speed-cap logic of the other balls.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallCtr_target : MonoBehaviour
{
	private int toxinStep = 2;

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
			// Extrapolates to the y = -8 line along the velocity: from (-2, -8.5) moving (-3, -6),
			// x = -2 + 0.5 * 0.5 = -1.75, then it is clamped to [-4, 4].
			MainBattleCtr.startPoint.x = base.transform.position.x + base.GetComponent<Rigidbody2D>().velocity.x / base.GetComponent<Rigidbody2D>().velocity.y * (-8f - base.transform.position.y);
			MainBattleCtr.startPoint.x = Mathf.Clamp(MainBattleCtr.startPoint.x, -4f, 4f);
			MainBattleCtr._self.playerMarker.transform.position = MainBattleCtr.startPoint;
			MainBattleCtr._self.playerMarker.GetComponent<Renderer>().enabled = true;
			MainBattleCtr.ifCanSetStartPoint = false;
		}
		// Outside x in [-9, 9] or below y = -10, the ball is dropped from ballList and destroyed.
		if (base.transform.position.y < -10f || base.transform.position.x < -9f || base.transform.position.x > 9f)
		{
			MainBattleCtr.ballList.Remove(base.gameObject);
			Object.Destroy(base.gameObject);
		}
		if (base.GetComponent<Rigidbody2D>().velocity.magnitude >= base.GetComponent<BallCtr>().maxSpeed)
		{
			base.GetComponent<Rigidbody2D>().velocity = base.GetComponent<Rigidbody2D>().velocity.normalized * base.GetComponent<BallCtr>().maxSpeed;
		}
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		base.GetComponent<Rigidbody2D>().velocity *= 1.1f;
		if ((bool)collision.gameObject.GetComponent<BlockCtr>())
		{
			BlockCtr component = collision.gameObject.GetComponent<BlockCtr>();
			_ = collision.GetContact(0).point;
			component.BeTarget();
		}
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
		// Lasts 2.5 seconds, five times as long as the normal ball's 0.5.
		Object.Destroy(gameObject, 2.5f);
	}
}
