/*
 * Concrete UnityEvent subclasses whose listeners receive one int, two ints, or two strings.
 */
using UnityEngine;

public class GoldChange : UnityEngine.Events.UnityEvent<int>
{
}

public class GemChange : UnityEngine.Events.UnityEvent<int>
{
}

public class LevelChange : UnityEngine.Events.UnityEvent<int, int>
{
}

public class AdLoaded : UnityEngine.Events.UnityEvent<string, string>
{
}
