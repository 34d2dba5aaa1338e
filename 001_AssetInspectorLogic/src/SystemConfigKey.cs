/*
 * Numbered keys for system configuration settings, with value 5 left unassigned.
 */
namespace AssetInspector.Logic
{
    public enum SystemConfigKey
    {
        Currency =1,
        CustomerName = 2,
        Preamble = 3,
        VATNO = 4,
        IntegratedWithFinSystem=6,
        FIN_API_BaseURL=7,
        FIN_API_Key=8
        
    }
}
