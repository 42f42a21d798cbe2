namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Gravity is for specifying how to place objects within a
    /// parent object.
    /// </summary>
    public enum Gravity
    {
        /// <summary>
        /// Set to the top of the container.
        /// </summary>
        TOP = 0x30,

        /// <summary>
        /// Set to the bottom of the container.
        /// </summary>
        BOTTOM = 0x50,

        /// <summary>
        /// Set to the left edge of the container.
        /// </summary>
        LEFT = 0x3,

        /// <summary>
        /// Set to the right edge of the container.
        /// </summary>
        RIGHT = 0x05,

        /// <summary>
        /// Set to the horizontal center of the container.
        /// </summary>
        CENTER_HORIZONTAL = 0x01
    }
}
