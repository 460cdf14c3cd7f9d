namespace CinemaDirector
{
    /// <summary>
    /// Info used to represent type names possible for use with the EditorCurveBinding.
    /// </summary>
    public enum PropertyTypeInfo
    {
        /// <summary>
        /// Values are implicit and follow declaration order. Inserting a member shifts every later
        /// value, including enum values Unity has already serialized.
        /// </summary>
        Color,
        Double,
        Float,
        Int,
        Long,
        None,
        Quaternion,
        Vector2,
        Vector3,
        Vector4,
    }
}
