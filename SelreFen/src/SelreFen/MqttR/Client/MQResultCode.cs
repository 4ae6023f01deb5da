/*
 * Request result codes; ClientWrapper accepts only SUCCESS.
 */
namespace SelreFen.MqttR.Client
{
    public enum MQResultCode
    {
        UnKNOWN = 0,
        SUCCESS = 1,          
        ERROR = 2
    }
}
