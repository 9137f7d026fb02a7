/*
 * Two `Image` subclasses. `ImageNoRaycast` rejects every raycast, so pointer events pass through
 * it. `ImagePPU` builds its own mesh for the Sliced type only, dividing the sprite's borders by
 * `pixelsPerUnitMul` so that the nine-slice borders can be drawn larger or smaller than normal. A
 * sprite without borders falls back to a single quad, and every other image type adds no vertices.
 */
using UnityEngine;
using UnityEngine.UI;
using Sprites = UnityEngine.Sprites;
using System;
using System.Collections.Generic;

public class ImageNoRaycast : Image
{
	public override bool Raycast(Vector2 sp, Camera eventCamera)
	{
		// Returning false means no UI raycast ever hits this graphic.
		return false;
	}
}



public class ImagePPU: Image
{
    [SerializeField]
    public float m_PixelsPerUnitMul = 0.5f;

    protected override void OnFillVBO(List<UIVertex> vbo)
    {
        // Any type other than Sliced leaves the vertex list unchanged, so such an image draws
        // nothing.
        if (type != Image.Type.Sliced)
        {
            return;
        }

        GenerateSlicedSpritePPU(vbo);

        if (overrideSprite == null)
        {
            return;
        }
    }

    Vector4 GetAdjustedBorders(Vector4 border, Rect rect)
    {
        for (int axis = 0; axis <= 1; axis++)
        {
            // For axis 0 this adds the left and right borders; for axis 1 it adds the bottom and
            // top borders.
            float combinedBorders = border[axis] + border[axis + 2];
            if (rect.size[axis] < combinedBorders && combinedBorders != 0)
            {
                // Borders that don't fit are shrunk in proportion. For example, a width of 100
                // with borders 80 and 40 gives a ratio of 0.833, so the borders become 66.7 and
                // 33.3.
                float borderScaleRatio = (rect.size[axis] / combinedBorders);
                border[axis] *= borderScaleRatio;
                border[axis + 2] *= borderScaleRatio;
            }
        }
        return border;
    }

    Vector4 GetDrawingDimensions(bool shouldPreserveAspect)
    {
        var padding = overrideSprite == null ? Vector4.zero : Sprites.DataUtility.GetPadding(overrideSprite);
        var spriteSize = overrideSprite == null ? Vector2.zero : new Vector2(overrideSprite.rect.width, overrideSprite.rect.height);

        // Apply the Sprite adjustments (border and aspect)
        Rect r = GetPixelAdjustedRect();

        int spriteW = Mathf.RoundToInt(spriteSize.x);
        int spriteH = Mathf.RoundToInt(spriteSize.y);

        // Padding becomes fractions of the sprite size, giving (left, bottom, right, top) as 0–1
        // positions inside the rect.
        var v = new Vector4(
                padding.x / spriteW,
                padding.y / spriteH,
                (spriteW - padding.z) / (float)spriteW,
                (spriteH - padding.w) / (float)spriteH);

        if (shouldPreserveAspect && spriteSize.sqrMagnitude > 0.0f)
        {
            var spriteRatio = spriteSize.x / spriteSize.y;
            var rectRatio = r.width / r.height;

            // Fits the sprite's aspect by shrinking one axis and shifting it by the pivot. For
            // example, a 200×100 sprite in a 100×100 rect gets height 50, and y moves up by 50 ×
            // pivot.y (25 at pivot 0.5).
            if (spriteRatio > rectRatio)
            {
                var oldHeight = r.height;
                r.height = r.width * (1.0f / spriteRatio);
                r.y += (oldHeight - r.height) * rectTransform.pivot.y;
            }
            else
            {
                var oldWidth = r.width;
                r.width = r.height * spriteRatio;
                r.x += (oldWidth - r.width) * rectTransform.pivot.x;
            }
        }


        // Turns the fractions into rect coordinates, returned as (xMin, yMin, xMax, yMax).
        v = new Vector4(
                r.x + r.width * v.x,
                r.y + r.height * v.y,
                r.x + r.width * v.z,
                r.y + r.height * v.w
                );

        return v;
    }

    void GenerateSimpleSprite(List<UIVertex> vbo, bool preserveAspect)
    {
        var vert = UIVertex.simpleVert;
        vert.color = color;

        var v = GetDrawingDimensions(preserveAspect);
        var uv = (overrideSprite != null) ? Sprites.DataUtility.GetOuterUV(overrideSprite) : Vector4.zero;

        // Vertices go bottom-left, top-left, top-right, bottom-right, with the sprite's outer UV
        // corners.
        vert.position = new Vector3(v.x, v.y);
        vert.uv0 = new Vector2(uv.x, uv.y);
        vbo.Add(vert);

        vert.position = new Vector3(v.x, v.w);
        vert.uv0 = new Vector2(uv.x, uv.w);
        vbo.Add(vert);

        vert.position = new Vector3(v.z, v.w);
        vert.uv0 = new Vector2(uv.z, uv.w);
        vbo.Add(vert);

        vert.position = new Vector3(v.z, v.y);
        vert.uv0 = new Vector2(uv.z, uv.y);
        vbo.Add(vert);
    }

