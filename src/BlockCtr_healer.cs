using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A normal block that heals the wounded blocks next to it at each wave end, each block once a wave.
/// </summary>
public class BlockCtr_healer : BlockCtr_normal
{
    public static List<GameObject> healedList = new List<GameObject>();

    void Awake()
    {
        MainBattleCtr._self.waveEnd.AddListener(HealNeighbours);
    }

    void HealNeighbours()
    {
        bool healed = false;
        foreach (GameObject block in MainBattleCtr.blockList.ToArray())
        {
            // Next blocks, diagonals and a boss beside it are within 2.4 of the centre; only wounded
            // ones are healed, so a block made this wave end, at full health, is left alone.
            BlockCtr neighbour = block.GetComponent<BlockCtr>();
            if (block == gameObject || healedList.Contains(block) || neighbour.health >= neighbour.maxHealth || (block.transform.position - transform.position).magnitude >= 2.4f)
            {
                continue;
            }
            neighbour.GetHealed();
            healedList.Add(block);
            healed = true;
        }
        if (healed)
        {
            GameAudioCtr._self.MonsterHeal();
        }
    }
}
