using System.Globalization;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small conveniences used across the game: alpha, localised text, local coordinates and the
/// main camera's view rectangle.
/// </summary>
public static class ExtensionMethods
{
    public static void SetA(this SpriteRenderer renderer, float alpha)
    {
        Color color = renderer.color;
        color.a = alpha;
        renderer.color = color;
    }

    /// <summary>
    /// Images and every kind of TextMeshPro text.
    /// </summary>
    public static void SetA(this Graphic graphic, float alpha)
    {
        Color color = graphic.color;
        color.a = alpha;
        graphic.color = color;
    }

    /// <summary>
    /// Shows the current language's text for a localisation term, straight away.
    /// </summary>
    public static void SetTerm(this TMP_Text text, string term)
    {
        text.text = LocalizationManager.GetTermTranslation(term);
    }

    public static RectTransform rectTransform(this Component component)
    {
        return component.transform as RectTransform;
    }

    public static void SetLocalX(this Transform transform, float x)
    {
        Vector3 position = transform.localPosition;
        position.x = x;
        transform.localPosition = position;
    }

    public static void SetLocalY(this Transform transform, float y)
    {
        Vector3 position = transform.localPosition;
        position.y = y;
        transform.localPosition = position;
    }

    public static void SetLocalZ(this Transform transform, float z)
    {
        Vector3 position = transform.localPosition;
        position.z = z;
        transform.localPosition = position;
    }

    public static void SetLocalPosition(this Transform transform, float x, float y, float z)
    {
        transform.localPosition = new Vector3(x, y, z);
    }

    public static Vector3 WithY(this Vector3 vector, float y)
    {
        vector.y = y;
        return vector;
    }

    public static Vector3 WithZ(this Vector3 vector, float z)
    {
        vector.z = z;
        return vector;
    }

    /// <summary>
    /// The full-precision form of a vector; Unity's own ToString rounds to one decimal.
    /// </summary>
    public static string ToBetterString(this Vector3 vector)
    {
        return string.Format(CultureInfo.InvariantCulture, "({0:0.#####}, {1:0.#####}, {2:0.#####})", vector.x, vector.y, vector.z);
    }

    /// <summary>
    /// Half the size of an orthographic camera's view, in world units.
    /// </summary>
    public static Vector2 Extents(this Camera camera)
    {
        return new Vector2(camera.orthographicSize * camera.aspect, camera.orthographicSize);
    }

    /// <summary>
    /// The world point at the bottom-left corner of an orthographic camera's view.
    /// </summary>
    public static Vector3 BoundsMin(this Camera camera)
    {
        return camera.transform.position - (Vector3)camera.Extents();
    }

    /// <summary>
    /// The world point at the top-right corner of an orthographic camera's view.
    /// </summary>
    public static Vector3 BoundsMax(this Camera camera)
    {
        return camera.transform.position + (Vector3)camera.Extents();
    }
}
