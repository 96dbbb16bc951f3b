/*
 * Checks reusable components one at a time. Wired builds each one on a hidden UI object, sets its
 * fields and then wakes it. Its effect is then read back from a mesh, a text, a transform or
 * Debug.Lines. Timed behaviour is driven by Host.Wait on top of the seeded boot from GameTest. The
 * gradient test builds a fresh square mesh for every reading, so each assertion sees only the
 * current Offset and GradientType.
 */
using ByteDance.Union;
using GameHost;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZaldaVo.Components;

/// <summary>Jobs 21-25: the components made for reuse or used by other scenes.</summary>
public class ComponentTests : GameTest
{
    /// <summary>An object that wakes only once its fields are set, as a scene object does.</summary>
    static T Wired<T>(System.Action<T> wire) where T : Component
    {
        // The object stays inactive while wire sets the fields. SetActive(true) then wakes it with
        // those fields already in place.
        var go = Build.Hidden(Build.Ui(typeof(T).Name, null));
        var c = go.AddComponent<T>();
        wire(c);
        go.SetActive(true);
        return c;
    }

    [Fact]
    public void GradientColoursTheMeshAlongItsAxis()
    {
        var red = new Color(1, 0, 0);
        var blue = new Color(0, 0, 1);
        var effect = Wired<UIGradient>(g => g.gradient = new Gradient());
        effect.gradient.SetKeys(new[] { new GradientColorKey(red, 0), new GradientColorKey(blue, 1) }, new[] { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) });
        Color[] Colours()
        {
            var vh = new VertexHelper();
            // The four corners of a 100 by 100 square go in the order (0,0), (0,100), (100,100),
            // (100,0). The expected colour arrays below follow this order.
            foreach (var (x, y) in new[] { (0, 0), (0, 100), (100, 100), (100, 0) }) vh.AddVert(new UIVertex { position = new Vector3(x, y) });
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
            effect.ModifyMesh(vh);
            var v = new UIVertex();
            var colours = new Color[4];
            for (int i = 0; i < 4; i++) { vh.PopulateUIVertex(ref v, i); colours[i] = v.color; }
            return colours;
        }
        // The default reads along y. The two y=0 corners take the key at 0 (red) and the two y=100
        // corners take the key at 1 (blue).
        Assert.Equal(new[] { red, blue, blue, red }, Colours());
        effect.Offset = 0.5f;
        // With Offset 0.5 the bottom corners stay red, while the top corners land halfway and get
        // the mix (0.5, 0, 0.5).
        Assert.Equal(new[] { red, new Color(0.5f, 0, 0.5f), new Color(0.5f, 0, 0.5f), red }, Colours());
        effect.Offset = 0;
        effect.GradientType = UIGradient.Type.Horizontal;
        // Offset was put back to 0, so now only x decides: the x=0 corners are red and the x=100
        // corners are blue.
        Assert.Equal(new[] { red, red, blue, blue }, Colours());
    }

    [Fact]
    public void DropdownSampleShowsTheSelectionOrTheError()
    {
        TMP_Dropdown plain = Build.Add<TMP_Dropdown>("Plain", null), withPlaceholder = Build.Add<TMP_Dropdown>("WithPlaceholder", null);
        var text = Build.Tmp("Text", null);
        var sample = Wired<DropdownSample>(s =>
        {
            Build.Set(s, "text", text);
            Build.Set(s, "dropdownWithoutPlaceholder", plain);
            Build.Set(s, "dropdownWithPlaceholder", withPlaceholder);
        });
        // A value of -1 on the placeholder dropdown counts as no selection, so the click writes
        // the error text.
        withPlaceholder.value = -1;
        sample.OnButtonClick();
        Assert.Equal("Error: Please make a selection", text.text);
        plain.value = 1;
        withPlaceholder.value = 2;
        sample.OnButtonClick();
        Assert.Equal("Selected values:\n1 - 2", text.text);
    }

    [Fact]
    public void NotchMoveShiftsItsTargetDownOnce()
    {
        // The safe area is 120 pixels shorter than the 1920 screen set by GameTest. The expected
        // -70 is the starting y of 50 less that 120.
        Screen.safeArea = new Rect(0, 0, 1080, 1800);
        var target = Build.Ui("Header", null);
        target.transform.localPosition = new Vector3(0, 50, 0);
        var move = Wired<UINotchMove>(m => m.target = target);
        Host.Wait(0.1f);
        // Disabling and enabling the object runs its enable step again. The final y of -70, rather
        // than -190, shows the shift is applied only once.
        move.gameObject.SetActive(false);
        move.gameObject.SetActive(true);
        Assert.Equal(-70, target.transform.localPosition.y);
    }

    class Listener : IDislikeInteractionListener { }

    [Fact]
    public void AdDislikeCallsTheJavaAdObject()
    {
        // The Java calls are asserted through the lines they write to Debug.Lines.
        var dislike = new AdDislike(new AndroidJavaObject("com.union.ExpressAd"));
        dislike.ShowDislikeDialog();
        dislike.SetDislikeInteractionCallback(new Listener());
        Assert.Contains("AndroidJavaObject.Call com.union.ExpressAd.showDislikeDialog()", Debug.Lines);
        Assert.Contains("AndroidJavaObject.Call com.union.ExpressAd.setDislikeInteractionCallback(DislikeInteractionCallback)", Debug.Lines);
    }

    [Fact]
    public void MarkerSpinsCameraFitsAndTheIdleScriptsRun()
    {
        var marker = Wired<PlayerMarker>(m => { });
        Screen.height = 2400;
        // Screen.height is set before the camera wakes, so GameCameraSet fits to a 2400-pixel
        // screen and gives an orthographic size of 12.
        var camera = Wired<Camera>(c => c.gameObject.AddComponent<GameCameraSet>());
        // These two have no assertion of their own. The Dispose check for logged exceptions is
        // what covers them.
        Wired<AnimationLightFlash>(a => { });
        Wired<BlockType>(b => { });
        Host.Wait(1);
        // The third argument is a precision of one decimal place.
        Assert.Equal(300, marker.transform.localEulerAngles.z, 1);
        Assert.Equal(12, camera.orthographicSize, 3);
    }
}
