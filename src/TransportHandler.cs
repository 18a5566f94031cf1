/*
 * Declares an empty TransportHandler class with only a default constructor.
 */
namespace XtracerConsole
{
    public class TransportHandler
    {
        #region Constructors
        public TransportHandler()
        {
        }
        #endregion
    }
}
