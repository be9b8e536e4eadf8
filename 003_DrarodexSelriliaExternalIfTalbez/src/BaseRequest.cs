/*
 * Abstract base for request types, whose protected constructor allows only derived classes to
 * create instances.
 */
namespace Drarodex.Selrilia.External.If.Talbezo
{
    public abstract class BaseRequest
    {
        protected BaseRequest() { }
    }
}
