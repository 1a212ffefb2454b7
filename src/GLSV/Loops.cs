namespace GLSV
{
    /// <summary>
    /// How a sound plays: once, or over and over until it is stopped.
    /// </summary>
    public enum Loops
    {
        LOOP_OFF,
        LOOP_FOREVER
    }
}
