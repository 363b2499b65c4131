/*
 * Static extension methods for Unity: angle clamping, number helpers, raycasts with debug lines,
 * time strings, transform child lookups and edits, color channels, toggle groups and RectTransform
 * layout. The methods keep no shared state and each works only on its arguments. A few call one
 * another: Round uses Power, the colored Raycast3D uses Invert, SortChildrenByName and
 * DeleteAllChildren work on a ChildrenArray snapshot, and the Component RemoveComponent goes
 * through DestroyComponent. Randomness comes from UnityEngine.Random, and the MoveTowards step
 * scales with Time.deltaTime, so each call moves by one frame's worth of speed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public static class Methods
{
    //Returns value between 0 - 360
    public static float ClampAngle(this float angle, float min, float max)
    {
        // All three inputs are wrapped into [0, 360) first. Each bound is then tested on a half
        // circle: folding any value above 180 down by 180 and flipping the comparison. Example:
        // angle 30, min 350, max 20. Min folds to 170 with inverse set, and 30 < 170 passes. Then
        // 30 < 20 fails, so 20 is returned. With angle 10 instead, both tests pass and 10 comes
        // back unchanged.
        angle = Mathf.Repeat(angle, 360);
        min = Mathf.Repeat(min, 360);
        max = Mathf.Repeat(max, 360);
        bool inverse = false;
        var tmin = min;
        var tangle = angle;
        if (min > 180)
        {
            inverse = !inverse;
            tmin -= 180;
        }
        if (angle > 180)
        {
            inverse = !inverse;
            tangle -= 180;
        }

        var result = !inverse ? tangle > tmin : tangle < tmin;

        // The comparisons are strict, so an angle equal to a bound fails the test and is replaced
        // by that same bound value.
        if (!result)
            angle = min;

        inverse = false;
        tangle = angle;
        var tmax = max;
        if (angle > 180)
        {
            inverse = !inverse;
            tangle -= 180;
        }
        if (max > 180)
        {
            inverse = !inverse;
            tmax -= 180;
        }

        result = !inverse ? tangle < tmax : tangle > tmax;

        if (!result)
            angle = max;

        return angle;
    }

    public static string RemoveSymbolsFromString(this string s)
    {
        // Splitting on each listed symbol and joining the pieces with nothing removes every
        // occurrence of those characters. For example "a.b-c" gives "abc".
        return string.Join(string.Empty, s.Split('@', ',', '.', ';', '-', '_', '\''));
    }

    public static float IsLookingAt(this Transform looker, Vector3 targetPos)
    {
        // The dot product of forward with the unit direction to the target is mapped to a 0–360
        // score. It is 0 when facing the target, 180 at a right angle and 360 when the target is
        // directly behind. This is a scaled cosine, not an angle in degrees. A target at the
        // looker's own position gives a zero direction, so the score is 180.
        return (1f - Vector3.Dot(looker.forward, (targetPos - looker.position).normalized)) * 180f;
    }

    public static float IsLookingAt(this Transform looker, Transform target)
    {
        return (1f - Vector3.Dot(looker.forward, (target.position - looker.position).normalized)) * 180f;
    }

    #region Mathematical

    #region Float

    public static float CeilToInt(this float value)
    {
        // Mathf.CeilToInt returns an int, which is widened back to float for the return type.
        return Mathf.CeilToInt(value);
    }

    public static float FloorToInt(this float value)
    {
        return Mathf.FloorToInt(value);
    }

    public static float RoundToInt(this float f)
    {
        return Mathf.RoundToInt(f);
    }

    public static float Round(this float value, int decimalPlaces)
    {
        // The value is scaled by 10^decimalPlaces, rounded to a whole number, and scaled back.
        // Example: 3.14159 with 2 places gives 314.159, then 314, then 3.14. Mathf.Round sends
        // exact halves to the even neighbour.
        return Mathf.Round(value * Power(10f, decimalPlaces)) / Power(10f, decimalPlaces);
    }

    public static bool Approximately(this float value, float number)
    {
        return Mathf.Approximately(value, number);
    }

    public static bool Approximately(this Vector3 vector3, Vector3 other)
    {
        // Each axis must differ by strictly less than one whole unit, a much looser tolerance than
        // the float Approximately above.
        return Mathf.Abs(vector3.x - other.x) < 1f &&
            Mathf.Abs(vector3.y - other.y) < 1f &&
            Mathf.Abs(vector3.z - other.z) < 1f;
    }

    #endregion Float

    #region Int

    public static int Power(this int value, int power)
    {
        // Pow runs in float and the result is truncated by the cast to int, so large powers lose
        // precision before conversion.
        return (int)Mathf.Pow(value, power);
    }

    public static float Power(this float value, int power)
    {
        return Mathf.Pow(value, power);
    }

    public static int Absolute(this int value)
    {
        return Mathf.Abs(value);
    }

    public static float Absolute(this float value)
    {
        return Mathf.Abs(value);
    }

    public static float Clamp(this float value, float min, float max)
    {
        return Mathf.Clamp(value, min, max);
    }

    public static int Clamp(this int value, int min, int max)
    {
        return Mathf.Clamp(value, min, max);
    }

    public static float ScaleBetween(this float value,
        float originalMin, float originalMax,
        float rangeMin, float rangeMax)
    {
        // The value is clamped into the original range and then mapped linearly onto the new one.
        // Example: 5 in [0, 10] mapped to [100, 200] gives 100 * 5 / 10 + 100 = 150. If
        // originalMin equals originalMax, the division is 0/0 and yields NaN.
        return ((rangeMax - rangeMin) * (Mathf.Clamp(value, originalMin, originalMax) - originalMin) / (originalMax - originalMin)) + rangeMin;
    }

    public static bool IsInteger(this string str)
    {
        int number;
        // TryParse also returns false for null, empty or out-of-range text. The parsed number
        // itself is discarded.
        return int.TryParse(str, out number);
    }

    #endregion Int

    #endregion Mathematical

    #region Raycast3D

    public static RaycastHit Raycast3D(this Vector3 from, Vector3 direction, float distance)
    {
        RaycastHit hit;
        // When nothing is hit, hit keeps its default value, so callers should test hit.collider
        // before using the point.
        Physics.Raycast(from, direction, out hit, distance);
        return hit;
    }

    public static RaycastHit Raycast3D(this Vector3 from, Vector3 direction, float distance, Color color)
    {
        RaycastHit hit;
        Physics.Raycast(from, direction, out hit, distance);

        // On a hit, the segment up to the hit point is drawn in the given color and the rest of
        // the full distance in the inverted color. On a miss, the whole ray is drawn in the given
        // color.
        if (hit.collider)
        {
            Debug.DrawLine(from, hit.point, color);
            Debug.DrawLine(hit.point, from + distance * direction, Invert(color));
        }
        else
        {
            Debug.DrawRay(from, direction * distance, color);
        }

        return hit;
    }

    #endregion Raycast3D

    #region Time

    public static string GetMMSS(this float seconds, bool withSymbol)
    {
        TimeSpan t = TimeSpan.FromSeconds(seconds);

        if (withSymbol)
        {
            // Minutes come from TotalMinutes, so they do not wrap at 60. For example, 3725 seconds
            // gives "62:05", or "62 m 05 s" without the symbol.
            return string.Format("{0:D2}:{1:D2}",
                (int)t.TotalMinutes,
                t.Seconds);
        }
        else
        {
            return string.Format("{0:D2} m {1:D2} s",
                (int)t.TotalMinutes,
                t.Seconds);
        }
    }

    public static string GetMMSSmmm(this float seconds)
    {
        TimeSpan t = TimeSpan.FromSeconds(seconds);

        // The third field is milliseconds padded to three digits. For example, 75.25 seconds gives
        // "01:15:250".
        return string.Format("{0:D2}:{1:D2}:{2:D3}",
            (int)t.TotalMinutes,
            t.Seconds,
            t.Milliseconds);
    }

    public static string GetHHMMSS(this float seconds, bool withSymbol)
    {
        TimeSpan t = TimeSpan.FromSeconds(seconds);

        if (withSymbol)
        {
            // Hours come from TotalHours and do not wrap at 24, while minutes and seconds are the
            // remainders. For example, 3725 seconds gives "01:02:05".
            return string.Format("{0:D2}:{1:D2}:{2:D2}",
                (int)t.TotalHours,
                t.Minutes,
                t.Seconds);
        }
        else
        {
            return string.Format("{0:D2} h {1:D2} m {2:D2} s",
                (int)t.TotalHours,
                t.Minutes,
                t.Seconds);
        }
    }

    #endregion Time

    #region String

    public static IEnumerable<string> Slice(this string str, int chunkSize)
    {
        // Only whole chunks are produced, so trailing characters that cannot fill a chunk are
        // dropped: "abcdefg" with size 3 gives "abc" and "def". The division runs at call time, so
        // a chunkSize of 0 throws immediately, while the substrings are produced lazily.
        return from i in Enumerable.Range(0, str.Length / chunkSize)
               select str.Substring(i * chunkSize, chunkSize);
    }

    #endregion String

    public static string GetPath(this Component component)
    {
        // The path is built by recursing up through the parent transforms, producing
        // "/Root/Child/Leaf". Siblings with the same name give identical paths.
        if (component.transform.parent == null)
            return "/" + component.name;

        return GetPath(component.transform.parent) + "/" + component.name;
    }

    #region Extensions

    #region Transform

    public static void SortChildrenByName(this Transform trans)
    {
        if (trans.childCount > 0)
        {
            // A snapshot is taken because SetAsLastSibling reorders the live child list. Moving
            // each child to the end in sorted order leaves the siblings sorted by name.
            Transform[] children = trans.ChildrenArray();

            Array.Sort(children, (t1, t2) => string.Compare(t1.name, t2.name));

            foreach (Transform o in children)
            {
                o.SetAsLastSibling();
            }
        }
        else
        {
            Debug.Log(trans + " has no children to sort.");
        }
    }

    public static void Reset(this RectTransform trans, bool Pos, bool Rot, bool Sca)
    {
        // Same body as the Transform overload further down. A variable typed as RectTransform
        // binds to this one.
        if (Pos) trans.localPosition = Vector3.zero;
        if (Rot) trans.localRotation = Quaternion.identity;
        if (Sca) trans.localScale = new Vector3(1, 1, 1);
    }

    public static Transform GetChild(this Transform trans, int start, int end)
    {
        // The integer Random.Range excludes end, so the child index lies in start to end minus
        // one.
        return trans.GetChild(UnityEngine.Random.Range(start, end));
    }

    public static Vector3 SetX(this Vector3 vector, float value)
    {
        // Vector3 is a struct, so only the local copy changes and the caller must assign the
        // result, as in position = position.SetX(0).
        vector.x = value;
        return vector;
    }

    public static Vector3 SetY(this Vector3 vector, float value)
    {
        vector.y = value;
        return vector;
    }

    public static Vector3 SetZ(this Vector3 vector, float value)
    {
        vector.z = value;
        return vector;
    }

    /// copy components from comnponent to another gameobject
    public static T CopyTo<T>(this T original, GameObject destination) where T : Component
    {
        // GetType gives the runtime type, so the added component matches the original's concrete
        // class even when T is a base type.
        Type type = original.GetType();
        Component copy = destination.AddComponent(type);
        // Copied fields can be restricted with BindingFlags
        System.Reflection.FieldInfo[] fields = type.GetFields();
        // GetFields with no flags yields public fields only, so properties and non-public state
        // are not copied. Reference-type fields end up pointing at the same objects as the
        // original.
        foreach (System.Reflection.FieldInfo field in fields)
        {
            field.SetValue(copy, field.GetValue(original));
        }
        return copy as T;
    }

    public static void SmoothLookAt(this Transform trans, Transform target, float speed)
    {
        // LookRotation needs a non-zero direction, so a target at the same position is sent to
        // LookAt instead.
        if (Vector3.Magnitude(target.position - trans.position) > 0)
        {
            Quaternion targetRotation = Quaternion.LookRotation(target.position - trans.position);
            // speed is used as the Slerp fraction (0 to 1) per call. Repeating the call each frame
            // closes that fraction of the remaining turn every time.
            trans.rotation = Quaternion.Slerp(trans.rotation, targetRotation, speed);
        }
        else
        {
            trans.LookAt(target.position);
        }
    }

    public static void SmoothLookAt(this Transform trans, Vector3 targetPosition, float speed)
    {
        if (Vector3.Magnitude(targetPosition - trans.position) > 0)
        {
            Quaternion targetRotation = Quaternion.LookRotation(targetPosition - trans.position);
            trans.rotation = Quaternion.Slerp(trans.rotation, targetRotation, speed);
        }
        else
        {
            trans.LookAt(targetPosition);
        }
    }

    public static void LookAt2D(this Transform trans, Transform target)
    {
        Vector3 difference = target.position - trans.position;
        difference.Normalize();

        // Atan2 measures from the +x axis, and subtracting 90 makes the local +y axis point at the
        // target. For example, a target straight above gives 90 − 90 = 0 degrees of z rotation.
        float rotationZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;

        trans.rotation = Quaternion.Euler(0f, 0f, rotationZ - 90f);
    }

    public static float MoveTowards(this Transform trans, Transform target, float speed)
    {
        // The step is speed times frame time, and Vector3.MoveTowards never overshoots. The
        // returned remaining distance reaches 0 on arrival, which callers can test.
        trans.position = Vector3.MoveTowards(trans.position, target.position, speed * Time.deltaTime);

        return Vector3.Distance(trans.position, target.position);
    }

    public static float MoveTowards(this Transform trans, Vector3 targetPosition, float speed)
    {
        trans.position = Vector3.MoveTowards(trans.position, targetPosition, speed * Time.deltaTime);

        return Vector3.Distance(trans.position, targetPosition);
    }

    #endregion Transform

    #region Color

    public static Color Invert(this Color color)
    {
        // Only the RGB channels are inverted; alpha is kept.
        return new Color(1 - color.r, 1 - color.g, 1 - color.b, color.a);
    }

    public static Color SetRed(this Color color, float value)
    {
        // Color is a struct, so these setters build a new value that the caller must assign.
        return new Color(value, color.g, color.b, color.a);
    }

    public static Color SetGreen(this Color color, float value)
    {
        return new Color(color.r, value, color.b, color.a);
    }

    public static Color SetBlue(this Color color, float value)
    {
        return new Color(color.r, color.g, value, color.a);
    }

    public static Color SetAlpha(this Color color, float value)
    {
        return new Color(color.r, color.g, color.b, value);
    }

    #endregion Color

    #region UI

    public static List<Toggle> GetOnToggles(this ToggleGroup toggleGroup)
    {
        // A new list is filled on every call.
        List<Toggle> onToggles = new List<Toggle>();

        foreach (Toggle item in toggleGroup.ActiveToggles())
        {
            if (item.isOn) onToggles.Add(item);
        }

        return onToggles;
    }

    #endregion UI

    #region Transform
    public static void SetChildActive(this Transform trans, int Index, bool Status)
    {
        // Index is zero-based, and an index outside the child range makes GetChild throw.
        trans.GetChild(Index).gameObject.SetActive(Status);
    }

    public static int GetTerrainTextureAt(this Terrain terrain, Vector3 position)
    {
        int AlphamapWidth = terrain.terrainData.alphamapWidth;
        int AlphamapHeight = terrain.terrainData.alphamapHeight;

        // The full alphamap is read on every call. Its third dimension holds one weight per
        // terrain layer, which is why dividing the total length by width times height gives the
        // layer count.
        float[,,] splatmapData = terrain.terrainData.GetAlphamaps(0, 0, AlphamapWidth, AlphamapHeight);
        float numTextures = splatmapData.Length / (AlphamapWidth * AlphamapHeight);

        // Get the normalised terrain coordinate that
        // corresponds to the the point.
        Vector3 terrainPosition = terrain.transform.position;
        // The world position is made relative to the terrain origin and divided by the terrain
        // size, giving 0–1 across the terrain on x and z. It is then scaled to alphamap cells and
        // truncated to integer indices. The position must lie over the terrain for those indices
        // to fall inside the array.
        Vector3 normalizedPos = new Vector3(((position.x - terrainPosition.x) / terrain.terrainData.size.x), 0, ((position.z - terrainPosition.z) / terrain.terrainData.size.z));

        // Get the position of the terrain layer.
        Vector3 TerrainCord = new Vector3((normalizedPos.x * terrain.terrainData.alphamapWidth), 0, (normalizedPos.z * terrain.terrainData.alphamapHeight));

        int TextureNumber = 0;
        float CurrentStrength = 0;
        // The layer with the highest weight in the cell wins, and ties keep the lower index.
        // Example: weights 0.2, 0.7, 0.1 return 1. If every weight is 0, the result is 0.
        for (int i = 0; i < numTextures; i++)
        {
            if (CurrentStrength < splatmapData[(int)TerrainCord.z, (int)TerrainCord.x, i])
            {
                TextureNumber = i;
                CurrentStrength = splatmapData[(int)TerrainCord.z, (int)TerrainCord.x, i];
            }
        }
        return TextureNumber;
    }

    public static void SetAllChildrenActive(this Transform trans, bool Status)
    {
        // Only direct children are affected; grandchildren keep their own active flags.
        foreach (Transform item in trans)
        {
            item.gameObject.SetActive(Status);
        }
    }

    public static Transform GetRandomChild(this Transform trans)
    {
        if (trans.childCount > 0)
            return trans.GetChild(UnityEngine.Random.Range(0, trans.childCount));
        else
            return null;
    }

    public static Transform GetFirstChild(this Transform trans)
    {
        if (trans.childCount > 0)
            return trans.GetChild(0);
        else
            return null;
    }

    public static Transform GetLastChild(this Transform trans)
    {
        if (trans.childCount > 0)
            return trans.GetChild(trans.childCount - 1);
        else
            return null;
    }

    public static Transform GetChildNumber(this Transform trans, int Number)
    {
        // Number is one-based: 1 returns child 0. Values of 0 or below log a message and return
        // null, while values above childCount make GetChild throw.
        if (Number > 0)
            return trans.GetChild(Number - 1);
        else
            Debug.Log("Invalid Number for GetChildNumber");
        return null;
    }

    public static void FlipHorizontally(this Transform Trans)
    {
        // Negating one local scale axis mirrors the object, and calling the method twice restores
        // it.
        Trans.localScale = new Vector3(-Trans.localScale.x, Trans.localScale.y, Trans.localScale.z);
    }

    public static void FlipVertically(this Transform Trans)
    {
        Trans.localScale = new Vector3(Trans.localScale.x, -Trans.localScale.y, Trans.localScale.z);
    }

    public static List<Transform> GetAllChildrenWithName(this Transform trans, string name)
    {
        List<Transform> children = new List<Transform>();

        // These name and tag searches look only at direct children and are case-sensitive.
        foreach (Transform item in trans)
        {
            if (item.name.Equals(name))
                children.Add(item);
        }

        return children;
    }

    public static List<Transform> GetAllChildrenContainingName(this Transform trans, string name)
    {
        List<Transform> children = new List<Transform>();

        foreach (Transform item in trans)
        {
            if (item.name.Contains(name))
                children.Add(item);
        }

        return children;
    }

    public static Transform GetChildContainingName(this Transform trans, string name)
    {
        foreach (Transform item in trans)
        {
            if (item.name.Contains(name))
                return item;
        }

        return null;
    }

    public static Transform GetChildWithName(this Transform trans, string name)
    {
        foreach (Transform item in trans)
        {
            if (item.name.Equals(name))
                return item;
        }
        return null;
    }

    public static List<Transform> GetAllChildrenWithTag(this Transform trans, string tag)
    {
        List<Transform> children = new List<Transform>();

        foreach (Transform item in trans)
        {
            if (item.CompareTag(tag))
                children.Add(item);
        }

        return children;
    }

    public static List<Transform> GetAllChildrenContainingTag(this Transform trans, string tag)
    {
        List<Transform> children = new List<Transform>();

        foreach (Transform item in trans)
        {
            // Unlike CompareTag above, this matches any tag that contains the text as a substring.
            if (item.tag.Contains(tag))
                children.Add(item);
        }

        return children;
    }

    public static List<Transform> ChildrenList(this Transform trans)
    {
        List<Transform> children = new List<Transform>();

        foreach (Transform item in trans)
        {
            children.Add(item);
        }

        return children;
    }

    public static Transform[] ChildrenArray(this Transform trans)
    {
        List<Transform> children = new List<Transform>();

        // The returned array is a snapshot, so reordering or destroying children while looping
        // over it does not disturb the loop.
        foreach (Transform item in trans)
        {
            children.Add(item);
        }

        return children.ToArray();
    }

    public static void Randomize<T>(this List<T> list)
    {
        int n = list.Count;
        // This is a Fisher–Yates shuffle. The integer Random.Range excludes its max, so n + 1 lets
        // k land on n itself, which the algorithm requires. Lists with 0 or 1 items are left
        // unchanged.
        while (n > 1)
        {
            n--;
            int k = UnityEngine.Random.Range(0, n + 1);
            T tmp = list[k];
            list[k] = list[n];
            list[n] = tmp;
        }
    }

    public static void DeleteAllChildren(this Transform trans)
    {
        // The loop runs over a snapshot because DestroyImmediate removes each child from the live
        // hierarchy at once.
        foreach (Transform item in trans.ChildrenArray())
        {
            GameObject.DestroyImmediate(item.gameObject);
        }
    }

    public static void Reset(this Transform trans, bool Pos, bool Rot, bool Sca)
    {
        if (Pos) trans.localPosition = Vector3.zero;
        if (Rot) trans.localRotation = Quaternion.identity;
        if (Sca) trans.localScale = new Vector3(1, 1, 1);
    }

    public static void SetRandomRotation(this Transform trans, bool x, bool y, bool z)
    {
        // The integer Random.Range overload gives whole degrees from 0 to 359. Unselected axes
        // keep their current Euler values.
        trans.localEulerAngles = new Vector3(x ? UnityEngine.Random.Range(0, 360) : trans.localEulerAngles.x,
                                             y ? UnityEngine.Random.Range(0, 360) : trans.localEulerAngles.y,
                                             z ? UnityEngine.Random.Range(0, 360) : trans.localEulerAngles.z);
    }

    public static void CopyFrom(this Transform trans, Transform From, bool Pos, bool Rot, bool Sca)
    {
        // Position is copied in world space, while rotation and scale are copied as local values.
        if (Pos) trans.position = From.position;
        if (Rot) trans.localRotation = From.localRotation;
        if (Sca) trans.localScale = From.localScale;
    }

    public static void CopyTo(this Transform trans, Transform To, bool Pos, bool Rot, bool Sca)
    {
        if (Pos) To.position = trans.position;
        if (Rot) To.localRotation = trans.localRotation;
        if (Sca) To.localScale = trans.localScale;
    }

    #endregion Transform

    #region Component

    public static void DestroyComponent(this Component Comp)
    {
        // Destruction is deferred when Time.time is above 0 and immediate otherwise.
        if (Time.time > 0)
        {
            GameObject.DestroyObject(Comp);
        }
        else
            GameObject.DestroyImmediate(Comp);
    }

    public static void DestroyObject(this GameObject Obj)
    {
        if (Time.time > 0)
        {
            // The qualified GameObject.DestroyObject call binds to UnityEngine.Object's static
            // method, not to this extension, so there is no recursion.
            GameObject.DestroyObject(Obj);
        }
        else
            GameObject.DestroyImmediate(Obj);
    }
    public static void RemoveComponent(this Component Obj, Type ComponentType)
    {
        // Only the first matching component is removed, and it goes through DestroyComponent's
        // time check.
        var tempComponent = Obj.GetComponent(ComponentType);

        if (tempComponent)
        {
            tempComponent.DestroyComponent();
        }

    }

    public static void RemoveComponent(this GameObject Obj, Type ComponentType)
    {
        var AllComponents = Obj.GetComponents(ComponentType);


        // Every matching component is removed, always through the deferred destroy regardless of
        // Time.time.
        foreach (var item in AllComponents)
        {
            GameObject.DestroyObject(item);
        }

    }

    public static bool HasComponent(this Component This, Type ComponentType)
    {
        var tempComponent = This.GetComponent(ComponentType);

        // Unity's bool conversion on objects is false for both null and destroyed components.
        if (tempComponent)
        {
            return true;
        }

        return false;
    }

    #endregion Component

    #region Transform

    public static bool activeInHierarchy(this Component This)
    {
        // This is true only when the object and all of its parents are active.
        return This.gameObject.activeInHierarchy;
    }

    #endregion Transform

    #region Raycast2D

    public static Collider2D Raycast2D(this Vector2 Position, Vector3 Direction, float Distance)
    {
        // The Vector3 direction is converted to Vector2, so its z component is ignored. A miss
        // returns a null collider.
        return Physics2D.Raycast(Position, Direction, Distance).collider;
    }

    public static Collider2D Raycast2D(this Vector2 Position, Vector3 Direction, float Distance, Color color)
    {
        Collider2D Col = Physics2D.Raycast(Position, Direction, Distance).collider;
        // The full-length ray is drawn whether or not something was hit.
        Debug.DrawRay(Position, Direction * Distance, color);
        return Col;
    }

    #endregion Raycast2D

    #region Rect
    public static void SetAnchorToCorners(this RectTransform Rect)
    {
        // The cast throws if the parent is not a RectTransform. Zero parent sizes are rejected
        // below because they are divisors.
        RectTransform parent = (RectTransform)Rect.parent;

        if (parent.rect.width == 0)
        {
            Debug.LogError(Rect.name + " has 0 width.");
            return;
        }
        if (parent.rect.height == 0)
        {
            Debug.LogError(Rect.name + " has 0 height.");
            return;
        }

        // Each offset is turned into a fraction of the parent size and added to the anchor.
        // Example: parent width 200, anchorMin.x 0, offsetMin.x 50 gives a new anchorMin.x of
        // 0.25. Offsets are then zeroed so the rect keeps its place but now stretches with the
        // parent.
        Vector2 newAnchorsMin = new Vector2(Rect.anchorMin.x + Rect.offsetMin.x / parent.rect.width,
                                            Rect.anchorMin.y + Rect.offsetMin.y / parent.rect.height);
        Vector2 newAnchorsMax = new Vector2(Rect.anchorMax.x + Rect.offsetMax.x / parent.rect.width,
                                            Rect.anchorMax.y + Rect.offsetMax.y / parent.rect.height);

        Rect.anchorMin = newAnchorsMin;
        Rect.anchorMax = newAnchorsMax;
        Rect.offsetMax = Rect.offsetMin = new Vector2(0, 0);
    }

    public static bool HasChildren(this Transform Trans)
    {
        return Trans.childCount > 0;
    }

    public static void SetRectSize(this RectTransform trans, Vector2 newSize)
    {
        Vector2 oldSize = trans.rect.size;
        Vector2 deltaSize = newSize - oldSize;
        // The size change is split around the pivot. Example: width 100 → 140 with pivot.x 0.5
        // moves offsetMin.x by −20 and offsetMax.x by +20. With pivot.x 0, all 40 goes to the
        // right edge.
        trans.offsetMin = trans.offsetMin - new Vector2(deltaSize.x * trans.pivot.x, deltaSize.y * trans.pivot.y);
        trans.offsetMax = trans.offsetMax + new Vector2(deltaSize.x * (1f - trans.pivot.x), deltaSize.y * (1f - trans.pivot.y));
    }

    public static void SetBottomLeftPosition(this RectTransform trans, Vector2 newPos)
    {
        // localPosition is where the pivot sits, so adding pivot times size places the bottom-left
        // corner at newPos. Example: width 100, pivot.x 0.5, newPos.x 10 gives x 60. These corner
        // setters use rect size without local scale or rotation.
        trans.localPosition = new Vector3(newPos.x + trans.pivot.x * trans.rect.width, newPos.y + trans.pivot.y * trans.rect.height, trans.localPosition.z);
    }

    public static void SetTopLeftPosition(this RectTransform trans, Vector2 newPos)
    {
        // Here y subtracts the part of the height above the pivot, which puts the top edge at
        // newPos.y.
        trans.localPosition = new Vector3(newPos.x + trans.pivot.x * trans.rect.width, newPos.y - (1f - trans.pivot.y) * trans.rect.height, trans.localPosition.z);
    }

    public static void SetBottomRightPosition(this RectTransform trans, Vector2 newPos)
    {
        // Here x subtracts the part of the width right of the pivot, which puts the right edge at
        // newPos.x.
        trans.localPosition = new Vector3(newPos.x - (1f - trans.pivot.x) * trans.rect.width, newPos.y + trans.pivot.y * trans.rect.height, trans.localPosition.z);
    }

    public static void SetRightTopPosition(this RectTransform trans, Vector2 newPos)
    {
        // Both axes subtract the extents beyond the pivot, so the top-right corner lands at
        // newPos.
        trans.localPosition = new Vector3(newPos.x - (1f - trans.pivot.x) * trans.rect.width, newPos.y - (1f - trans.pivot.y) * trans.rect.height, trans.localPosition.z);
    }

    #endregion Rect

    #endregion Extensions
}
