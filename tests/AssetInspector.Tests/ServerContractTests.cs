/*
 * Builds the WCF contract descriptions for the two service interfaces, which throws if a
 * contract's attributes don't fit together, and then checks a few operations.
 */
using System.Linq;
using System.ServiceModel.Description;
using AssetInspector.Server.Contract;
using Xunit;

namespace AssetInspector.Tests
{
    public class ServerContractTests
    {
        [Fact]
        public void ContractDescriptionsBuild()
        {
            var provider = ContractDescription.GetContract(typeof(IDataProviderService));
            Assert.Contains(provider.Operations, o => o.Name == "GetAssetPartial");
            // The provider contract is duplex: TableDataChanged is one-way and its callback type
            // is IDataProviderServiceCallback, while the store contract has no callback.
            Assert.Contains(provider.Operations, o => o.Name == "TableDataChanged" && o.IsOneWay);
            Assert.Equal(typeof(IDataProviderServiceCallback), provider.CallbackContractType);

            var store = ContractDescription.GetContract(typeof(IStoreService));
            Assert.Contains(store.Operations, o => o.Name == "InitWCFConnBy");
            Assert.Null(store.CallbackContractType);
        }
    }
}
