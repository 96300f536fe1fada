namespace TeldaLio.CustomControls.NumericUpDown
{
    /// <summary>
    /// Buttons alignment enumerator
    /// </summary>
    public enum ButtonsAlignment
    {
        /// <summary>
        /// Places the spin buttons on the left of the value box.
        /// </summary>
        Left,
        Right
    }
}
