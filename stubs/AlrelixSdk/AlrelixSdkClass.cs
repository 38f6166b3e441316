// Stand-in for the Alrelix SDK, a COM server that can't be had here: the class that
// "new AlrelixSdk()" creates, with the SDK's factory methods.
using System.IO;
using System.Text.Json;

namespace RenviTo
{
    public class AlrelixSdkClass : AlrelixSdk
    {
        public IAlrelixSdkContext CreateContextFromFile(string confFilePath)
        {
            return JsonSerializer.Deserialize<AlrelixSdkContext>(File.ReadAllText(confFilePath), JsonSerializerOptions.Web);
        }

        public ISecurer CreateSecurer(IAlrelixSdkContext context)
        {
            return new Securer((AlrelixSdkContext)context);
        }

        public IAccessList CreateAccessList()
        {
            return new StringMap();
        }

        public IStringMap CreateStringMap()
        {
            return new StringMap();
        }

        public IClassificator CreateClassificator(IAlrelixSdkContext context)
        {
            return new Classificator((AlrelixSdkContext)context);
        }

        public ITags CreateTags(IStringMap MetadataTags, IClassificationTag ClassificationTag)
        {
            return new Tags { Metadata = (StringMap)MetadataTags, Classification = (ConfEntry)ClassificationTag };
        }

        public IMap CreateMap()
        {
            return new Map();
        }

        public IChangeAccessItem CreateChangeAccessItem()
        {
            return new AccessItem();
        }
    }
}
