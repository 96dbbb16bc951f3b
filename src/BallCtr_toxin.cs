/*
 * Drives a ball that poisons blocks. A block hit passes BallCtr.damage, the contact point and
 * toxinStep (2) to BlockCtr.BlockGetToxin, and every bounce grows speed by 10 percent and leaves a
 * 2.5 second toxin effect. Update shares the start-point, out-of-field and speed-cap logic of the
 * other balls.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallCtr_toxin : MonoBehaviour
{
	/// <summary>
	/// Passed unchanged on every hit; no code here alters it.
	/// </summary>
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
			// From (3, -8.1) moving (4, -2), x = 3 + (-2) * 0.1 = 2.8 at y = -8.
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
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		base.GetComponent<Rigidbody2D>().velocity *= 1.1f;
		if ((bool)collision.gameObject.GetComponent<BlockCtr>())
		{
			BlockCtr component = collision.gameObject.GetComponent<BlockCtr>();
			Vector2 point = collision.GetContact(0).point;
			component.BlockGetToxin(base.GetComponent<BallCtr>().damage, point, toxinStep);
		}
		createVfxHit(collision.GetContact(0).point);
	}

	private void createVfxHit(Vector2 _position)
	{
		GameObject gameObject = Object.Instantiate((GameObject)Resources.Load("Prefabs/vfx_toxin_blow"), _position, Quaternion.identity);
		// Unlike the other balls' hit effects, this one is not rotated toward the contact.
		Object.Destroy(gameObject, 2.5f);
	}
}
