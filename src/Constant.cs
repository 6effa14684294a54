using UnityEngine;

/// <summary>
/// The menu palette: backgrounds for normal, gazed-at (selecting), selected and past (dark) items,
/// and their text colours.
/// </summary>
public class Constant
{
    public static Color normalColor = new Color32(69, 69, 69, 255);
    public static Color selectingColor = new Color32(18, 190, 255, 204);
    public static Color selectedColor = new Color32(30, 190, 255, 255);
    public static Color darkColor = new Color32(0, 0, 0, 204);
    // Recommend tags rest on the normal background.
    public static Color tagNormalColor = new Color32(69, 69, 69, 255);

    public static Color normalTextColor = new Color32(255, 255, 255, 153);
    public static Color selectingTextColor = new Color32(255, 255, 255, 255);
    public static Color selectedTextColor = new Color32(255, 255, 255, 255);
}
