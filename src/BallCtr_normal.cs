/*
 * Drives the plain ball: each bounce grows its speed by 10 percent, a block hit deals
 * BallCtr.damage at the contact point, and every bounce leaves a short directional hit effect.
 * Update moves the player marker to where the first ball falls below y = -8. It also removes and
 * destroys the ball outside x in [-9, 9] or below y = -10, and clamps speed to BallCtr.maxSpeed.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallCtr_normal : MonoBehaviour
{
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
			// Cleared so that balls crossing later leave the marker where it is.
			MainBattleCtr.ifCanSetStartPoint = false;
		}
		if (base.transform.position.y < -10f || base.transform.position.x < -9f || base.transform.position.x > 9f)
		{
			MainBattleCtr.ballList.Remove(base.gameObject);
			Object.Destroy(base.gameObject);
		}
		if (base.GetComponent<Rigidbody2D>().velocity.magnitude >= base.GetComponent<BallCtr>().maxSpeed)
		{
			// Keeps the direction and rescales to maxSpeed, so the 1.1 per-bounce boost only
			// matters below the cap.
			base.GetComponent<Rigidbody2D>().velocity = base.GetComponent<Rigidbody2D>().velocity.normalized * base.GetComponent<BallCtr>().maxSpeed;
		}
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		base.GetComponent<Rigidbody2D>().velocity *= 1.1f;
		if ((bool)collision.gameObject.GetComponent<BlockCtr>())
		{
			BlockCtr component = collision.gameObject.GetComponent<BlockCtr>();
			Vector2 point = collision.GetContact(0).point;
			component.TakeDamage(base.GetComponent<BallCtr>().damage, point);
		}
		createVfxHit(collision.GetContact(0).point);
	}

	private void createVfxHit(Vector2 _position)
	{
		GameObject gameObject = Object.Instantiate((GameObject)Resources.Load("Prefabs/vfx_hit_normal"), _position, Quaternion.identity);
		float num = _position.x - base.transform.position.x;
		float num2 = _position.y - base.transform.position.y;
		// Orientation follows the larger of the contact's x and y offsets from the ball: right
		// gives 90, left -90, above 180, and below none.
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
