/*
 * Logs in to a server whose address, port and credentials come from app settings, then posts one
 * request per tag ID in the given list. Each request links the tag's decimal value to group -1 as
 * Personnel, with the original hex text as the name. It does nothing when the list is null or
 * empty, or when the enabling setting is not "true". Any exception is passed to
 * Operation.AddSystemBug and ends the remaining work.
 */
using AssetInspector.DB;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace AssetInspector.Logic.Integration
{
    public class BlueIOTIntegration
    {
        public static async Task UpdateTagName(List<string> TagList)
        {
            try
            {
                if ((TagList == null) || (!TagList.Any()))
                    return;
                // If the key is missing, the indexer returns null and ToString throws, which the
                // catch below handles.
                if (ConfigurationManager.AppSettings["iS_BlueIOTServer"].ToString().ToLower() == "true")
                {
                    var ServerIP = ConfigurationManager.AppSettings["BlueIOTServerIP"];
                    var ConnectedPort = ConfigurationManager.AppSettings["BlueIOTConnectedPort"];
                    var Username = ConfigurationManager.AppSettings["BlueIOTUserName"];
                    var Password = ConfigurationManager.AppSettings["BlueIOTSalt"];
                    // A new random GUID is used as the session id in this call's login cookie.
                    var Cookie = Guid.NewGuid();
                    
                    HttpClient client = new HttpClient();
                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, "http://" + ServerIP + ":" + ConnectedPort + "/localsenseadmin/login?username=" + Username + "&password=" + Password);
                    request.Headers.Add("Cookie", "bjg_sid_aoa=" + Cookie + "; login_stat=loginsuccess; login_stat_end=loginbacksuccess");
                    var response = await client.SendAsync(request);
                    // A non-success login status throws here, so no tags are sent.
                    response.EnsureSuccessStatusCode();
                    var responseBody = await response.Content.ReadAsStringAsync();
                    foreach (string TagID in TagList)
                    {
                        // For example, "1A" becomes 26, so the request sends tagid=26 and
                        // manname=1A. Text that is not hex throws and stops all later tags.
                        var TagIDIntValue = long.Parse(TagID, NumberStyles.HexNumber);
                        request = new HttpRequestMessage(HttpMethod.Post, "http://" + ServerIP + ":" + ConnectedPort + "/localsenseadmin/groupmanage/setguanlianinfo?tagid=" + TagIDIntValue.ToString() + "&groupid=-1&typedingwei=Personnel&manname=" + TagID);
                        var responseGroups = await client.SendAsync(request);
                        responseGroups.EnsureSuccessStatusCode();
                        var responseGroupsBody = await responseGroups.Content.ReadAsStringAsync();
                    }
                }
            }
            catch (System.Exception ex)
            {
                Operation.AddSystemBug(ex, "BlueIOTIntegration.UpdateTagName", "AssetInspector.Logic", "System");
            }
        }
    }
}