    public float pixelsPerUnitMul
    {
        get { return m_PixelsPerUnitMul; }
        // The mesh is marked for rebuild only when the value actually changes.
        set
        {
            if (value != m_PixelsPerUnitMul)
            {
                m_PixelsPerUnitMul = value;
                SetVerticesDirty();
            }
        }
    }

    /// <summary>
    /// These scratch arrays are static, so every instance shares them and each call overwrites
    /// them.
    /// </summary>
    private static readonly Vector2[] s_UVScratch = new Vector2[4];
    private static readonly Vector2[] s_VertScratch = new Vector2[4];

    void GenerateSlicedSpritePPU(List<UIVertex> vbo)
    {
        // Without a border, slicing is pointless, so a single quad is drawn without keeping the
        // aspect.
        if (!hasBorder)
        {
            GenerateSimpleSprite(vbo, false);
            return;
        }

        Vector4 outer, inner, padding, border;

        if (overrideSprite != null)
        {
            outer = Sprites.DataUtility.GetOuterUV(overrideSprite);
            inner = Sprites.DataUtility.GetInnerUV(overrideSprite);
            padding = Sprites.DataUtility.GetPadding(overrideSprite);
            border = overrideSprite.border;
            // The border is first divided by the multiplier and then, below, by the image's
            // `pixelsPerUnit`. For example, a 20 px border with multiplier 0.5 and `pixelsPerUnit`
            // 1 becomes 40 before clamping.
            border /= pixelsPerUnitMul;
        }
        else
        {
            outer = Vector4.zero;
            inner = Vector4.zero;
            padding = Vector4.zero;
            border = Vector4.zero;
        }

        Rect rect = GetPixelAdjustedRect();
        border = GetAdjustedBorders(border / pixelsPerUnit, rect);

        // Per axis, the four positions are the outer padded edge, the two inner border lines and
        // the opposite outer edge.
        s_VertScratch[0] = new Vector2(padding.x, padding.y);
        s_VertScratch[3] = new Vector2(rect.width - padding.z, rect.height - padding.w);

        s_VertScratch[1].x = border.x;
        s_VertScratch[1].y = border.y;

        s_VertScratch[2].x = rect.width - border.z;
        s_VertScratch[2].y = rect.height - border.w;

        // Positions are computed relative to the rect, so the rect's origin is added afterwards.
        for (int i = 0; i < 4; ++i)
        {
            s_VertScratch[i].x += rect.x;
            s_VertScratch[i].y += rect.y;
        }

        // The UV columns line up with the position columns: outer, inner, inner, outer.
        s_UVScratch[0] = new Vector2(outer.x, outer.y);
        s_UVScratch[1] = new Vector2(inner.x, inner.y);
        s_UVScratch[2] = new Vector2(inner.z, inner.w);
        s_UVScratch[3] = new Vector2(outer.z, outer.w);


        var uiv = UIVertex.simpleVert;
        uiv.color = color;

        // The 3×3 loop emits nine quads. The four corners keep their border size, the edges
        // stretch along one axis and the centre stretches along both.
        for (int x = 0; x < 3; ++x)
        {
            int x2 = x + 1;

            for (int y = 0; y < 3; ++y)
            {
                int y2 = y + 1;

                AddQuad(vbo, uiv,
                        new Vector2(s_VertScratch[x].x, s_VertScratch[y].y),
                        new Vector2(s_VertScratch[x2].x, s_VertScratch[y2].y),
                        new Vector2(s_UVScratch[x].x, s_UVScratch[y].y),
                        new Vector2(s_UVScratch[x2].x, s_UVScratch[y2].y));
            }
        }
    }

    private void AddQuad(List<UIVertex> vbo, UIVertex v, Vector2 posMin, Vector2 posMax, Vector2 uvMin, Vector2 uvMax)
    {
        // Same winding as the simple sprite: min/min, min/max, max/max, max/min.
        v.position = new Vector3(posMin.x, posMin.y, 0.0f);
        v.uv0 = new Vector2(uvMin.x, uvMin.y);
        vbo.Add(v);

        v.position = new Vector3(posMin.x, posMax.y, 0.0f);
        v.uv0 = new Vector2(uvMin.x, uvMax.y);
        vbo.Add(v);

        v.position = new Vector3(posMax.x, posMax.y, 0.0f);
        v.uv0 = new Vector2(uvMax.x, uvMax.y);
        vbo.Add(v);

        v.position = new Vector3(posMax.x, posMin.y, 0.0f);
        v.uv0 = new Vector2(uvMax.x, uvMin.y);
        vbo.Add(v);
    }
}
