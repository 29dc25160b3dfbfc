/*
 * Checks the primitive math helpers and the prism against worked cases. Closest points are found
 * for two skew lines, while parallel lines give false and both outputs at zero. A ray straight
 * down meets a plane and sets the position, and a parallel ray leaves that position unchanged. The
 * prism's mesh is built with a diffuse material, then a drag scale of (2, 1, 3) is baked into the
 * vertices and UVs and the scale is reset to one.
 */
using Parabox.InteractivePrimitives;
using UnityEngine;
using Xunit;
using static Parabox.InteractivePrimitives.InteractivePrimitivesMath;

public class PrimitivesTests
{
    [Fact]
    public void ClosestPointsOnSkewLinesAndNoneOnParallelOnes()
    {
        Assert.True(ClosestPointsOnTwoLines(out Vector3 a, out Vector3 b, Vector3.zero, Vector3.up, new Vector3(2, 1, 5), Vector3.forward));
        // The line through the origin along y and the line through (2, 1, 5) along z come closest
        // at height 1, at z = 0 on the second line.
        Assert.Equal((new Vector3(0, 1, 0), new Vector3(2, 1, 0)), (a, b));
        Assert.False(ClosestPointsOnTwoLines(out a, out b, Vector3.zero, Vector3.forward, Vector3.up, Vector3.forward * 2));
        Assert.Equal((Vector3.zero, Vector3.zero), (a, b));
    }

    [Fact]
    public void MousePositionWhereTheRayMeetsThePlaneAndUnchangedWhenParallel()
    {
        Plane plane = new Plane(Vector3.up, Vector3.up);
        Vector3 pos = Vector3.zero, above = new Vector3(1, 5, 2);
        // Going straight down from (1, 5, 2), the ray meets the plane y = 1 at (1, 1, 2).
        Assert.True(MousePositionOnPlane(new Ray(above, Vector3.up * -1), plane, ref pos));
        Assert.False(MousePositionOnPlane(new Ray(above, Vector3.forward), plane, ref pos));
        Assert.Equal(new Vector3(1, 1, 2), pos);
    }

    [Fact]
    public void PrismBuildsItsMeshAndBakesTheDragScale()
    {
        GameObject go = new GameObject("Prism");
        MeshFilter filter = go.AddComponent<MeshFilter>();
        MeshRenderer renderer = go.AddComponent<MeshRenderer>();
        InteractivePrism prism = go.AddComponent<InteractivePrism>();
        prism.ToMesh();
        Mesh mesh = filter.sharedMesh;
        Assert.Equal((18, 8 * 3), (mesh.vertices.Length, mesh.triangles.Length));
        Assert.Equal("Diffuse", renderer.sharedMaterial.shader.name);

        go.transform.localScale = new Vector3(2, 1, 3);
        prism.OnFinishDragSizing();
        // A first vertex of (-1, -0.5, -1.5) after scaling by (2, 1, 3) means it started at (-0.5,
        // -0.5, -0.5).
        Assert.Equal((new Vector3(-1, -0.5f, -1.5f), Vector3.one), (mesh.vertices[0], go.transform.localScale));
        Assert.Equal((new Vector2(1, -1.5f), new Vector2(1.414f, -1.5f)), (mesh.uv[0], mesh.uv[4]));
    }
}
