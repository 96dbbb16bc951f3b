/*
 * Draws an aim line and a marker ball from the launch point toward the mouse, and stores the
 * normalized shot direction for other code to read. StartAim starts a coroutine that runs each
 * frame while aiming: it converts the mouse position to world space and calls SetAimLine with
 * MainBattleCtr.startPoint. StopAim stops that coroutine and hides both renderers. SetAimLine
 * raycasts toward the mouse, puts the marker at the hit, and stretches and turns the line between
 * start and hit. It also scrolls the line's texture by _dy, which Update lowers every frame. Every
 * static member goes through _self, so an instance must have run Awake first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AimLine : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; each static method dereferences it.
    /// </summary>
    public static AimLine _self;
    public GameObject aimBall;
    public GameObject aimLine;
    /// <summary>
    /// Texture scroll offset for the line. Update lowers it by 0.05 each frame and OnPlayerAim
    /// resets it to 0, so the pattern moves along the line.
    /// </summary>
    public float _dy;

    /// <summary>
    /// Unit vector of the current aim, or zero when the ray misses or hits below the launch height.
    /// </summary>
    public static Vector2 shootDirection;
    public static bool ifWaitToShoot = true;

    public GameObject playerCannonTop;
    public GameObject playerCannonGun;
    public GameObject playerCannonStone;
    public GameObject playerCannonBase;
    public GameObject playerCannonAll;
    public GameObject playerShadowPic;
    
    void Awake()
    {
        _self = this;
        SetLineVisible(false);
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        _dy -= 0.05f;
        
    }
    bool isAiming;
    public static void StartAim()
    {

        _self.isAiming = true;
        // Started by name so that StopAim can stop it with the same string.
        _self.StartCoroutine("OnPlayerAim");
    }
    public static void StopAim()
    {

        _self.StopCoroutine("OnPlayerAim");
        _self.isAiming = false;
        SetLineVisible(false);
    }

    IEnumerator OnPlayerAim()
    {
        _self._dy = 0;
        while (_self.isAiming)
        {
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            SetAimLine(MainBattleCtr.startPoint, mousePos);
            yield return 0;
        }
    }

    public static void SetAimLine(Vector2 _startPoint, Vector2 _mousePoint)
    {
        SetLineVisible(true);

        Vector2 disDirection = _mousePoint - _startPoint;
        RaycastHit2D _hit = Physics2D.Raycast(_startPoint, disDirection);

        // The shot is valid only if the ray hits something no lower than
        // MainBattleCtr.startPoint.y (not the parameter). For example, a start y of -8 with a hit
        // at y -8.5 takes the else branch.
        if (_hit && _hit.point.y >= MainBattleCtr.startPoint.y)
        {

            _self.aimBall.transform.position = _hit.point;

            var prefab = _self.aimLine;
            // The line is centred halfway between start and hit, and turned so its local up axis
            // points at the hit; the cannon top gets the same rotation.
            Vector3 position = (_hit.point + _startPoint) / 2;
            Quaternion rotation = Quaternion.identity;
            rotation.SetFromToRotation(Vector3.up, _hit.point - _startPoint);
            _self.playerCannonTop.transform.localRotation = rotation;
            prefab.transform.SetPositionAndRotation(position, rotation);
            // Height is the ray distance, so the line stretches with the hit length; width stays
            // 0.3.
            prefab.transform.localScale = new Vector3(0.3f, _hit.distance, 1);

            // Vertical tiling of height / width keeps the texture unstretched: a 6-unit hit gives
            // 6 / 0.3 = 20 repeats.
            prefab.GetComponent<MeshRenderer>().material.SetTextureScale("_MainTex", new Vector2(1, prefab.transform.localScale.y / prefab.transform.localScale.x));
            prefab.GetComponent<MeshRenderer>().material.SetTextureOffset("_MainTex", new Vector2(0, _self._dy));

            shootDirection = _hit.point - _startPoint; shootDirection.Normalize();
        }
        else
        {
            // A zero direction marks the aim as invalid.
            shootDirection = new Vector2(0, 0);
            SetLineVisible(false);
            print("出界");
        }
    }
    public static void SetLineVisible(bool _visible)
    {
        _self.aimBall.GetComponent<Renderer>().enabled = _visible;
        _self.aimLine.GetComponent<Renderer>().enabled = _visible;
    }
}
