using System.Collections;
using UnityEngine;

public static class TextureCombiner {
    /// <summary>
    /// The overlay is drawn centered on a copy of the background; both textures must be readable
    /// for GetPixel and GetPixels.
    /// </summary>
    public static Texture2D CombineTextures(Texture2D background, Texture2D overlay) {
        var format = TextureFormat.ARGB32;
        //create the new Texture2D that is combined
        //use the passed in texture as the background
        //by drawing our overlay.
        Texture2D newTex = new Texture2D(background.width, background.height, format, false);

        // Centering offset, e.g. a 256-wide background and a 128-wide overlay give 64.
        int pivotX = (newTex.width - overlay.width) / 2;
        int pivotY = (newTex.height - overlay.height) / 2;
        Vector2 offset = new Vector2(pivotX, pivotY);
        //Copy over the background since we don't modify it.
        newTex.SetPixels(background.GetPixels());

        //Loop through each pixel on the overlay
        for (int i = 0; i < overlay.height; i++)
            for (int j = 0; j < overlay.width; j++) {
                //Check if the overlay's alpha is zero, if so
                //check the next pixel over since there is no
                //need to draw a pixel that won't be seen.
                if (overlay.GetPixel(j, i).a == 0)
                    continue;
                //Get the overlay's alpha FIRST.

                Color pxColor = overlay.GetPixel(j, i) * overlay.GetPixel(j, i).a;
                // The overlay color is premultiplied by its alpha, so the result is overlay plus
                // background scaled by (1 - alpha).
                pxColor.a = overlay.GetPixel(j, i).a;

                Color bgColor = newTex.GetPixel((int)(j + offset.x), (int)(i + offset.y)) * (1 - pxColor.a);

                newTex.SetPixel((int) (j + offset.x), (int) (i + offset.y), bgColor + pxColor);
            }

        //Actually apply the changes.
        newTex.Apply();

        return newTex;
    }

    /// <summary>
    /// Same blend spread over frames; the callback gets the texture only after Apply, and a null
    /// callback is skipped.
    /// </summary>
    public static IEnumerator CombineTexturesEnumerator(Texture2D background, Texture2D overlay,System.Action<Texture2D> callback) {
        var format = TextureFormat.ARGB32;
        //create the new Texture2D that is combined
        //use the passed in texture as the background
        //by drawing our overlay.
        Texture2D newTex = new Texture2D(background.width, background.height, format, false);

        int pivotX = (newTex.width - overlay.width) / 2;
        int pivotY = (newTex.height - overlay.height) / 2;
        Vector2 offset = new Vector2(pivotX, pivotY);
        //Copy over the background since we don't modify it.
        newTex.SetPixels(background.GetPixels());

        // About 24 pauses in all, e.g. a 240-row overlay pauses every 10 rows; overlays under 24
        // rows pause every row.
        int yWait = Mathf.Max(1, overlay.height/24);
        //Loop through each pixel on the overlay
        for (int i = 0; i < overlay.height; i++) {
            for (int j = 0; j < overlay.width; j++) {
                //Check if the overlay's alpha is zero, if so
                //check the next pixel over since there is no
                //need to draw a pixel that won't be seen.
                if (overlay.GetPixel(j, i).a == 0)
                    continue;
                //Get the overlay's alpha FIRST.

                Color pxColor = overlay.GetPixel(j, i) * overlay.GetPixel(j, i).a;
                pxColor.a = overlay.GetPixel(j, i).a;

                Color bgColor = newTex.GetPixel((int)(j + offset.x), (int)(i + offset.y)) * (1 - pxColor.a);

                newTex.SetPixel((int)(j + offset.x), (int)(i + offset.y), bgColor + pxColor);
            }
            // Row 0 also passes this test, so the first pause comes right after the first row.
            if (i % yWait == 0) {
                yield return new WaitForEndOfFrame();
            }
        }
        //Actually apply the changes.
        newTex.Apply();
        callback?.Invoke(newTex);
    }
}
