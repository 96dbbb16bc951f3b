/*
 * Drives a ball that deals electronic damage to a block it hits and then chains to two more blocks
 * from MainBattleCtr.blockList, drawing a line effect to each. Update shares the start-point,
 * out-of-field and speed-cap logic of the other balls. Each collision resets tarBlockList and
 * damageTime, which the recursive Damage3nearBlock then uses up.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallCtr_electronicball : MonoBehaviour
{
	private List<GameObject> tarBlockList = new List<GameObject>();

	private GameObject tarBlock;

	private int damageTime;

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
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		base.GetComponent<Rigidbody2D>().velocity *= 1.1f;
		if ((bool)collision.gameObject.GetComponent<BlockCtr>())
		{
			BlockCtr component = collision.gameObject.GetComponent<BlockCtr>();
			_ = collision.GetContact(0).point;
			component.TakeElectronicDamage(base.GetComponent<BallCtr>().damage);
			// A block the hit took down has left blockList, so the hit effect is skipped for it.
			if (MainBattleCtr.blockList.Contains(collision.gameObject))
			{
				createVfxHit(collision.gameObject.transform.position, collision.gameObject.GetComponent<BlockCtr>().blockType);
			}
			// Each Damage3nearBlock call decrements first, so 2 allows two jumps (at 1 and 0), and
			// the third call stops at -1.
			damageTime = 2;
			tarBlockList.Clear();
			Damage3nearBlock(collision.gameObject);
		}
	}

	private void createVfxHit(Vector3 _position, string _blockType)
	{
		GameObject gameObject = Object.Instantiate((GameObject)Resources.Load("Prefabs/vfx_hit_electronic"), _position, Quaternion.identity);
		gameObject.transform.position = _position;
		// Each effect gets a random spin; boss blocks get an enlarged 2.6 scale.
		gameObject.transform.Rotate(Vector3.forward, Random.value * 360f);
		if (_blockType == "boss")
		{
			gameObject.transform.localScale = new Vector3(2.6f, 2.6f, 0f);
		}
		Object.Destroy(gameObject, 1f);
	}

	private void Damage3nearBlock(GameObject _startBlock)
	{
		tarBlockList.Add(_startBlock);
		// The target is picked at random from blockList, whatever its distance. It is re-rolled
		// only while unvisited blocks remain, so a small field can repeat a block.
		int num = Mathf.FloorToInt(Random.value * (float)MainBattleCtr.blockList.Count);
		if (MainBattleCtr.blockList.Count > tarBlockList.Count)
		{
			while (tarBlockList.Contains(MainBattleCtr.blockList[num]))
			{
				num = Mathf.FloorToInt(Random.value * (float)MainBattleCtr.blockList.Count);
			}
		}
		tarBlock = MainBattleCtr.blockList[num];
		damageTime--;
		if (damageTime >= 0 && tarBlock != null)
		{
			// Midpoint of the two blocks, (start + target) / 2, where the line effect is centred.
			Vector3 position = -(_startBlock.transform.position - tarBlock.transform.position) / 2f + _startBlock.transform.position;
			GameObject gameObject = Object.Instantiate((GameObject)Resources.Load("Prefabs/vfx_electronic_line"), position, Quaternion.identity);
			Vector3 vector = _startBlock.transform.position - tarBlock.transform.position;
			// Subtracting 90 turns the effect's local up axis along the line between the blocks.
			float angle = Mathf.Atan2(vector.y, vector.x) / Mathf.PI * 180f - 90f;
			gameObject.transform.Rotate(Vector3.forward, angle);
			// Length is scaled by distance over the 1.45 column spacing. Adjacent columns 1.45
			// apart give 1 / 3, matching the 0.33 width.
			float y = vector.magnitude / 1.45f / 3f;
			gameObject.transform.localScale = new Vector3(0.33f, y, 1f);
			Object.Destroy(gameObject, 0.3f);
			// Each chained target takes the ball's full damage, the same as the first block.
			tarBlock.GetComponent<BlockCtr>().TakeElectronicDamage(base.GetComponent<BallCtr>().damage);
			createVfxHit(tarBlock.transform.position, tarBlock.GetComponent<BlockCtr>().blockType);
			Damage3nearBlock(tarBlock);
		}
	}
}
