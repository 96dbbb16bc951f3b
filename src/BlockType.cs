/*
 * Holds a type string and a component reference; Awake does nothing.
 */
using UnityEngine;

public class BlockType : MonoBehaviour
{

    public string blockTypeString;
    public Component blockTypeComponent;

    void Awake()
    {

    }
}
