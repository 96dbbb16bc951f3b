using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A normal block that heals the blocks next to it at each wave end, each block once a wave.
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
            // Next blocks, diagonals and a boss beside it are within 2.4 of the centre.
            if (block == gameObject || healedList.Contains(block) || (block.transform.position - transform.position).magnitude >= 2.4f)
            {
                continue;
            }
            block.GetComponent<BlockCtr>().GetHealed();
            healedList.Add(block);
            healed = true;
        }
        if (healed)
        {
            GameAudioCtr._self.MonsterHeal();
        }
    }
}
