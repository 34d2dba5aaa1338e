/*
 * Holds a success flag and a token string from a response.
 */
namespace AssetInspector.Logic.Integration
{
    public class BlouIOTResponse
    {
        public bool Success { get; set; }
        public string token { get; set; }
    }
}
