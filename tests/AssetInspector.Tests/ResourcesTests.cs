/*
 * Checks that the resource classes return their embedded strings, both through the generated
 * properties and through a ResourceManager built from a resource type.
 */
using System.Resources;
using AssetInspector.Resuorces.Asset;
using AssetInspector.Resuorces.Lookup;
using AssetInspector.Resuorces.Messages;
using Xunit;

namespace AssetInspector.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void ResourceClassesReadTheirEmbeddedStrings()
        {
            Assert.Equal("AddAssetProfile", ResAsset.AddAssetProfile);
            Assert.Equal("This Field Is Required", ResErrorMessage.RequiredField);
            Assert.Equal("Normal", new ResourceManager(typeof(ResAssetState)).GetString("Normal"));
        }
    }
}
