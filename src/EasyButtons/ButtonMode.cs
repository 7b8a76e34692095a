namespace EasyButtons
{
    /// <summary>
    /// Unity stores enum fields as ints, so adding members at the end keeps existing button
    /// settings intact.
    /// </summary>
    public enum ButtonMode
    {
        /// <summary>
        /// Button will be always enabled
        /// </summary>
        AlwaysEnabled,

        /// <summary>
        /// Button will only be enabled when in playmode
        /// </summary>
        EnabledInPlayMode,

        /// <summary>
        /// Button will only be disabled when in playmode
        /// </summary>
        DisabledInPlayMode,
    }
}
