using System;
using UnityEngine;
using Xunit;

// TextureCombiner's jobs: an overlay composed at the centre of a background, at once or spread over frames.
[Xunit.Collection("Engine")]
public class EngineJobsTests : IDisposable
{
    public EngineJobsTests() { EngineHost.Reset(); }
    public void Dispose() { EngineHost.Reset(); }

    static Texture2D Filled(int width, int height, Color color)
    {
        var texture = new Texture2D(width, height);
        for (int x = 0; x < width; x++)
            for (int y = 0; y < height; y++)
                texture.SetPixel(x, y, color);
        return texture;
    }

    [Fact]
    public void CombineTextures_BlendsOverlayOntoCentreAndSkipsTransparentPixels()
    {
        var background = Filled(4, 4, Color.red);
        var overlay = Filled(2, 2, new Color(0, 0, 0, 0));
        overlay.SetPixel(0, 0, Color.blue);
        overlay.SetPixel(1, 1, new Color(0, 0, 1, 0.5f));

        // A 2x2 overlay on a 4x4 background covers pixels 1 to 2. Fully transparent pixels leave
        // red, opaque blue replaces red at (1,1), and half-alpha blue over red gives (0.5,0,0.5,1)
        // at (2,2).
        var result = TextureCombiner.CombineTextures(background, overlay);

        Assert.Equal(Color.blue, result.GetPixel(1, 1));
        Assert.Equal(Color.red, result.GetPixel(2, 1));
        Assert.Equal(new Color(0.5f, 0, 0.5f, 1f), result.GetPixel(2, 2));
        Assert.Equal(Color.red, result.GetPixel(0, 0));
        // The background passed in keeps its own pixels.
        Assert.Equal(Color.red, background.GetPixel(1, 1));
    }

    [Fact]
    public void CombineTexturesEnumerator_SpreadsRowsOverFramesThenCallsBack()
    {
        // With 48 rows the work does not finish in one frame; the StaticProgressBar serves as the
        // coroutine's host.
        var overlay = Filled(2, 48, Color.blue);
        Texture2D result = null;
        var host = new GameObject("host").AddComponent<StaticProgressBar>();

        host.StartCoroutine(TextureCombiner.CombineTexturesEnumerator(Filled(4, 48, Color.red), overlay, t => result = t));
        EngineHost.RunFrames(1);
        Assert.Null(result);

        Assert.True(EngineHost.RunUntil(() => result != null, 100));
        Assert.Equal(Color.blue, result.GetPixel(1, 47));
        Assert.Equal(Color.red, result.GetPixel(0, 47));
    }
}
