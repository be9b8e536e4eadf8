/*
 * Request type deriving from BaseRequest that carries a single user ID string.
 */
namespace Drarodex.Selrilia.External.If.Talbezo
{
    public class GetOrganizationRequest : BaseRequest
    {
        public string UserID { get; set; }
    }
}
