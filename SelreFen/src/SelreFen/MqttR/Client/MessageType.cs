/*
 * Kinds of message the client carries, numbered from zero.
 */
namespace SelreFen.MqttR.Client
{
    public enum MessageType
    {
        SCPI = 0,
        Relation = 1,
        QRCode = 2
    }
}
