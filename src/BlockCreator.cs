/*
 * Spawns rows of blocks at the top of the board and registers each one in MainBattleCtr.blockList.
 * createBlockGroup picks how many blocks a wave gets from gameLevel, createRandomArray places them
 * in six columns and assigns types, and createABlock instantiates each one. Wave 19 gets a single
 * boss instead. Start builds the first row, then moveBlockDown steps every listed block down.
 */
using UnityEngine;

public class BlockCreator : MonoBehaviour
{
	public static BlockCreator _self;

	/// <summary>
	/// Indexed by slot value minus 1: 1 is normal, 2 chest, 3 boss, 4 healer, 5 shooter.
	/// </summary>
	public static string[] typeName = new string[5] { "normal", "chest", "boss", "healer", "shooter" };

	public static int normalHealth = 1000;

	public static int lineColor = 1;

	public static int oderLayerId = 0;

	private void Awake()
	{
		_self = this;
	}

	private void Start()
	{
		createBlockGroup();
		moveBlockDown();
	}

	private void Update()
	{
	}

	public void init()
	{
	}

	public void createBlockGroup()
	{
		lineColor = Mathf.FloorToInt(Random.value * 4f + 1f);
		if (MainBattleCtr._self.nowWave < 19)
		{
			int num = Mathf.FloorToInt(Random.value * 5f) + 1;
			if (MainBattleCtr._self.gameLevel <= 5)
			{
				// Integer division: levels under 5 give 2 + 0 = 2, so 1 or 2 blocks; level 5 gives
				// 2 + 3 = 5, so 1 to 5.
				num = Mathf.FloorToInt(Random.value * (float)(2 + MainBattleCtr._self.gameLevel / 5 * 3)) + 1;
			}
			else if (MainBattleCtr._self.gameLevel <= 15)
			{
				num = Mathf.FloorToInt(Random.value * 5f) + 1;
			}
			int[] array = createRandomArray(num);
			for (int i = 0; i < 6; i++)
			{
				if (array[i] != 0)
				{
					createABlock(i, 0, typeName[array[i] - 1], normalHealth, 1);
				}
			}
		}
		else if (MainBattleCtr._self.nowWave == 19)
		{
			CreateBoss();
		}
	}

	private GameObject createABlock(int _x, int _y, string _type, int _health, int _blockDamage)
	{
		// Columns 0 to 5 sit 1.45 apart, from x = -3.65 to 3.6.
		Vector3 position = new Vector3(-3.65f + (float)_x * 1.45f, 7.5f, 0f);
		GameObject gameObject = Object.Instantiate((GameObject)Resources.Load("Prefabs/block_" + _type), position, Quaternion.identity);
		gameObject.transform.SetAsFirstSibling();
		gameObject.transform.GetComponent<Canvas>().worldCamera = MainBattleCtr._self.mainCamera;
		gameObject.transform.GetComponent<Canvas>().sortingOrder = oderLayerId;
		// Each new block gets a sorting order one lower than the last, so later blocks draw behind
		// earlier ones.
		oderLayerId--;
		gameObject.GetComponent<BlockCtr>().blockType = _type;
		gameObject.GetComponent<BlockCtr>().maxHealth = _health;
		gameObject.GetComponent<BlockCtr>().health = _health;
		gameObject.GetComponent<BlockCtr>().blockDamage = _blockDamage;
		if (_type != "boss" && _type != "chest" && Random.value < MainBattleCtr.shieldChance)
		{
			gameObject.GetComponent<BlockCtr>().ifShield = true;
		}
		MainBattleCtr.blockList.Add(gameObject);
		return gameObject;
	}

	public void moveBlockDown()
	{
		for (int i = 0; i < MainBattleCtr.blockList.Count; i++)
		{
			MainBattleCtr.blockList[i].GetComponent<BlockCtr>().moveDown();
		}
	}

	private int[] createRandomArray(int _count)
	{
		int[] array = new int[6];
		// Re-rolls until _count distinct columns hold 1. The healer and shooter passes may then
		// upgrade them, and since the shooter pass runs second, it wins.
		int num = Mathf.FloorToInt(Random.value * 6f);
		while (_count > 0)
		{
			if (array[num] == 0)
			{
				array[num] = 1;
				_count--;
			}
			num = Mathf.FloorToInt(Random.value * 6f);
		}
		for (num = 0; num < 6; num++)
		{
			if (array[num] != 0 && Random.value < MainBattleCtr.healerChance)
			{
				array[num] = 4;
			}
		}
		for (num = 0; num < 6; num++)
		{
			if (array[num] != 0 && Random.value < MainBattleCtr.shooterChance)
			{
				array[num] = 5;
			}
		}
		if (MainBattleCtr._self.nowWave == 9)
		{
			int num2 = Mathf.FloorToInt(Random.value * 6f);
			while (array[num2] == 0)
			{
				num2 = Mathf.FloorToInt(Random.value * 6f);
			}
			// On wave 9, one occupied column becomes a chest, overriding any healer or shooter
			// roll.
			array[num2] = 2;
		}
		return array;
	}

	public void CreateBoss()
	{
		print("生成boss");
		// A column value of 0.5 to 4.5 puts the boss half a cell right of a grid column and 0.725
		// above the normal spawn height; 0.5 gives x = -2.925.
		float num = Mathf.FloorToInt(Random.value * 5f) + 0.5f;
		Vector3 position = new Vector3(-3.65f + num * 1.45f, 8.225f, 0f);
		GameObject gameObject = Object.Instantiate((GameObject)Resources.Load("Prefabs/block_boss"), position, Quaternion.identity);
		gameObject.GetComponent<BlockCtr>().blockType = "boss";
		gameObject.GetComponent<BlockCtr>().maxHealth = Mathf.FloorToInt((float)normalHealth * gameObject.GetComponent<BlockCtr_boss>().xMaxHealth);
		gameObject.GetComponent<BlockCtr>().health = gameObject.GetComponent<BlockCtr>().maxHealth;
		gameObject.GetComponent<BlockCtr>().blockDamage = 999;
		MainBattleCtr.blockList.Add(gameObject);
	}
}
