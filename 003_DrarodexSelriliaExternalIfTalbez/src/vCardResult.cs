/*
 * Result type with no members beyond BaseResult's status code and error message.
 */
namespace Drarodex.Selrilia.External.If.Talbezo
{
    public class VCardResult : BaseResult
    {
    }
}
