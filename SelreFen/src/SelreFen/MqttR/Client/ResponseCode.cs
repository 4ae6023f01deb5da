/*
 * Response codes named by their number with a leading underscore, because C# identifiers cannot
 * begin with a digit.
 */
namespace SelreFen.MqttR.Client
{
    public enum ResponseCode
    {
        _200 = 200, //OK 

        _201 = 201, //Update OK
        _100 = 100, 
        _101 = 101, //Topic Invalid
        _102 = 102, //QoS Invalid
        _103 = 103, //Repeat Request
        _104 = 104, //Package Invalid
        _105 = 105, //Product Key Unavailable
        _108 = 108, //bodydata Invalid
        _109 = 109,  //plugIn product key nonexistent device
    }
}
