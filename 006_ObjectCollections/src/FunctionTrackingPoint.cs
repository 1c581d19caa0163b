namespace ObjectCollections
{
    /// <summary>
    /// Function subtype that adds nothing; the type itself is what tells it apart. Its screen is
    /// the tracking point control.
    /// </summary>
    public class FunctionTrackingPoint : Function
    {
        public FunctionTrackingPoint()
            : base()
        {
        }
    }
}
