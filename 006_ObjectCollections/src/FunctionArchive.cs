/*
 * Declares FunctionArchive as a Function subtype that only calls the base constructor.
 */
namespace ObjectCollections
{
    public class FunctionArchive : Function
    {
        public FunctionArchive()
            : base()
        {
        }
    }
}
