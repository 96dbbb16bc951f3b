/*
 * Static helpers that print every element of an int or float array, one call per element, in index
 * order.
 */
using UnityEngine;

public class PrintArrayList : MonoBehaviour
{
    public static void GetArray(int[] _array)
    {
        for (int i = 0; i < _array.Length; i++)
        {
            print(_array[i]);
        }
    }

    public static void GetArray(float[] _array)
    {
        for (int i = 0; i < _array.Length; i++)
        {
            print(_array[i]);
        }
    }

}
