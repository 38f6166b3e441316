// Stand-in for the Alrelix SDK, which can't be had here: an access entry of a document, and a
// change to one.
namespace RenviTo
{
    public class AccessItem : IChangeAccessItem, IDocAccessItem
    {
        public ChangeAccessActionType Action { get; set; }

        public ResourceType ResourceType { get; set; } = ResourceType.ResourceType_User;

        public string ResourceName { get; set; }

        public string PolicyId { get; set; }

        public string SharingPolicyId { get; set; }
    }
}
