/*
 * Runs the application's form and tag code against a local RabbitMQ broker and a
 * BlueIOTServerStandIn, and checks what each one receives. Each test sets the app settings that
 * this code reads through AppSetting, and these are removed again on dispose. A BrokerQueue has to
 * exist before the code publishes, because a direct exchange drops messages that no bound queue
 * matches. The constructor empties the database, so counts such as a single form are exact.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AssetInspector.DB;
using AssetInspector.Logic.Integration;
using AssetInspector.Logic.Model;
using AssetInspector.Logic.ViewModel;
using AssetInspector.Stubs.BlueIOT;
using RabbitMQ.Client;
using Xunit;

namespace AssetInspector.Tests
{
    /// <summary>The outside services: RabbitMQ (the local broker) and the BlueIOT server (stand-in).</summary>
    public class OutsideServicesTests
    {
        /// <summary>
        /// Both the RabbitMQExchange setting and BrokerQueue use this name, so published messages
        /// reach the test's queue.
        /// </summary>
        private const string Exchange = "AssetInspector.Tests";

        /// <summary>
        /// xUnit builds a new instance for every test, so this empties the tables and the look-up
        /// cache before each one.
        /// </summary>
        public OutsideServicesTests() { TestDb.Reset(); }

        [Fact]
        public async Task Registration_PublishesFormIdAndNamesType1TagsOnBlueIOT()
        {
            var user = TestDb.User(); var location = TestDb.Location("L"); var cls = TestDb.Class("C");
            // There are two tags: 1A2B of type 1 and E200 of type 2. Only the type-1 tag is
            // expected on BlueIOT, named by its decimal value, 0x1A2B = 1×4096 + 10×256 + 2×16 +
            // 11 = 6699.
            var asset = new TempAssetBaseViewModel { AssetName = "A", ClassID = cls.ClassID, LocationID = location.LocationID, AddDate = DateTime.Now, Quantity = 1,
                TagList = new List<TempAssetBaseTagViewModel> { new TempAssetBaseTagViewModel { TagID = "1A2B", TagTypeID = 1 }, new TempAssetBaseTagViewModel { TagID = "E200", TagTypeID = 2 } },
                Attchment = new List<TempAssetAttchment>(), CustomFieldsValue = new List<TempBaseCustomFieldValueViewModel>() };
            using (var blueIOT = new BlueIOTServerStandIn())
            using (var broker = new BrokerQueue())
            {
                // The settings are needed only while saving, and they are removed before the
                // asserts below run. The save is expected to return an empty list.
                using (BlueIOTSettings(blueIOT))
                using (new AppSetting("RabbitMQExchange", Exchange))
                    Assert.Empty(await AssetModel.SaveTempAssetToArchieve(new List<TempAssetBaseViewModel> { asset }, user.UserID, location.LocationID));
                int formID;
                // Single holds because Reset emptied the tables, so this save made exactly one
                // form. Its ID is the body of the published message.
                using (var context = new AssetInspectorEntities()) formID = context.AssetForms.Single().FormID;
                // Next waits up to about five seconds, and on a timeout it returns (null, null),
                // which fails this comparison.
                Assert.Equal(("NewAssetRegistrationForm", formID.ToString()), broker.Next());
                Assert.Equal(new[] { "6699" }, TagIDsSent(blueIOT));
            }
        }

        [Fact]
        public async Task EditForm_PublishesFormId()
        {
            var user = TestDb.User(); var location = TestDb.Location("L"); var cls = TestDb.Class("C");
            // TestDb.Add saves the asset together with its AssetPrice before the edit form refers
            // to it by ID.
            var asset = TestDb.Add(new Asset { AssetName = "A", AssetClassID = cls.ClassID, LocationID = location.LocationID, AssetStateID = 1, AssetPrice = new AssetPrice { CurrentPrice = 5 } });
            using (var broker = new BrokerQueue())
            {
                int formID;
                using (new AppSetting("RabbitMQExchange", Exchange))
                    formID = await AssetFormModel.CreateEditAssetForm(new AssetEditFormViewModel { LocationID = location.LocationID, FormDate = DateTime.Now, TransferReasonID = 1, NewAssetName = "B" },
                        new List<int> { asset.AssetID }, null, user.UserID, user.UserName);
                Assert.True(formID > 0);
                // The form ID that was returned is sent as the message body under the
                // NewEditAssetForm routing key.
                Assert.Equal(("NewEditAssetForm", formID.ToString()), broker.Next());
            }
        }

        [Fact]
        public async Task BlueIOT_LogsInThenNamesEachTagByDecimalID_AndSendsNothingForAnEmptyList()
        {
            using (var blueIOT = new BlueIOTServerStandIn())
            using (BlueIOTSettings(blueIOT))
            {
                // An empty list makes no request at all, not even the login.
                await BlueIOTIntegration.UpdateTagName(new List<string>());
                Assert.Empty(blueIOT.Requests);
                // Hex IDs are converted to decimal: ff gives 255, and 10A gives 1×256 + 10 = 266.
                await BlueIOTIntegration.UpdateTagName(new List<string> { "ff", "10A" });
                var login = blueIOT.Requests.First();
                // The credentials come from the BlueIOTUserName and BlueIOTSalt values written by
                // BlueIOTSettings.
                Assert.Equal(("/localsenseadmin/login", "user", "salt"), (login.Path, login.Query["username"], login.Query["password"]));
                Assert.Equal(new[] { "255", "266" }, TagIDsSent(blueIOT));
                // Every request after the login is a naming request, and each one carries the
                // original hex text as manname.
                Assert.Equal(new[] { "ff", "10A" }, blueIOT.Requests.Skip(1).Select(r => r.Query["manname"]));
            }
        }

        private static string[] TagIDsSent(BlueIOTServerStandIn blueIOT)
        {
            // Only the naming POSTs are kept, so the login is left out, and their tagid values are
            // returned in the order they were sent.
            return blueIOT.Requests.Where(r => r.Method == "POST" && r.Path == "/localsenseadmin/groupmanage/setguanlianinfo").Select(r => r.Query["tagid"]).ToArray();
        }

        private static IDisposable BlueIOTSettings(BlueIOTServerStandIn blueIOT)
        {
            // Turns the integration on and points it at the BlueIOTServerStandIn's host and port.
            // Keys and values alternate in the argument list.
            return new AppSetting("iS_BlueIOTServer", "true", "BlueIOTServerIP", blueIOT.Host, "BlueIOTConnectedPort", blueIOT.Port.ToString(), "BlueIOTUserName", "user", "BlueIOTSalt", "salt");
        }

        /// <summary>Sets appSettings for one test and removes them again (the run-time collection is read-only; its Remove writes to the file's section).</summary>
        private sealed class AppSetting : IDisposable
        {
            private const BindingFlags NonPublic = BindingFlags.NonPublic | BindingFlags.Instance;
            /// <summary>
            /// Only the keys are kept, because Dispose removes them rather than restoring any
            /// earlier value.
            /// </summary>
            private readonly string[] keys;

            public AppSetting(params string[] keyValues)
            {
                // Even positions are keys and odd positions are their values, so ("a","1","b","2")
                // sets a=1 and b=2. An odd-length array throws when it reads past the last key.
                keys = keyValues.Where((_, i) => i % 2 == 0).ToArray();
                Unlocked(s => { for (int i = 0; i < keyValues.Length; i += 2) s.Set(keyValues[i], keyValues[i + 1]); });
            }

            /// <summary>
            /// BaseRemove is protected on NameObjectCollectionBase, so it is called through
            /// reflection while the collection is unlocked.
            /// </summary>
            public void Dispose() { Unlocked(s => { foreach (var key in keys) typeof(NameObjectCollectionBase).GetMethod("BaseRemove", NonPublic).Invoke(s, new object[] { key }); }); }

            /// <summary>
            /// Clears the collection's internal read-only flag and applies the change. The finally
            /// block sets the flag back even if the change throws.
            /// </summary>
            private static void Unlocked(Action<NameValueCollection> change)
            {
                var settings = ConfigurationManager.AppSettings;
                var readOnly = typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", NonPublic);
                readOnly.SetValue(settings, false);
                try { change(settings); } finally { readOnly.SetValue(settings, true); }
            }
        }

        /// <summary>A queue on the local broker bound to the test exchange under both routing keys the forms publish with.</summary>
        private sealed class BrokerQueue : IDisposable
        {
            /// <summary>
            /// Connects to localhost with the client's default port and credentials, so
            /// construction fails if no broker is running.
            /// </summary>
            private readonly IConnection connection = new ConnectionFactory { HostName = "localhost" }.CreateConnection();
            private readonly IModel channel;
            private readonly string queue;

            public BrokerQueue()
            {
                channel = connection.CreateModel();
                channel.ExchangeDeclare(Exchange, "direct", false, false, null);
                // Declares a server-named queue that is exclusive to this connection and deleted
                // when the connection closes.
                queue = channel.QueueDeclare().QueueName;
                channel.QueueBind(queue, Exchange, "NewAssetRegistrationForm");
                channel.QueueBind(queue, Exchange, "NewEditAssetForm");
            }

            public (string RoutingKey, string Body) Next()
            {
                // Polls 50 times with 100 ms pauses, so a message that reaches the queue shortly
                // after the publishing call still counts.
                for (int i = 0; i < 50; i++)
                {
                    // Auto-acknowledge takes the message off the queue as it is read, so each call
                    // returns the next message.
                    var message = channel.BasicGet(queue, true);
                    if (message != null)
                        return (message.RoutingKey, Encoding.UTF8.GetString(message.Body.Span));
                    Thread.Sleep(100);
                }
                return (null, null);
            }

            public void Dispose() { channel.Dispose(); connection.Dispose(); }
        }
    }
}
