public class csRenderTarget {
    /// <summary>
    /// Initializes a new instance of the <see cref="csRenderTarget"/> class.
    /// </summary>
    public csRenderTarget()
    {
    }
}
