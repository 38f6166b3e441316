// Stand-in for the Alrelix SDK, which can't be had here: a policy or a classification tag of
// conf.json, each an id and a name.
namespace RenviTo
{
    public class ConfEntry : IPolicySet, IClassificationTag
    {
        public string Id { get; set; } = "";

        public string Name { get; set; } = "";

        string IPolicySet.PolicyId => Id;

        string IPolicySet.PolicyName => Name;

        string IClassificationTag.TagId => Id;

        string IClassificationTag.TagName => Name;

        public override string ToString()
        {
            return string.Format("tagId = {0}, tagName = {1}", Id, Name);
        }
    }
}
