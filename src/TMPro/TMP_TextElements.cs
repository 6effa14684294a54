using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace TMPro
{
    #region Enums

    public enum TextOverflowModes { Overflow, Ellipsis, Masking, Truncate, ScrollRect, Page }

    /// <summary>
    /// Render sets all eight low bits. DontRender sets none.
    /// </summary>
    public enum TextRenderFlags { DontRender = 0x0, Render = 0xFF }

    public enum TagType
    {
        /// <summary>
        /// The values are powers of two, so types can be combined as bit flags.
        /// </summary>
        None          = 0,
        NumericalValue= 1,
        StringValue   = 2,
        ColorValue    = 4
    }

    public enum TagUnits { Pixels, FontUnits, Percentage }

    public enum TextureMappingOptions { Character, Line, Paragraph, MatchAspect }

    public enum VertexSortingOrder { Normal, Reverse, Depth }

    public enum MaskingOffsetMode { Percentage, Pixel }

    public enum CaretPosition { None, Left, Right }

    public enum Compute_DistanceTransform_EventTypes { Processing, Completed }

    public enum MaskingTypes { MaskOff, MaskHard, MaskSoft }

    public enum TMP_TextElementType
    { 
        Character,
        Sprite
    }
    #endregion

    #region Interfaces
    internal interface ITweenValue
    {
        void TweenValue(float floatPercentage);

        bool ignoreTimeScale { get; }

        float duration { get; }

        bool ValidTarget();
    }

    public interface ITextElement
    {
        void Rebuild(CanvasUpdate update);

        Material sharedMaterial { get; }

        int GetInstanceID();
    }

    #endregion

    #region Structures

    public struct TagAttribute
    {
        public int startIndex;
        public int length;
        public int hashCode;
    }

    public struct XML_TagAttribute
    {
        public int nameHashCode;
        public TagType valueType;
        public int valueStartIndex;
        public int valueDecimalIndex;
        public int valueLength;
        public int valueHashCode;
    }

    /// <summary>
    /// Serializable lets Unity save both typefaces with the asset.
    /// </summary>
    [Serializable]
    public struct TMP_FontWeights
    {
        public TMP_FontAsset regularTypeface;
        public TMP_FontAsset italicTypeface;
    }

    /// <summary>
    /// Structure holding the information used by the Text Container component.
    /// </summary>
    public struct TMP_PageInfo
    {
        /// Index of the first character of a page.
        public int firstCharacterIndex;
        /// Index of the last characeter of a page.
        public int lastCharacterIndex;

        /// The maximum ascender value among all the characters of a given page.
        public float ascender;
        public float baseLine;
        /// The highest minimum descender value among all the characters of a given page.
        public float descender;
    }

    public struct TMP_SpriteInfo
    {
        public int spriteIndex;
        public int characterIndex;
        public int vertexIndex;
    }

    #endregion

}
