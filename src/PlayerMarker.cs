using UnityEngine;

/// <summary>
/// Spins the marker.
/// </summary>
public class PlayerMarker : MonoBehaviour
{
    Vector3 rotation = new Vector3(0f, 0f, -1f);
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // This turns it 1 degree per frame; at the 60 fps target that is 60 degrees a second.
        transform.Rotate(rotation);
    }
}
