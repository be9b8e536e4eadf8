/*
 * Abstract base that gives every result a status code and an error message.
 */
namespace Drarodex.Selrilia.External.If.Talbezo
{
    public abstract class BaseResult
    {
        public StatusCode StatusCode { get; set; }

        public string ErrorMessage { get; set; }
    }
}
