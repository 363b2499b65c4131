/*
 * Checks single game scripts against scenes built by hand: a camera rig following a target,
 * turning by mouse drag, the 3D and 2D raycast helpers with a hit comparer, deleting mesh
 * triangles by click or by call, a prefab spawner on a terrain, number, time and string helpers,
 * terrain texture lookup and swimmer materials. Each test starts with Play.Home for a fresh home
 * scene. It then adds objects, writes private fields through Set, advances time with Engine.Frame
 * and asserts positions, mesh data or printed messages.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ComponentTests
{
    /// <summary>
    /// Finds only a non-public instance field declared on the target's own runtime type. A public,
    /// static or base-class private field makes GetField return null, and SetValue then throws a
    /// NullReferenceException; Play.Field, which only reads, walks the base types instead.
    /// </summary>
    private static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// Measures the length of the difference against a 0.001 tolerance, looser than the 1e-5 of
    /// Vector3's == operator; the failure message prints both vectors through Vector3.ToString.
    /// </summary>
    private static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual);
    }

    /// <summary>
    /// The index list 0, 1, 2 … n-1 makes each run of three vertices its own triangle, so no two
    /// triangles share a vertex index even where their corners meet at one point. The MeshCollider
    /// is added only after the mesh is set; called with no vertices, as Strip does, the object gets
    /// an empty mesh.
    /// </summary>
    private static GameObject MeshObject(float z, params Vector3[] vertices)
    {
        GameObject go = new GameObject("Mesh", typeof(MeshFilter));
        go.transform.position = new Vector3(0, 0, z);
        go.GetComponent<MeshFilter>().mesh = new Mesh { vertices = vertices, triangles = Enumerable.Range(0, vertices.Length).ToArray() };
        go.AddComponent<MeshCollider>();
        return go;
    }

    /// <summary>
    /// The target gets height 4, distance 6 and lookHeight 2, and the first child of the rig is the
    /// camera the tests read back.
    /// </summary>
    private static CameraController Rig(Vector3 targetAt, Quaternion targetTurn)
    {
        CameraTarget target = new GameObject("Target").AddComponent<CameraTarget>();
        target.transform.position = targetAt;
        target.transform.rotation = targetTurn;
        target.height = 4;
        target.distance = 6;
        target.lookHeight = 2;
        CameraController rig = new GameObject("Rig").AddComponent<CameraController>();
        new GameObject("Camera").transform.SetParent(rig.transform);
        rig.target = target;
        Set(rig, "moveSpeed", 6f);
        return rig;
    }

    [Fact]
    public void CameraRigMovesToTheTargetEasesBehindAndAbove()
    {
        Play.Home();
        CameraController rig = Rig(new Vector3(5, 0, 10), Quaternion.Euler(0, 90, 0));
        // After one frame the rig is expected on the target at once. The camera has gone a tenth
        // of the way from its local origin to (-6, 4, 0), that is 6 back along x (the target faces
        // +x at yaw 90) and 4 up; the tenth fits moveSpeed 6 times a 1/60 frame.
        Engine.Frame(1f / 60);
        Transform cam = rig.transform.GetChild(0);
        Near(new Vector3(5, 0, 10), rig.transform.position);
        Near(new Vector3(-0.6f, 0.4f, 0), cam.localPosition);
        // Looking from (-0.6, 0.4, 0) at the point lookHeight 2 above the rig gives the direction
        // (0.6, 1.6, 0).
        Near(new Vector3(0.6f, 1.6f, 0).normalized, cam.forward);
        // A second tenth of the remaining gap: x = -0.6 + 0.1 × (-6 + 0.6) = -1.14 and y = 0.4 +
        // 0.1 × (4 - 0.4) = 0.76.
        Engine.Frame(1f / 60);
        Near(new Vector3(-1.14f, 0.76f, 0), cam.localPosition);
    }

    [Theory]
    [InlineData(true, 28.333f)]
    [InlineData(false, 11.667f)]
    public void HorizontalDragTurnsTheRigCappedAt50PixelsAndKeepsTurningAfterRelease(bool keepRotating, float degrees)
    {
        Play.Home();
        CameraController rig = Rig(Vector3.zero, Quaternion.identity);
        Set(rig, "keepRotating", keepRotating);
        // Three held frames at x 100, 120 and 240 make moves of 20 and then 120, the second capped
        // at 50, for 70 pixels in all. The expected angles fit 1/6 degree per pixel at this frame
        // time: 70/6 = 11.667 without keepRotating. With keepRotating the last 50-pixel step
        // repeats on both frames after the release, giving 170/6 = 28.333.
        foreach (float x in new float[] { 100, 120, 240 })
        {
            Input.SetMouseButton(0, true, new Vector3(x, 0, 0));
            Engine.Frame(1f / 60);
        }
        Input.SetMouseButton(0, false, new Vector3(240, 0, 0));
        Engine.Frame(1f / 60);
        Engine.Frame(1f / 60);
        Assert.Equal(degrees, rig.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void RaycastsHitTheNearestColliderInReachAndRayHitComparerSortsNearestFirst()
    {
        Play.Home();
        // The small triangle at z 3 covers the origin, since at y 0 it spans x -0.5 to 0.5. The
        // large one at z 8 spans x -5 to 5 at y 0, so the ray from x 5 meets it only on its right
        // edge, which the test counts as a hit at distance 8.
        GameObject near = MeshObject(3, new Vector3(-1, -1, 0), new Vector3(0, 1, 0), new Vector3(1, -1, 0));
        MeshObject(8, new Vector3(-10, -10, 0), new Vector3(0, 10, 0), new Vector3(10, -10, 0));
        RaycastHit first = Vector3.zero.Raycast3D(Vector3.forward, 20);
        RaycastHit far = new Vector3(5, 0, 0).Raycast3D(Vector3.forward, 20);
        Assert.Equal(near.GetComponent<MeshCollider>(), first.collider);
        Assert.Equal(8, far.distance, 3);
        // A ray of length 2 stops short of the nearer triangle at z 3 and hits nothing; the bool
        // conversion of a Unity Object turns the missing collider into false.
        Assert.False(Vector3.zero.Raycast3D(Vector3.forward, 2).collider);
        // The boxed hits go in farthest first, so the sort has to move the nearest one to index 0.
        object[] hits = { far, first };
        Array.Sort(hits, new RayHitComparer());
        Assert.Equal(first, hits[0]);
        BoxCollider2D box = new GameObject("Box").AddComponent<BoxCollider2D>();
        box.transform.position = new Vector3(0, 5, 0);
        // The 2D ray from the origin, going up, reaches the box centred at y 5 within 10 units but
        // not within 4. A ray from x 3 passes beside the box, and both misses give null.
        Assert.Equal(box, Vector2.zero.Raycast2D(Vector3.up, 10));
        Assert.Null(Vector2.zero.Raycast2D(Vector3.up, 4));
        Assert.Null(new Vector2(3, 0).Raycast2D(Vector3.up, 10));
    }

    /// <summary>
    /// All three triangles sit at z 5: triangle 0 spans x -4 to -2, triangle 1 covers the point (0,
    /// 0) and triangle 2 spans x 1 to 3.
    /// </summary>
    private static GameObject ThreeTriangles()
    {
        // The third triangle's first corner sits where the second's last one is.
        return MeshObject(5, new Vector3(-4, -1, 0), new Vector3(-4, 1, 0), new Vector3(-2, 0, 0),
            new Vector3(-1, -1, 0), new Vector3(0, 1, 0), new Vector3(1, -1, 0),
            new Vector3(1, -1, 0), new Vector3(3, 1, 0), new Vector3(3, -1, 0));
    }

    [Fact]
    public void ClickOnAMeshDeletesTheHitTriangle()
    {
        Play.Home();
        // The scene's main camera is switched off and a new camera tagged MainCamera is made, so
        // the click's ray starts from a camera with a default transform rather than from the home
        // scene's camera.
        Camera.main.enabled = false;
        new GameObject("Eye", typeof(Camera)).tag = "MainCamera";
        GameObject mesh = ThreeTriangles();
        Set(mesh.AddComponent<MeshDeformer>(), "clickToDestroy", true);
        Engine.Frame(1f / 60);
        // The press at the screen centre goes straight along +z from the origin and meets triangle
        // 1 at z 5; the release comes on the next frame.
        Input.SetMouseButton(0, true, new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
        Engine.Frame(1f / 60);
        Input.SetMouseButton(0, false, Vector3.zero);
        Engine.Frame(1f / 60);
        // Only triangle 1 (indices 3, 4, 5) is gone, and triangle 2 stays even though it touches
        // triangle 1 at (1, -1, 0). Exactly one MeshCollider must be left on the object
        // afterwards.
        Assert.Equal(new[] { 0, 1, 2, 6, 7, 8 }, mesh.GetComponent<MeshFilter>().mesh.triangles);
        Assert.Single(mesh.GetComponents(typeof(MeshCollider)));
    }

    [Fact]
    public void DeleteNeighboursRemovesTrianglesSharingACornerAndAnIndexOutOfRangeIsRefused()
    {
        Play.Home();
        GameObject mesh = ThreeTriangles();
        MeshDeformer deformer = mesh.AddComponent<MeshDeformer>();
        // Only triangle 1 is removed. Triangle 2 stays even though its first corner is at the same
        // point as triangle 1's last one, because the two corners use different indices, 5 and 6.
        deformer.DeleteNeighbours(mesh, 2, 1);
        Assert.Equal(new[] { 0, 1, 2, 6, 7, 8 }, mesh.GetComponent<MeshFilter>().mesh.triangles);
        // Two triangles are left, so only indices 0 and 1 are valid. Both -1 and 2 are refused
        // with the message, and the six indices stay as they were.
        Assert.Contains("index is out of the triangles' range.", Play.Output(() => deformer.DeleteTriangle(mesh, -1)));
        Assert.Contains("index is out of the triangles' range.", Play.Output(() => deformer.DeleteTriangle(mesh, 2)));
        Assert.Equal(6, mesh.GetComponent<MeshFilter>().mesh.triangles.Length);
    }

    // Six triangles in a strip of three quads sharing vertex indices; the screen centre falls in triangle 2.
    private static GameObject Strip()
    {
        // Created with no vertices, so the collider is added while the mesh is still empty; the
        // full mesh replaces it below.
        GameObject go = MeshObject(5);
        Vector3[] vertices = new Vector3[8];
        for (int i = 0; i < 8; i++)
        {
            // Vertex i lies at x = -2.7 + 2 × (i / 2) with integer division, and at y -1 for even
            // i and 1 for odd i, giving columns at x -2.7, -0.7, 1.3 and 3.3. The -2.7 keeps x 0
            // inside triangle 2, (2, 3, 4), whose slanted edge crosses y 0 at x 0.3, away from
            // every shared edge.
            vertices[i] = new Vector3(-2.7f + 2 * (i / 2), i % 2 == 0 ? -1 : 1, 0);
        }
        go.GetComponent<MeshFilter>().mesh = new Mesh { vertices = vertices, triangles = new[] { 0, 1, 2, 2, 1, 3, 2, 3, 4, 4, 3, 5, 4, 5, 6, 6, 5, 7 } };
        return go;
    }

    [Fact]
    public void NeighboursSharingAVertexIndexGoWithTheTriangleByClickOrCall()
    {
        Play.Home();
        GameObject mesh = Strip();
        mesh.AddComponent<MeshDeformer>().DeleteNeighbours(mesh, 2, 2);
        // Triangles 0, 1, 3 and 4 are gone, and each of them shares index 2, 3 or 4 with triangle
        // 2. Triangle 2 itself stays, and so does triangle 5 (6, 5, 7), which shares no index with
        // it.
        Assert.Equal(new[] { 2, 3, 4, 6, 5, 7 }, mesh.GetComponent<MeshFilter>().mesh.triangles);
        // The first strip is destroyed because the second is built at the same place and would
        // also lie in the click's path.
        UnityEngine.Object.DestroyImmediate(mesh);
        Camera.main.enabled = false;
        new GameObject("Eye", typeof(Camera)).tag = "MainCamera";
        mesh = Strip();
        Set(mesh.AddComponent<MeshDeformer>(), "clickToDestroy", true);
        Set(mesh.GetComponent<MeshDeformer>(), "destroyNeighnours", true);
        Engine.Frame(1f / 60);
        Input.SetMouseButton(0, true, new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
        Engine.Frame(1f / 60);
        Input.SetMouseButton(0, false, Vector3.zero);
        Engine.Frame(1f / 60);
        // By click, the hit triangle 2 goes as well, together with every triangle sharing one of
        // its indices, which leaves only triangle 5.
        Assert.Equal(new[] { 6, 5, 7 }, mesh.GetComponent<MeshFilter>().mesh.triangles);
    }

    [Fact]
    public void SpawnerPlacesNamedCopiesOnTheTerrainAndDeleteAllClears()
    {
        Play.Home();
        TerrainData data = new TerrainData { size = new Vector3(10, 4, 10) };
        // Height rows run along z: row 0 is 0 and row 1 is 1. Over the size 10 × 4 × 10 the
        // surface therefore rises 4 in 10 units of z, 0.4 per unit, and is flat along x.
        data.SetHeights(0, 0, new float[,] { { 0, 0 }, { 1, 1 } });
        Terrain terrain = new GameObject("Terrain").AddComponent<Terrain>();
        terrain.terrainData = data;
        terrain.transform.position = new Vector3(20, 3, -10);
        ObjectSpawner spawner = new GameObject("Spawner").AddComponent<ObjectSpawner>();
        Set(spawner, "terrain", terrain);
        Set(spawner, "prefab", Engine.Prefab("Rock"));
        Set(spawner, "number", 5);
        Set(spawner, "yOffset", 1f);
        Set(spawner, "yRotatioin", 90f);
        Set(spawner, "namePrefix", "Rock");
        // The second call adds five more copies, and their names go on from Rock5 to Rock9 instead
        // of starting again.
        spawner.InstantiatePrefabs();
        spawner.InstantiatePrefabs();
        Assert.Equal(Enumerable.Range(0, 10).Select(i => "Rock" + i), spawner.transform.ChildrenArray().Select(t => t.name));
        foreach (Transform rock in spawner.transform)
        {
            Assert.InRange(rock.position.x, 20, 30);
            // With the terrain at (20, 3, -10), a rock at world z sits at 3 + 0.4 × (z + 10), plus
            // yOffset 1. The yRotatioin of 90 turns each rock's forward to +x.
            Assert.Equal(3 + 0.4f * (rock.position.z + 10) + 1, rock.position.y, 3);
            Near(Vector3.right, rock.forward);
        }
        spawner.DeleteAll();
        terrain.transform.position = Vector3.zero;
        Assert.Equal(0, spawner.transform.childCount);
        Set(spawner, "matchSlop", true);
        // The two triangles make the plane y = 0.4z over x and z from -5 to 15, the same slope as
        // the terrain now standing at the origin. The plane's normal is (0, 1, -0.4), the same
        // direction as (0, 10, -4), and with matchSlop each rock's up must follow it.
        MeshObject(0, new Vector3(-5, -2, -5), new Vector3(-5, 6, 15), new Vector3(15, 6, 15),
            new Vector3(-5, -2, -5), new Vector3(15, 6, 15), new Vector3(15, -2, -5));
        spawner.InstantiatePrefabs();
        // Numbering starts again after DeleteAll, so the fifth copy of this call is named Rock4.
        Assert.Equal("Rock4", spawner.transform.GetChild(4).name);
        foreach (Transform rock in spawner.transform)
        {
            Near(new Vector3(0, 10, -4).normalized, rock.up);
        }
    }

    [Theory]
    [InlineData(370, 10)]
    [InlineData(-10, 350)]
    [InlineData(90, 30)]
    [InlineData(300, 330)]
    public void ClampAngleKeepsAnglesBetweenMinAndMaxAcrossZero(float angle, float expected)
    {
        Play.Home();
        // Results come back between 0 and 360. 370 wraps to 10 and -10 reads as 350. 90 stops at
        // the maximum of 30, and 300, which is -60, stops at the minimum of -30, shown as 330.
        Assert.Equal(expected, angle.ClampAngle(-30, 30), 3);
    }

    [Fact]
    public void TimeFormatsCountWholeMinutesAndHours()
    {
        Play.Home();
        // 3725.5 s is 62 min 5.5 s: minutes are not folded into hours, and the half second is
        // dropped rather than rounded up. 125.25 s gives 02:05 plus 250 ms, and 93609 s is 26 h
        // and 9 s, because hours do not wrap at 24.
        Assert.Equal("62:05", 3725.5f.GetMMSS(true));
        Assert.Equal("02 m 05 s", 125f.GetMMSS(false));
        Assert.Equal("02:05:250", 125.25f.GetMMSSmmm());
        Assert.Equal("01:02:05", 3725f.GetHHMMSS(true));
        Assert.Equal("26 h 00 m 09 s", 93609f.GetHHMMSS(false));
    }

    [Fact]
    public void NumberAndStringHelpersFollowTheirRules()
    {
        Play.Home();
        // Rounding goes to the nearest value at two places for both signs. For ScaleBetween, 15 in
        // the range 10 to 20 maps to 50 in 0 to 100, while 30 would map to 200 and is held at the
        // output maximum of 100.
        Assert.Equal(1.24f, 1.239f.Round(2), 4);
        Assert.Equal(-1.23f, (-1.231f).Round(2), 4);
        Assert.Equal(50f, 15f.ScaleBetween(10, 20, 0, 100), 3);
        Assert.Equal(100f, 30f.ScaleBetween(10, 20, 0, 100), 3);
        // The leftover "g", shorter than the slice length 3, is not returned, and every one of @ ,
        // . ; - _ ' is stripped while all letters are kept.
        Assert.Equal(new[] { "abc", "def" }, "abcdefg".Slice(3));
        Assert.Equal("abcdefgh", "a@b,c.d;e-f_g'h".RemoveSymbolsFromString());
    }

    [Fact]
    public void TerrainTextureIsTheStrongestLayerAtThePoint()
    {
        Play.Home();
        TerrainData data = new TerrainData { size = new Vector3(10, 1, 10) };
        float[,,] map = new float[2, 2, 3];
        float[][] cells = { new[] { 0.2f, 0.5f, 0.3f }, new[] { 0.7f, 0.2f, 0.1f }, new[] { 0, 0, 1f }, new[] { 0.1f, 0.3f, 0.6f } };
        for (int c = 0; c < 4; c++)
        {
            for (int k = 0; k < 3; k++)
            {
                // Cell c goes to map[c / 2, c % 2], where the first index runs along z and the
                // second along x. On this 10 × 10 terrain with a 2 × 2 map, the points at 2 fall
                // in cell 0 and those at 7 in cell 1 on each axis.
                map[c / 2, c % 2, k] = cells[c][k];
            }
        }
        data.SetAlphamaps(0, 0, map);
        Terrain terrain = new GameObject("Terrain").AddComponent<Terrain>();
        terrain.terrainData = data;
        // Point (2, 2) reads cell [0, 0] with weights 0.2, 0.5 and 0.3, so layer 1 wins. Point (7,
        // 2) reads cell [0, 1], whose 0.7 makes it layer 0, and (7, 7) reads cell [1, 1],
        // strongest at 0.6 in layer 2. Cell [1, 0] is never sampled.
        Assert.Equal(1, terrain.GetTerrainTextureAt(new Vector3(2, 0, 2)));
        Assert.Equal(0, terrain.GetTerrainTextureAt(new Vector3(7, 0, 2)));
        Assert.Equal(2, terrain.GetTerrainTextureAt(new Vector3(7, 0, 7)));
    }

    [Fact]
    public void AppearanceDressesTheSecondChildOrLogsWhatIsMissing()
    {
        Play.Home();
        Appearance swimmer = new GameObject("Swimmer").AddComponent<Appearance>();
        // Child 0 is a bare Armature, and child 1 carries the SkinnedMeshRenderer that gets
        // dressed.
        new GameObject("Armature").transform.SetParent(swimmer.transform);
        GameObject body = new GameObject("Body", typeof(SkinnedMeshRenderer));
        body.transform.SetParent(swimmer.transform);
        SkinnedMeshRenderer skinned = body.GetComponent<SkinnedMeshRenderer>();
        Material[] blank = { new Material("A"), new Material("B"), new Material("C") };
        skinned.materials = blank;
        Material goggles = new Material("Goggles"), skin = new Material("Skin"), wear = new Material("Wear");
        // A null for any of the three arguments is reported by name, the wear argument as "short",
        // and the blank materials stay in place.
        Assert.Contains("No goggles for Swimmer", Play.Output(() => swimmer.Set(null, skin, wear)));
        Assert.Contains("No skin for Swimmer", Play.Output(() => swimmer.Set(goggles, null, wear)));
        Assert.Contains("No short for Swimmer", Play.Output(() => swimmer.Set(goggles, skin, null)));
        Assert.Equal(blank, skinned.materials);
        swimmer.Set(goggles, skin, wear);
        // The slots are ordered wear, skin, goggles, the reverse of Set's argument order.
        Assert.Equal(new[] { wear, skin, goggles }, skinned.materials);
    }
}
