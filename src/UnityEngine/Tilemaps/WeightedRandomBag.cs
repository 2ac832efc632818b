using System;
using UnityEngine;

/// <summary>
/// Unity serializes enum fields by their integer value, so these numbers must stay fixed for saved
/// data to keep its meaning.
/// </summary>
public enum FlipMode
{
    RightToLeft = 0,
    LeftToRight = 1
}

namespace UnityEngine.Tilemaps
{
    /// <summary>
    /// Enum list of different types of Stored Object Values within Grid Information files stored as CSV
    /// </summary>
    [Serializable]
    internal enum GridInformationType
    {
        /// <summary>
        /// The explicit values are what gets stored; renumbering or reordering them changes how
        /// existing data is read back.
        /// </summary>
        Integer = 0,
        String = 1,
        Float = 2,
        Double = 3,
        UnityObject = 4,
        Color = 5
    }

    /// <summary>
    /// Structure that represents a weighted Sprite data for weighted random functionality
    /// </summary>
    [Serializable]
    public struct WeightedSprite
    {
        /// <summary>
        /// Sprite
        /// </summary>
        public Sprite Sprite;

        /// <summary>
        /// Weight of the Sprite
        /// </summary>
        public int Weight;
    }
}
