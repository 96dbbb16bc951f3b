/*
 * Moves a target UI element down by the top notch inset once. The run flag lets whichever of
 * Awake, OnEnable or Start runs first record the target's original local y and set it to that y
 * minus Notch.Top().
 */
using UnityEngine;
using static Helper.Common.Notch;

public class UINotchMove : MonoBehaviour
{
    public GameObject target;
    bool run = false;
    float cache;
    private void Awake()
    {
        if (!run)
        {
            this.init();
        }
        run = true;
    }
    private void OnEnable()
    {
        if (!run)
        {
            this.init();
        }
        run = true;

    }
    private void Start()
    {
        if (!run)
        {
            this.init();
        }
        run = true;
    }

    void init()
    {
        var rect = target.GetComponent<RectTransform>();
        cache = rect.localPosition.y;
        rectThis();
    }
    void rectThis()
    {
        var rect = target.GetComponent<RectTransform>();
        var pos = rect.localPosition;
        var last = pos;
        print($"刘海：{pos} {last} {Helper.Common.Notch.Top()}");
        // Works from the cached original y, so repeated calls do not build up: a cache of 500 with
        // Top 44 always gives 456.
        last.y = cache - Helper.Common.Notch.Top();
        pos = last;
        rect.localPosition = pos;
    }
    void Update()
    {

    }
}
