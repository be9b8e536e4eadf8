/*
 * Wraps a vCard text string, and ToString returns that text, or an empty string when none was
 * given.
 */
namespace Drarodex.Selrilia.External.If.Talbezo
{
    public class VCard
    {
        private string vcardText;

        public VCard() { }

        public VCard(string vcardText)
        {
            this.vcardText = vcardText;
        }

        public override string ToString()
        {
            return vcardText ?? string.Empty;
        }
    }
}
